using UnityEngine;

namespace Game.Character.Extras
{
    public class RagdollWakeUper : MonoBehaviour
    {
        /// <summary>
        /// Turns the ragdoll's bodies back to physics.
        /// </summary>
        public void RagdollAgain()
        {
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = false;
            }
        }
    }
}

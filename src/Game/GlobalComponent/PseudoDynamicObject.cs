using UnityEngine;

namespace Game.GlobalComponent
{
    /// <summary>
    /// A still object that becomes a physics body when something moves it.
    /// </summary>
    public class PseudoDynamicObject : MonoBehaviour
    {
        public float BodyMass = 1f;
        public float StayImpulse;

        public void ReplaceOnDynamic(Vector3 force, Vector3 point)
        {
            Rigidbody body = gameObject.AddComponent<Rigidbody>();
            body.mass = BodyMass;
            body.AddForceAtPosition(force, point, ForceMode.Impulse);
        }
    }
}

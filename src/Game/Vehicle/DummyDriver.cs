using Game.Character.CharacterController;
using UnityEngine;

namespace Game.Vehicle
{
    /// <summary>
    /// A driver that rides its vehicle, a child of it, until knocked off as a ragdoll.
    /// </summary>
    public class DummyDriver : MonoBehaviour
    {
        /// <summary>
        /// Inactive until it takes the driver's place.
        /// </summary>
        public GameObject Ragdoll;

        public void DropRagdoll(Player attacker, Vector3 force, bool canWakeUp, bool isDead, int damage)
        {
            GetComponentInParent<DrivableMotorcycle>().CurrentDriver = null;
            Ragdoll.transform.parent = null;
            Ragdoll.transform.position = transform.position;
            Ragdoll.SetActive(true);
            gameObject.SetActive(false);
            Ragdoll.GetComponentInChildren<Rigidbody>().AddForceAtPosition(force, transform.position, ForceMode.Impulse);
        }
    }
}

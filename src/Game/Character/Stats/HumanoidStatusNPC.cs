/*
 * An NPC's status: health, a hit event that EntityManager.OverallAlarm invokes for nearby NPCs,
 * and a ragdoll that ReplaceOnRagdoll puts in the NPC's place.
 */
using Game.Character.CharacterController;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Character.Stats
{
    public class HumanoidStatusNPC : MonoBehaviour
    {
        public CharacterStat Health = new CharacterStat();
        public UnityEvent<Player> OnHitEvent = new UnityEvent<Player>();

        /// <summary>
        /// Inactive until it takes the NPC's place.
        /// </summary>
        public GameObject Ragdoll;

        public void ReplaceOnRagdoll(bool canWakeUp, out GameObject ragdoll)
        {
            ragdoll = Ragdoll;
            // The ragdoll is detached before the NPC is deactivated, because as a child it would
            // become inactive in the hierarchy along with its owner.
            ragdoll.transform.parent = null;
            ragdoll.transform.position = transform.position;
            ragdoll.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}

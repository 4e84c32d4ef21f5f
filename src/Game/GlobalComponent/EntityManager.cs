using Game.Character.CharacterController;
using Game.Character.Stats;
using UnityEngine;

namespace Game.GlobalComponent
{
    public class EntityManager : MonoBehaviour
    {
        public static EntityManager Instance;

        public float AlarmRadius = 30f;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The NPCs within AlarmRadius of the position, other than the victim, hear of the attack.
        /// </summary>
        public void OverallAlarm(Player attacker, HumanoidStatusNPC victim, Vector3 position)
        {
            foreach (HumanoidStatusNPC npc in FindObjectsOfType<HumanoidStatusNPC>())
            {
                if (npc != victim && Vector3.Distance(npc.transform.position, position) < AlarmRadius)
                {
                    npc.OnHitEvent.Invoke(attacker);
                }
            }
        }
    }
}

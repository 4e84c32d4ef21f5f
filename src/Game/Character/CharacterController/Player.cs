/*
 * The player component: movement flags and a stats holder whose stamina starts at zero for both
 * Current and Max until set.
 */
using Game.Character.Stats;
using UnityEngine;

namespace Game.Character.CharacterController
{
    public class Player : MonoBehaviour
    {
        public bool MoveToCar;
        public bool IsSprinting;
        public PlayerStats stats = new PlayerStats();

        public class PlayerStats
        {
            public CharacterStat stamina = new CharacterStat();
        }
    }
}

/*
 * Base for NPC controllers that choose a weapon by distance. Start caches the NPC's
 * HumanoidStatusNPC and WeaponController. Every Update then measures the distance to the player
 * and passes it to the subclass's SwitchOnComfortWeapon. PlayerInteractionsManager.Instance must
 * exist, with its Player set, before the first Update.
 */
using Game.Character.CharacterController;
using Game.Character.Stats;
using Game.Weapons;
using UnityEngine;

namespace Game.Enemy
{
    /// <summary>
    /// An NPC that picks the weapon that suits the distance to its target, the player.
    /// </summary>
    public abstract class SmartHumanoidController : MonoBehaviour
    {
        public float MeleeWeaponDistance = 3f;
        public float RangeAttackDistance = 30f;
        public float MeleeAttackDistance = 1.5f;

        protected float attackDistance;
        protected bool previousAim;
        protected HumanoidStatusNPC currentStatus;
        protected WeaponController WeaponController;

        private void Start()
        {
            currentStatus = GetComponent<HumanoidStatusNPC>();
            WeaponController = GetComponent<WeaponController>();
        }

        private void Update()
        {
            // The distance is a straight line in world units, height included; for example, a boss
            // at (15,0,0) and a player at the origin give 15.
            SwitchOnComfortWeapon(Vector3.Distance(transform.position, PlayerInteractionsManager.Instance.Player.transform.position));
        }

        protected abstract void SwitchOnComfortWeapon(float rangeToClosestTarget);

        /// <summary>
        /// Subclasses get the wanted archetype together with an action to call; this base class
        /// never calls it.
        /// </summary>
        protected abstract void ChangeWeaponType(WeaponArchetype newWeaponArchetype, System.Action actionIfSuccess);
    }
}

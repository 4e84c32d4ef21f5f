using UnityEngine;

namespace Game.Weapons
{
    /// <summary>
    /// Holds a character's weapons, one active at a time; the first is active at start.
    /// </summary>
    public class WeaponController : MonoBehaviour
    {
        public Weapon[] Weapons;

        private Weapon currentWeapon;

        public WeaponArchetype CurrentArchetype
        {
            get { return currentWeapon.Archetype; }
        }

        private void Start()
        {
            ActivateWeaponByIndex(0);
        }

        /// <summary>
        /// Activates the first weapon of that archetype; false where there is none.
        /// </summary>
        public bool ActivateWeaponByType(WeaponArchetype archetype)
        {
            for (int i = 0; i < Weapons.Length; i++)
            {
                if (Weapons[i].Archetype == archetype)
                {
                    return ActivateWeaponByIndex(i);
                }
            }

            return false;
        }

        /// <summary>
        /// Activates the weapon at that index; false where there is none.
        /// </summary>
        public bool ActivateWeaponByIndex(int index)
        {
            if (index < 0 || index >= Weapons.Length)
            {
                return false;
            }

            currentWeapon = Weapons[index];
            foreach (Weapon weapon in Weapons)
            {
                weapon.gameObject.SetActive(weapon == currentWeapon);
            }

            return true;
        }
    }
}

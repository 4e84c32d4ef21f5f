/*
 * The weapon kinds that WeaponController.ActivateWeaponByType searches for.
 */
namespace Game.Weapons
{
    public enum WeaponArchetype
    {
        Melee,
        Ranged
    }
}

namespace Game.Enemy
{
    /// <summary>
    /// Реализует функциональность контроллера боссов.
    /// Вблизи цели босс переключается на ближнее оружие.
    /// На дистанции стрельбы босс использует один из трёх типов стрельбы, выбираемый по степени здоровья.
    /// </summary>
    public class BossHumanoidController : SmartHumanoidController
    {
        /// <summary>
        /// Starts at 1, the index chosen at full health.
        /// </summary>
        private int weaponIndex = 1;
        /// <summary>
        /// Переключение на удобное оружие. Зависит от дистанции до ближайшей цели,
        /// от степени здоровья и тип предыдущего оружия.
        /// </summary>
        protected override void SwitchOnComfortWeapon(float rangeToClosestTarget)
        {
            // At exactly MeleeWeaponDistance, or at RangeAttackDistance and beyond, neither branch
            // runs and the current weapon stays.
            if (rangeToClosestTarget < MeleeWeaponDistance &&
                WeaponController.CurrentArchetype != Weapons.WeaponArchetype.Melee)
            {
                ChangeWeaponType(Weapons.WeaponArchetype.Melee, () =>
                {
                    attackDistance = MeleeAttackDistance;
                    previousAim = false;
                });
            }
            else if (rangeToClosestTarget < RangeAttackDistance && rangeToClosestTarget > MeleeWeaponDistance)
            {
                // A boss already holding a ranged weapon still switches when its health band no
                // longer matches the stored index.
                if (WeaponController.CurrentArchetype != Weapons.WeaponArchetype.Ranged || weaponIndex != GetComfortWeaponIndex())
                {
                    ChangeWeaponType(Weapons.WeaponArchetype.Ranged, () => { attackDistance = RangeAttackDistance; });
                }
            }
        }
        /// <summary>
        /// Меняет тип оружия на указанный.
        /// </summary>
        /// <param name="newWeaponArchetype">Новый тип оружия.</param>
        /// <param name="actionIfSuccess">Действия в случае успешной смены оружия.</param>
        protected override void ChangeWeaponType(Weapons.WeaponArchetype newWeaponArchetype, System.Action actionIfSuccess)
        {
            if (newWeaponArchetype == Weapons.WeaponArchetype.Melee)
            {
                if (WeaponController.ActivateWeaponByType(newWeaponArchetype))
                {
                    actionIfSuccess();
                }
            }
            if (newWeaponArchetype == Weapons.WeaponArchetype.Ranged)
            {
                // The index is stored even when ActivateWeaponByIndex then returns false.
                weaponIndex = GetComfortWeaponIndex();
                if (WeaponController.ActivateWeaponByIndex(weaponIndex))
                {
                    actionIfSuccess();
                }
            }
        }

        /// <summary>
        /// Возвращает индекс типа стрельбы. Зависит от степени здоровья.
        /// </summary>
        private int GetComfortWeaponIndex()
        {
            // Above two thirds of Max gives 1, above one third gives 2, otherwise 3; with Max 300,
            // 250 gives 1, 200 gives 2, 100 gives 3.
            if (currentStatus.Health.Current > (currentStatus.Health.Max * (2f / 3f)))
            {
                return 1;
            }
            if (currentStatus.Health.Current > (currentStatus.Health.Max * (1f / 3f)))
            {
                return 2;
            }
            return 3;
        }
    }
}

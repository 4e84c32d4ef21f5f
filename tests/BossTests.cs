/*
 * Checks how the boss picks weapons. Falling health moves it through indices 1, 2 and 3. A player
 * within reach makes it take the melee weapon at index 0, and the attack distance follows the kind
 * chosen. Each test builds a fresh scene and reads the result after a frame.
 */
using System.Linq;
using System.Reflection;
using Game.Character.Stats;
using Game.Enemy;
using Game.Weapons;
using UnityEngine;
using Xunit;

public class BossTests
{
	private readonly DemoScene scene = new DemoScene();
	private readonly WeaponController weapons;

	public BossTests()
	{
		scene.AddBoss();
		weapons = scene.Boss.GetComponent<WeaponController>();
	}

	/// <summary>
	/// Gives the index of the first weapon whose object is active, or -1 when none is.
	/// </summary>
	private int ActiveWeapon() => System.Array.FindIndex(weapons.Weapons, weapon => weapon.gameObject.activeSelf);

	/// <summary>
	/// Reads the controller's private attackDistance by reflection; if the field is renamed,
	/// GetField gives null and this throws.
	/// </summary>
	private float AttackDistance() =>
		(float)typeof(SmartHumanoidController).GetField("attackDistance", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.Boss);

	/// <summary>
	/// Puts the player that many metres along x from the boss, then runs one frame so the boss can
	/// react.
	/// </summary>
	private void PlayerAt(float distance)
	{
		scene.Player.transform.position = scene.Boss.transform.position + new Vector3(distance, 0, 0);
		DemoScene.Frames(1);
	}

	[Fact]
	public void HealthBandsPickTheThreeGuns()
	{
		CharacterStat health = scene.Boss.GetComponent<HumanoidStatusNPC>().Health;
		DemoScene.Frames(1);
		Assert.Equal(1, ActiveWeapon());
		health.Current = 200;
		DemoScene.Frames(1);
		Assert.Equal(2, ActiveWeapon());
		health.Current = 100;
		DemoScene.Frames(1);
		Assert.Equal(3, ActiveWeapon());
		Assert.Equal(scene.Boss.RangeAttackDistance, AttackDistance());
	}

	[Fact]
	public void CloseRangeTakesMeleeAndBeyondRangeNothingChanges()
	{
		DemoScene.Frames(1);
		PlayerAt(1);
		Assert.Equal(0, ActiveWeapon());
		Assert.Equal(WeaponArchetype.Melee, weapons.CurrentArchetype);
		Assert.Equal(scene.Boss.MeleeAttackDistance, AttackDistance());

		// Ten metres past ranged reach, the boss keeps its melee weapon and melee distance.
		PlayerAt(scene.Boss.RangeAttackDistance + 10);
		Assert.Equal(0, ActiveWeapon());
		Assert.Equal(scene.Boss.MeleeAttackDistance, AttackDistance());
	}

	[Fact]
	public void MissingWeaponIndexLeavesAttackDistance()
	{
		// Only weapons 0 and 1 remain, so the band for 50 health names a missing index; the test
		// expects the melee weapon and distance to stay.
		weapons.Weapons = weapons.Weapons.Take(2).ToArray();
		DemoScene.Frames(1);
		PlayerAt(1);
		scene.Boss.GetComponent<HumanoidStatusNPC>().Health.Current = 50;
		PlayerAt(15);

		Assert.Equal(0, ActiveWeapon());
		Assert.Equal(scene.Boss.MeleeAttackDistance, AttackDistance());
	}
}

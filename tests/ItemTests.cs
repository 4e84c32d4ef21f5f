/*
 * Checks two item behaviours: rope items switching the player's rope modes and the rope button,
 * and a respawner that brings a disabled barrel back at its own place once activated.
 */
using Game.Character.CharacterController;
using UnityEngine;
using Xunit;

public class ItemTests
{
	private readonly DemoScene scene = new DemoScene();

	[Fact]
	public void RopeItemTogglesItsModeAndTheButton()
	{
		scene.AddRopeItems();
		AnimationController animation = PlayerManager.Instance.AnimationController;
		// RopeFly is set first so the test can see Disable clear it.
		scene.PlayerAnimator.SetBool("RopeFly", true);

		scene.RopeItem.Enable();
		Assert.True(animation.useRope);
		Assert.True(scene.ShotRopeButton.activeSelf);
		scene.RopeItem.Disable();
		Assert.False(animation.useRope);
		Assert.False(scene.ShotRopeButton.activeSelf);
		Assert.False(scene.PlayerAnimator.GetBool("RopeFly"));

		scene.FlyRopeItem.Enable();
		Assert.True(animation.UseRopeWhileFlying);
		Assert.False(animation.useRope);
		scene.FlyRopeItem.Disable();
		Assert.False(animation.UseRopeWhileFlying);
	}

	[Fact]
	public void RespawnerStartsOnlyOnceActivated()
	{
		scene.AddRespawner();
		Vector3 place = scene.Respawner.transform.position;
		scene.Barrel.SetActive(false);
		// Twenty frames, two seconds at the stub's 0.1 s step, pass with no respawn before
		// Activate.
		DemoScene.Frames(20);
		Assert.False(scene.Barrel.activeSelf);

		scene.Respawner.Activate();
		Assert.True(scene.Barrel.activeSelf);
		Assert.Equal(place, scene.Barrel.transform.position);

		scene.Barrel.transform.position = Vector3.zero;
		scene.Barrel.SetActive(false);
		// After Activate, a disabled barrel comes back between nine and eleven frames later, about
		// one second, at the respawner's place.
		DemoScene.Frames(9);
		Assert.False(scene.Barrel.activeSelf);
		DemoScene.Frames(2);
		Assert.True(scene.Barrel.activeSelf);
		Assert.Equal(place, scene.Barrel.transform.position);
	}
}

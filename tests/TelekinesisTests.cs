/*
 * Checks telekinesis. Aiming the camera at an object and pressing the button grabs it and holds it
 * in front while stamina drains, and a second press throws it along the aim. An object that is too
 * heavy is refused, and a person is grabbed as its ragdoll.
 */
using Game.Character.Stats;
using UnityEngine;
using Xunit;

public class TelekinesisTests
{
	private const string Button = "Telekinesis";

	private readonly DemoScene scene = new DemoScene();

	public TelekinesisTests()
	{
		scene.AddTelekinesis();
		// Past the first three seconds, before which no message shows.
		DemoScene.Frames(31);
	}

	/// <summary>
	/// Running one frame after turning the camera lets the aim be read before the press.
	/// </summary>
	private void AimAndPress(GameObject target)
	{
		scene.Camera.transform.LookAt(target.transform);
		DemoScene.Frames(1);
		DemoScene.Press(Button);
	}

	private bool Holding => scene.PlayerAnimator.GetBool("IsTelekinesis");

	[Fact]
	public void CrateIsGrabbedHeldAndThrownAlongTheAim()
	{
		scene.Camera.transform.LookAt(scene.Crate.transform);
		DemoScene.Frames(1);
		Assert.True(scene.Telekinesis.TelekinesisButton.activeSelf);

		DemoScene.Press(Button);
		DemoScene.Frames(10);
		Rigidbody body = scene.Crate.GetComponent<Rigidbody>();
		Assert.NotNull(body);
		Assert.True(Holding);
		// The held crate should sit near (0,1.5,4), and eleven drains of 0.5 are expected from
		// 100, leaving 94.5.
		Assert.True(Vector3.Distance(scene.Crate.transform.position, new Vector3(0, 1.5f, 4)) < 0.2f);
		Assert.Equal(100 - 11 * 0.5f, scene.Player.stats.stamina.Current);

		DemoScene.Press(Button);
		Assert.False(Holding);
		// The throw uses PushForce 24 along +z; with the stub's default mass of 1, an impulse of
		// 24 gives this velocity.
		Assert.Equal(new Vector3(0, 0, 24), body.velocity);
	}

	[Fact]
	public void TooHeavyGivesNotEnoughAndGrabsNothing()
	{
		AimAndPress(scene.Safe);

		Assert.Equal("NotEnough power", scene.Log.text);
		Assert.Null(scene.Safe.GetComponent<Rigidbody>());
		Assert.False(Holding);
	}

	[Fact]
	public void PersonIsHeldAsItsRagdollAndStaminaDrains()
	{
		GameObject ragdoll = scene.Pedestrian.GetComponent<HumanoidStatusNPC>().Ragdoll;
		AimAndPress(scene.Pedestrian);
		Vector3 grabbedAt = ragdoll.transform.position;
		DemoScene.Frames(10);

		Assert.False(scene.Pedestrian.activeSelf);
		Assert.True(ragdoll.activeInHierarchy);
		Assert.Null(ragdoll.transform.parent);
		Assert.True(Holding);
		Rigidbody body = ragdoll.GetComponentInChildren<Rigidbody>();
		// The ragdoll's body must move more than five metres from where it was grabbed.
		Assert.True(Vector3.Distance(body.transform.position, grabbedAt) > 5);
		Assert.Equal(100 - 11 * 0.5f, scene.Player.stats.stamina.Current);

		DemoScene.Press(Button);
		Assert.False(Holding);
		Assert.True(body.useGravity);
	}

	[Fact]
	public void HoldBreaksWhenStaminaFallsToTheCost()
	{
		AimAndPress(scene.Crate);
		// From 1, one frame's 0.5 leaves 0.5 and the hold lasts; on the next frame, with stamina
		// equal to the cost, the hold breaks.
		scene.Player.stats.stamina.Current = 1;
		DemoScene.Frames(1);
		Assert.True(Holding);
		Assert.Equal(0.5f, scene.Player.stats.stamina.Current);

		DemoScene.Frames(1);
		Assert.False(Holding);
	}

	[Fact]
	public void SavedLevelSetsReachAndPush()
	{
		// The test expects the saved level to give a reach of 30 and a push of 24, the force the
		// throw test sees.
		Assert.Equal(30f, scene.Telekinesis.maxDistance);
		Assert.Equal(24f, scene.Telekinesis.PushForce);
	}
}

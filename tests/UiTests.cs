/*
 * Checks three UI effects: the free gems panel, open only while an ad is ready; tracers, each
 * reaching the emitter of its type; and a billboard that turns each frame to face the camera.
 */
using Game.Weapons;
using UnityEngine;
using Xunit;

public class UiTests
{
	private readonly DemoScene scene = new DemoScene();

	[Fact]
	public void FreeGemsPanelOpensWhileAnAdIsReady()
	{
		scene.AddFreeGemsPanel();
		DemoScene.Frames(1);
		Assert.False(scene.FreeGemsAnimator.GetBool("OpenPanel"));
		scene.Ads.IsReady = true;
		DemoScene.Frames(1);
		Assert.True(scene.FreeGemsAnimator.GetBool("OpenPanel"));
		scene.Ads.IsReady = false;
		DemoScene.Frames(1);
		Assert.False(scene.FreeGemsAnimator.GetBool("OpenPanel"));
	}

	[Fact]
	public void EachTracerReachesItsOwnEmitter()
	{
		scene.AddTracers();
		Vector3 position = new Vector3(1, 2, 3);
		// TracerType.None moves and turns the effect but emits nothing.
		scene.Tracers.Emit(position, Vector3.up, TraceSFX.TracerType.None);
		Assert.All(scene.TracerEmitters, emitter => Assert.Equal(0, emitter.particleCount));
		Assert.Equal(position, scene.Tracers.transform.position);
		Assert.Equal(Vector3.up, scene.Tracers.transform.forward);

		TraceSFX.TracerType[] types = { TraceSFX.TracerType.GunTracer, TraceSFX.TracerType.BlasterTracer, TraceSFX.TracerType.LaserTracer };
		for (int i = 0; i < types.Length; i++)
		{
			scene.Tracers.Emit(position, Vector3.forward, types[i]);
			for (int j = 0; j < types.Length; j++)
				Assert.Equal(j <= i ? 1 : 0, scene.TracerEmitters[j].particleCount);
		}
	}

	[Fact]
	public void BillboardFacesTheCameraAfterItMoves()
	{
		scene.AddBillboard();
		scene.Camera.transform.position = new Vector3(10, 3, 10);
		DemoScene.Frames(1);
		// The expected facings are level, with y at zero, though the camera stands 3 higher.
		Assert.Equal(new Vector3(1, 0, 0), scene.Billboard.transform.forward);
		scene.Camera.transform.position = new Vector3(0, 3, 20);
		DemoScene.Frames(1);
		Assert.Equal(new Vector3(0, 0, 1), scene.Billboard.transform.forward);
	}
}

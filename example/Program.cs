// The start: loads the example scene, runs its frames with the player's button presses, and prints what each job did.
using System;
using System.Linq;
using Game.Character.Stats;
using Game.Weapons;
using UnityEngine;

public static class Program
{
	private const string TelekinesisButton = "Telekinesis";

	/// <summary>
	/// All the checks share one scene, so order matters: Boss and Billboard move the player or
	/// camera and then put them back for the later checks.
	/// </summary>
	public static void Main()
	{
		DemoScene scene = new DemoScene();
		scene.AddGps();
		scene.AddTelekinesis();
		scene.AddBoss();
		scene.AddRopeItems();
		scene.AddRespawner();
		scene.AddFreeGemsPanel();
		scene.AddTracers();
		scene.AddBillboard();
		scene.AddEnableLogger();

		Gps(scene);
		Boss(scene);
		Rope(scene);
		Respawner(scene);
		FreeGems(scene);
		Tracers(scene);
		Billboard(scene);
		EnableLogger(scene);
		Telekinesis(scene);
	}

	private static void Gps(DemoScene scene)
	{
		// Each frame lets GPSManager.Update recompute the line for the current flag and target.
		DemoScene.Frames(1);
		PrintRoute("GPS, simple logic", scene);
		scene.Gps.AdvancedLogic = true;
		DemoScene.Frames(1);
		PrintRoute("GPS, advanced logic", scene);
		scene.Gps.AdvancedLogic = false;
		// The target is 3 m east and 2 m south of the unlinked node, at (80, 0, 70).
		scene.GpsLine.TargetPos = scene.Unlinked.Point + new Vector3(3, 0, -2);
		DemoScene.Frames(1);
		PrintRoute("GPS, target by the node with no roads", scene);
	}

	private static void PrintRoute(string title, DemoScene scene)
	{
		Vector3[] route = scene.GpsLine.PathArray;
		Console.WriteLine(title + ": route " + (route == null ? "none" : string.Join(" ", route)));
		// The highest triangle index plus one is the number of vertices in use, printed beside the
		// route length.
		Console.WriteLine("  ribbon shown: " + scene.Ribbon.GetComponent<MeshRenderer>().enabled + (route == null ? "" : ", vertices in use: "
			+ (scene.Ribbon.GetComponent<MeshFilter>().mesh.triangles.Max() + 1) + " for " + route.Length + " positions"));
	}

	private static void Boss(DemoScene scene)
	{
		HumanoidStatusNPC status = scene.Boss.GetComponent<HumanoidStatusNPC>();
		foreach (float health in new[] { 300f, 200f, 100f })
		{
			status.Health.Current = health;
			DemoScene.Frames(1);
			PrintWeapon("Boss at health " + health, scene);
		}
		// At 1 m the player is inside MeleeAttackDistance (1.5) and MeleeWeaponDistance (3).
		scene.Player.transform.position = scene.Boss.transform.position + new Vector3(1, 0, 0);
		DemoScene.Frames(1);
		PrintWeapon("Boss, player beside it", scene);
		// At 40 m the player is beyond RangeAttackDistance (30).
		scene.Player.transform.position = scene.Boss.transform.position + new Vector3(40, 0, 0);
		DemoScene.Frames(1);
		PrintWeapon("Boss, player beyond range", scene);
		// The player goes back to the origin, where the later telekinesis checks expect it.
		scene.Player.transform.position = Vector3.zero;
	}

	private static void PrintWeapon(string title, DemoScene scene)
	{
		Weapon[] weapons = scene.Boss.GetComponent<WeaponController>().Weapons;
		// Single throws unless exactly one weapon object is active.
		Weapon active = weapons.Single(weapon => weapon.gameObject.activeSelf);
		Console.WriteLine(title + ": weapon " + Array.IndexOf(weapons, active) + " (" + active.name + ", " + active.Archetype + ")");
	}

	private static void Rope(DemoScene scene)
	{
		var animation = Game.Character.CharacterController.PlayerManager.Instance.AnimationController;
		// RopeFly is set first, so the printout shows whether Disable clears it.
		scene.PlayerAnimator.SetBool("RopeFly", true);
		foreach (var item in new[] { scene.RopeItem, scene.FlyRopeItem })
		{
			item.Enable();
			Console.WriteLine(item.name + " enabled: useRope " + animation.useRope + ", UseRopeWhileFlying " + animation.UseRopeWhileFlying
				+ ", shot-rope button " + scene.ShotRopeButton.activeSelf);
			item.Disable();
			Console.WriteLine(item.name + " disabled: useRope " + animation.useRope + ", UseRopeWhileFlying " + animation.UseRopeWhileFlying
				+ ", shot-rope button " + scene.ShotRopeButton.activeSelf + ", rope flight " + scene.PlayerAnimator.GetBool("RopeFly"));
		}
	}

	private static void Respawner(DemoScene scene)
	{
		DemoScene.Frames(1);
		Console.WriteLine("Respawner enabled, not activated: barrel at " + scene.Barrel.transform.position);
		scene.Respawner.Activate();
		Console.WriteLine("Respawner activated: barrel at " + scene.Barrel.transform.position);
		scene.Barrel.transform.position = new Vector3(50, 0, 50);
		scene.Barrel.SetActive(false);
		float takenAt = Time.time;
		// There is no frame limit; the loop ends only once the barrel is active again.
		while (!scene.Barrel.activeSelf)
			DemoScene.Frames(1);
		Console.WriteLine("Barrel taken away: back after " + (Time.time - takenAt).ToString("0.0") + " s at " + scene.Barrel.transform.position
			+ " (RespawnTime " + scene.Respawner.RespawnTime + ")");
		scene.Respawner.Deactivate();
		scene.Respawner.enabled = false;
		scene.Respawner.enabled = true;
		scene.Barrel.SetActive(false);
		DemoScene.Frames(30);
		Console.WriteLine("Deactivated, disabled and enabled, barrel taken away: active after 3 s " + scene.Barrel.activeSelf);
	}

	private static void FreeGems(DemoScene scene)
	{
		foreach (bool ready in new[] { false, true, false })
		{
			scene.Ads.IsReady = ready;
			DemoScene.Frames(1);
			Console.WriteLine("Free gems, ad ready " + ready + ": OpenPanel " + scene.FreeGemsAnimator.GetBool("OpenPanel"));
		}
	}

	private static void Tracers(DemoScene scene)
	{
		foreach (TraceSFX.TracerType type in Enum.GetValues(typeof(TraceSFX.TracerType)))
		{
			Vector3 position = new Vector3((int)type, 1, 0);
			// The enum's number sets both the position and the direction; value 2 gives position
			// (2, 1, 0) and direction (1, 0, 2).
			scene.Tracers.Emit(position, new Vector3(1, 0, (int)type), type);
			Console.WriteLine("Tracer " + type + ": particles " + string.Join(", ", scene.TracerEmitters.Select(e => e.name + " " + e.particleCount))
				+ "; at " + scene.Tracers.transform.position + " facing " + scene.Tracers.transform.forward);
		}
	}

	private static void Billboard(DemoScene scene)
	{
		foreach (Vector3 position in new[] { new Vector3(10, 3, 10), new Vector3(0, 3, 20) })
		{
			scene.Camera.transform.position = position;
			DemoScene.Frames(1);
			Console.WriteLine("Camera at " + position + ": billboard faces " + scene.Billboard.transform.forward);
		}
		// The camera returns to its starting place from the DemoScene constructor.
		scene.Camera.transform.position = new Vector3(0, 1.5f, -3);
	}

	private static void EnableLogger(DemoScene scene)
	{
		Console.WriteLine("EnableLogger deactivated, then activated:");
		// Turning the object off and on raises its disable and enable callbacks, and the lines
		// after the heading come from those.
		scene.EnableLogger.SetActive(false);
		scene.EnableLogger.SetActive(true);
	}

	private static void Telekinesis(DemoScene scene)
	{
		CharacterStat stamina = scene.Player.stats.stamina;
		DemoScene.Frames(30);
		Aim(scene, scene.Crate);
		Console.WriteLine("Telekinesis, aiming at the crate: button shown " + scene.Telekinesis.TelekinesisButton.activeSelf);
		DemoScene.Press(TelekinesisButton);
		DemoScene.Frames(10);
		// Casting a Unity object to bool tells whether the component exists; the crate only gains
		// a Rigidbody when it turns into a physics body.
		Console.WriteLine("  pressed: crate a body " + (bool)scene.Crate.GetComponent<Rigidbody>() + ", held at " + scene.Crate.transform.position
			+ ", IsTelekinesis " + scene.PlayerAnimator.GetBool("IsTelekinesis") + ", stamina " + stamina.Current);
		DemoScene.Press(TelekinesisButton);
		Console.WriteLine("  pressed again: thrown at " + scene.Crate.GetComponent<Rigidbody>().velocity + ", IsTelekinesis " + scene.PlayerAnimator.GetBool("IsTelekinesis"));

		Aim(scene, scene.Safe);
		DemoScene.Press(TelekinesisButton);
		Console.WriteLine("Telekinesis at the safe: message \"" + scene.Log.text + "\", a body " + (bool)scene.Safe.GetComponent<Rigidbody>());
		// Pointing the camera straight up aims at empty space, so the press finds no target.
		scene.Camera.transform.forward = Vector3.up;
		DemoScene.Press(TelekinesisButton);
		Console.WriteLine("Telekinesis at nothing: message \"" + scene.Log.text + "\"");

		Aim(scene, scene.Pedestrian);
		DemoScene.Press(TelekinesisButton);
		// The Rigidbody is looked up after the press, once the ragdoll is active;
		// GetComponentInChildren skips inactive objects by default.
		Rigidbody ragdoll = scene.Pedestrian.GetComponent<HumanoidStatusNPC>().Ragdoll.GetComponentInChildren<Rigidbody>();
		DemoScene.Frames(10);
		Console.WriteLine("Telekinesis at the pedestrian: pedestrian active " + scene.Pedestrian.activeSelf + ", its ragdoll held at "
			+ ragdoll.transform.position + ", stamina " + stamina.Current);
		DemoScene.Press(TelekinesisButton);

		Aim(scene, scene.Motorcycle);
		DemoScene.Press(TelekinesisButton);
		DemoScene.Frames(5);
		Game.Vehicle.DrivableMotorcycle motorcycle = scene.Motorcycle.GetComponent<Game.Vehicle.DrivableMotorcycle>();
		Console.WriteLine("Telekinesis at the motorcycle: driver " + (bool)motorcycle.CurrentDriver + ", rider's ragdoll active "
			+ motorcycle.DummyDriver.Ragdoll.activeSelf + ", motorcycle pulled to " + scene.Motorcycle.transform.position);
		// Stamina is dropped to 1 to show how the held pull ends when stamina runs low.
		stamina.Current = 1;
		DemoScene.Frames(2);
		Console.WriteLine("  stamina run low (" + stamina.Current + "): IsTelekinesis " + scene.PlayerAnimator.GetBool("IsTelekinesis")
			+ ", motorcycle moving at " + scene.Motorcycle.GetComponent<Rigidbody>().velocity);
	}

	/// <summary>
	/// Turns the camera at the target and runs one frame, so the aim is in place before any press.
	/// </summary>
	private static void Aim(DemoScene scene, GameObject target)
	{
		scene.Camera.transform.LookAt(target.transform);
		DemoScene.Frames(1);
	}
}

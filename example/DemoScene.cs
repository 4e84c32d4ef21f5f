// The example scene: the engine's part. It builds in code the objects that a scene file would hold.
using System.Linq;
using System.Reflection;
using Game.Character;
using Game.Character.CharacterController;
using Game.Character.Stats;
using Game.Enemy;
using Game.GlobalComponent;
using Game.GlobalComponent.HelpfulAds;
using Game.GPS;
using Game.Items;
using Game.Traffic;
using Game.UI;
using Game.Vehicle;
using Game.Weapons;
using MiamiGame.Character;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fields expose the built objects so the example can drive and read them; each Add method builds
/// only its own group, and AddTelekinesis hangs its power under the constructor's Player.
/// </summary>
public class DemoScene
{
	public Camera Camera;
	public Player Player;
	public Animator PlayerAnimator;
	public Text Log;

	public GPSManager Gps;
	public GPSManager.GPSLine GpsLine;
	public AdvancedGPSRenderer Ribbon;
	public RoadPoint Unlinked;

	public Telekinesis Telekinesis;
	public GameObject Crate, Safe, Pedestrian, Motorcycle;

	public BossHumanoidController Boss;
	public GameItemRope RopeItem, FlyRopeItem;
	public GameObject ShotRopeButton, Barrel;
	public ManualObjectRespawner Respawner;
	public HelpfullAdsManager Ads;
	public Animator FreeGemsAnimator;
	public TraceSFX Tracers;
	public ParticleEmitter[] TracerEmitters;
	public GameObject Billboard, EnableLogger;

	/// <summary>An empty scene with the camera, the player and the managers.</summary>
	public DemoScene()
	{
		EngineHost.ClearScene();
		Camera = Make("Main Camera", new Vector3(0, 1.5f, -3)).AddComponent<Camera>();
		GameObject managers = Make("Managers", Vector3.zero);
		managers.AddComponent<CameraManager>().UnityCamera = Camera;
		// The crosshair starts at the screen centre; on a 1920 by 1080 screen that is (960, 540).
		managers.AddComponent<TargetManager>().CurrCrosshairPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		managers.AddComponent<EntityManager>();
		Log = Make("Log", Vector3.zero).AddComponent<Text>();
		managers.AddComponent<InGameLogManager>().MessageText = Log;
		GameObject player = Make("Player", Vector3.zero);
		Player = player.AddComponent<Player>();
		// Both values are set, because a CharacterStat starts with Current and Max at zero.
		Player.stats.stamina.Max = Player.stats.stamina.Current = 100;
		AnimationController animation = player.AddComponent<AnimationController>();
		// The same Animator is also kept in PlayerAnimator, so the example can read the bools that
		// the game sets on it.
		animation.MainAnimator = PlayerAnimator = player.AddComponent<Animator>();
		managers.AddComponent<PlayerInteractionsManager>().Player = Player;
		managers.AddComponent<PlayerManager>().AnimationController = animation;
	}

	/// <summary>
	/// The position is set before parenting, and assigning transform.parent keeps the world
	/// position, so the position is in world space even under a parent. A null layer gives 0;
	/// otherwise the CastLayer number is used, so Dynamic gives 9.
	/// </summary>
	public static GameObject Make(string name, Vector3 position, GameObject parent = null, CastLayer? layer = null)
	{
		GameObject made = new GameObject(name);
		made.transform.position = position;
		made.transform.parent = parent?.transform;
		made.layer = (int?)layer ?? 0;
		return made;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.RunFrame();
	}

	/// <summary>Presses the button in the next frame, and runs it.</summary>
	public static void Press(string button)
	{
		EngineHost.PressButton(button);
		EngineHost.RunFrame();
	}

	/// <summary>A grid of three by three road nodes, 20 m apart, with the roads (0,0)-(1,0) and (1,1)-(2,1) missing, and a node with no roads.</summary>
	public void AddGps()
	{
		// Column c and row r sit at (-3 + 20c, 0, -8 + 20r); for example, grid[2,1] is at (37, 0,
		// 12).
		RoadPoint[,] grid = new RoadPoint[3, 3];
		for (int column = 0; column < 3; column++)
			for (int row = 0; row < 3; row++)
				grid[column, row] = new RoadPoint { Point = new Vector3(-3 + 20 * column, 0, -8 + 20 * row) };
		for (int column = 0; column < 3; column++)
			for (int row = 0; row < 3; row++)
			{
				// A horizontal road is skipped when column equals row below 2, which drops
				// (0,0)-(1,0) and (1,1)-(2,1). That leaves 4 horizontal roads and all 6 vertical
				// ones.
				if (column < 2 && !(column == row && row < 2))
					Join(grid[column, row], grid[column + 1, row]);
				if (row < 2)
					Join(grid[column, row], grid[column, row + 1]);
			}
		// This node gets no RoadLinks, so no route can reach it.
		Unlinked = new RoadPoint { Point = new Vector3(77, 0, 72) };
		GameObject roads = Make("Roads", new Vector3(-10, 0, -15));
		// Enumerating a 2D array goes through the last index fastest: grid[0,0], grid[0,1],
		// grid[0,2], grid[1,0], and so on. The unlinked node comes tenth.
		roads.AddComponent<TrafficManager>().RoadPoints = grid.Cast<RoadPoint>().Append(Unlinked).ToArray();
		SectorManager sectors = roads.AddComponent<SectorManager>();
		sectors.SectorSize = 20;
		// The 5 by 5 sectors of 20 m start at (-10, 0, -15). The unlinked node at (77, 72) falls
		// in column 4 and row 4, which is sector 24.
		sectors.SectorLineCount = 5;
		GameObject ribbon = Make("GPSRibbon", Vector3.zero);
		ribbon.AddComponent<MeshRenderer>();
		ribbon.AddComponent<MeshFilter>();
		Ribbon = ribbon.AddComponent<AdvancedGPSRenderer>();
		Ribbon.Material = new Material();
		// The target (40, 0, -4) lies in column 2, row 0 of the sectors, which is sector 2.
		GpsLine = new GPSManager.GPSLine { TargetPos = new Vector3(40, 0, -4), Renderer = Ribbon };
		Gps = roads.AddComponent<GPSManager>();
		Gps.Lines.Add(GpsLine);
	}

	/// <summary>
	/// Links both ways, so the route search can cross the road in either direction; each Append
	/// builds a new array.
	/// </summary>
	private static void Join(RoadPoint a, RoadPoint b)
	{
		a.RoadLinks = a.RoadLinks.Append(new RoadLink { Link = b }).ToArray();
		b.RoadLinks = b.RoadLinks.Append(new RoadLink { Link = a }).ToArray();
	}

	/// <summary>The power at level 2, and before the camera a crate, a safe too heavy, a pedestrian and a ridden motorcycle.</summary>
	public void AddTelekinesis()
	{
		// Level 2 is saved under the key "Telekinesis", which StatsManager.GetStat reads back.
		PlayerPrefs.SetInt(StatsList.Telekinesis.ToString(), 2);
		GameObject power = Make("Telekinesis", new Vector3(0, 1.5f, 0), Player.gameObject);
		Telekinesis = power.AddComponent<Telekinesis>();
		Telekinesis.GrabPoint = Make("GrabPoint", new Vector3(0, 1.5f, 1), power).transform;
		Telekinesis.HeroParticle = Make("HeroParticle", Vector3.zero, power).AddComponent<ParticleSystem>();
		Telekinesis.TargetParticle = Make("TargetParticle", Vector3.zero, power).AddComponent<ParticleSystem>();
		Telekinesis.TargetParticleSize = 2;
		Telekinesis.TelekinesisButton = Make("TelekinesisButton", Vector3.zero);
		Telekinesis.TelekinesisButton.AddComponent<Image>();
		Telekinesis.TelekinesisOn = new Sprite { name = "On" };
		Telekinesis.TelekinesisOff = new Sprite { name = "Off" };
		Telekinesis.MassCanAttract = new[] { 10, 20, 30, 40, 50, 60 };
		Telekinesis.StayImpulseCanAttract = new[] { 5, 10, 15, 20, 25, 30 };
		// The mask sets bits 8, 9 and 10: 256 + 512 + 1024 = 1792.
		Telekinesis.ShootingLayerMask = 1 << (int)CastLayer.PseudoDynamic | 1 << (int)CastLayer.Dynamic | 1 << (int)CastLayer.HumanoidHitbox;
		Crate = PseudoDynamic("Crate", new Vector3(0, 1.5f, 10), 20);
		// The safe's mass of 500 is above every MassCanAttract entry, the largest of which is 60.
		Safe = PseudoDynamic("Safe", new Vector3(8, 1.5f, 10), 500);

		// The 1 by 2 by 1 collider on the HumanoidHitbox layer makes the pedestrian hittable
		// within ShootingLayerMask.
		Pedestrian = Make("Pedestrian", new Vector3(-8, 1, 10), null, CastLayer.HumanoidHitbox);
		Pedestrian.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		HumanoidStatusNPC pedestrian = Pedestrian.AddComponent<HumanoidStatusNPC>();
		pedestrian.Ragdoll = Ragdoll("PedestrianRagdoll", Pedestrian);
		// The bystander stands about 4.6 m from the pedestrian (the square root of 4 + 1 + 16),
		// inside EntityManager's AlarmRadius of 30. An OverallAlarm raised at the pedestrian
		// therefore reaches it.
		HumanoidStatusNPC bystander = Make("Bystander", new Vector3(-10, 0, 14)).AddComponent<HumanoidStatusNPC>();
		bystander.OnHitEvent.AddListener(attacker => Debug.Log("Bystander: heard the attack by " + attacker.name));

		Motorcycle = Make("Motorcycle", new Vector3(4, 1, 20), null, CastLayer.Dynamic);
		Motorcycle.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		Motorcycle.AddComponent<Rigidbody>().mass = 25;
		DrivableMotorcycle motorcycle = Motorcycle.AddComponent<DrivableMotorcycle>();
		GameObject rider = Make("Rider", new Vector3(4, 1.5f, 20), Motorcycle);
		// The rider is both the current driver and the dummy driver; the example later prints
		// whether CurrentDriver is still set.
		motorcycle.CurrentDriver = motorcycle.DummyDriver = rider.AddComponent<DummyDriver>();
		motorcycle.DummyDriver.Ragdoll = Ragdoll("RiderRagdoll", rider);
	}

	/// <summary>
	/// A collider on the PseudoDynamic layer with no Rigidbody; ReplaceOnDynamic adds the body with
	/// BodyMass when the object is moved.
	/// </summary>
	private static GameObject PseudoDynamic(string name, Vector3 position, float mass)
	{
		GameObject made = Make(name, position, null, CastLayer.PseudoDynamic);
		made.AddComponent<BoxCollider>();
		PseudoDynamicObject pseudoDynamic = made.AddComponent<PseudoDynamicObject>();
		pseudoDynamic.BodyMass = mass;
		pseudoDynamic.StayImpulse = 10;
		return made;
	}

	/// <summary>An inactive ragdoll held by its owner: a body part with a collider, where the owner stands.</summary>
	private static GameObject Ragdoll(string name, GameObject owner)
	{
		GameObject ragdoll = Make(name, owner.transform.position, owner);
		GameObject pelvis = Make(name + "Pelvis", owner.transform.position, ragdoll, CastLayer.Dynamic);
		pelvis.AddComponent<Rigidbody>();
		pelvis.AddComponent<BoxCollider>();
		// The ragdoll is deactivated only after its parts exist;
		// HumanoidStatusNPC.ReplaceOnRagdoll reactivates it.
		ragdoll.SetActive(false);
		return ragdoll;
	}

	/// <summary>A boss 15 m from the player with Health 300 and a melee weapon, then three guns.</summary>
	public void AddBoss()
	{
		GameObject boss = Make("Boss", new Vector3(15, 0, 0));
		HumanoidStatusNPC status = boss.AddComponent<HumanoidStatusNPC>();
		status.Health.Max = status.Health.Current = 300;
		// The weapons' order gives their indexes, Bat 0 through Rifle 3, which PrintWeapon
		// reports.
		boss.AddComponent<WeaponController>().Weapons = new[] { "Bat", "Pistol", "Shotgun", "Rifle" }.Select(weaponName =>
		{
			Weapon weapon = Make(weaponName, boss.transform.position, boss).AddComponent<Weapon>();
			// Only the bat is melee; the three guns are ranged.
			weapon.Archetype = weaponName == "Bat" ? WeaponArchetype.Melee : WeaponArchetype.Ranged;
			return weapon;
		}).ToArray();
		// The status and weapons added above are what the base class's Start looks up.
		Boss = boss.AddComponent<BossHumanoidController>();
	}

	public void AddRopeItems()
	{
		ShotRopeButton = Make("ShotRopeButton", Vector3.zero);
		// The button starts inactive, so the printout shows whether enabling a rope item turns it
		// on.
		ShotRopeButton.SetActive(false);
		RopeItem = Make("RopeItem", Vector3.zero).AddComponent<GameItemRope>();
		RopeItem.ShotRopeButton = ShotRopeButton;
		FlyRopeItem = Make("FlyRopeItem", Vector3.zero).AddComponent<GameItemRope>();
		// The flying variant gets no ShotRopeButton.
		FlyRopeItem.UseInFly = true;
	}

	public void AddRespawner()
	{
		Barrel = Make("Barrel", new Vector3(33, 0, 30));
		Respawner = Make("BarrelRespawner", new Vector3(30, 0, 30)).AddComponent<ManualObjectRespawner>();
		// The barrel stands 3 m from the respawner, so its printed position shows whether it has
		// been moved to the respawner.
		Respawner.ObjectToRespawn = Barrel;
	}

	public void AddFreeGemsPanel()
	{
		Ads = Make("HelpfulAds", Vector3.zero).AddComponent<HelpfullAdsManager>();
		GameObject panel = Make("FreeGemsPanel", Vector3.zero);
		// This Animator is kept so the example can read its OpenPanel bool.
		FreeGemsAnimator = panel.AddComponent<Animator>();
		panel.AddComponent<FreeGemsPanelController>();
	}

	/// <summary>The tracers' object with its three emitters, given to its serialized fields as a scene file would.</summary>
	public void AddTracers()
	{
		GameObject tracers = Make("Tracers", Vector3.zero);
		Tracers = tracers.AddComponent<TraceSFX>();
		TracerEmitters = new[] { "GunTracer", "BlasterTracer", "LaserTracer" }.Select(field =>
		{
			ParticleEmitter emitter = Make(field, Vector3.zero, tracers).AddComponent<ParticleEmitter>();
			// Fills TraceSFX's non-public instance fields of these names. If no such field exists,
			// GetField returns null and SetValue throws.
			typeof(TraceSFX).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Tracers, emitter);
			return emitter;
		}).ToArray();
	}

	public void AddBillboard()
	{
		Billboard = Make("Billboard", new Vector3(0, 3, 10));
		Billboard.AddComponent<LookAtCamera>();
	}

	public void AddEnableLogger()
	{
		EnableLogger = Make("EnableLogger", Vector3.zero);
		EnableLogger.AddComponent<WhatEnableYou>();
	}
}

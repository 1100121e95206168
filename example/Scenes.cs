// The engine's part of the start: the loading scene and the mission scene, built in code with the
// objects and references that the saved scenes would hold. Art is a blank placeholder with a name.
using UnityEngine;
using UnityEngine.UI;
using Dorderel;

public static class Scenes
{
	public static SplashLoader splash;
	public static MissionManager mission;
	public static FPSPlayer player;
	public static Enemy soldier;
	public static VillainAI villain;
	public static Text healthText;
	public static Image healthBar;

	public static void Register()
	{
		Engine.RegisterScene("Loading", BuildLoading);
		Engine.RegisterScene("Mission", BuildMission);
	}

	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var made = new GameObject(name);
		made.transform.parent = parent;
		made.SetActive(active);
		return made;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static void BuildLoading()
	{
		splash = Add<SplashLoader>("SplashLoader");
		splash.sceneName = "Mission";
		splash.loadingType = SplashLoader.loading.Fake;
		splash.loadingText = Add<Text>("LoadingText");
		splash.loadingImage = Add<Image>("LoadingImage");
		splash.loadingImage.fillAmount = 0f;
	}

	static void BuildMission()
	{
		Transform prefabs = Make("Prefabs", null, false).transform;
		GameObject muzzleFlash = Make("MuzzleFlash", prefabs);
		muzzleFlash.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1f, 0.8f, 0.4f, 1f));
		muzzleFlash.AddComponent<MuzzleFlash>().reductionRate = 5f;
		muzzleFlash.AddComponent<TimedDestroy>().destroyTime = 0.2f;

		mission = Add<MissionManager>("MissionManager");
		mission.tag = "MissionManager";
		mission.hasVillain = MissionManager.Villain.Yes;
		mission.totalEnemies = 1;
		mission.playerFightPosition = new Vector3(32f, 0f, 12f);
		mission.entryCamera = Make("EntryCamera");
		mission.villainEntryCamera = Make("VillainEntryCamera", null, false);
		mission.deathCamera = Make("DeathCamera", null, false);
		mission.actionCamera = Make("ActionCamera", null, false);
		mission.actionCamera.AddComponent<SmoothFollowCS>();
		mission.destinationPoint = Make("DestinationPoint", null, false);
		mission.destinationPoint.transform.position = new Vector3(32f, 0f, 10f);

		Transform canvas = Make("MainCanvas").transform;
		mission.mainCanvas = canvas.gameObject;
		mission.gamePlayObjects = Make("GamePlayObjects", canvas);
		mission.pauseObjects = Make("PauseObjects", canvas);
		mission.missionFailObjects = Make("MissionFailObjects", canvas);
		mission.missionCompleteObjects = Make("MissionCompleteObjects", canvas);
		mission.revivingObjects = Make("RevivingObjects", canvas);
		mission.radar = Make("Radar", canvas);
		healthBar = Add<Image>("HealthBar", mission.gamePlayObjects.transform);
		mission.playerHealthForeGround = healthBar.gameObject;
		healthText = Add<Text>("HealthText", mission.gamePlayObjects.transform);
		mission.healthPercentageTextView = healthText;

		player = Add<FPSPlayer>("Player");
		player.tag = "Player";
		player.gameObject.AddComponent<InputControl>();
		player.gameObject.AddComponent<Collider>();
		mission.fps_player = player.gameObject;

		soldier = Add<Enemy>("Soldier");
		soldier.transform.position = new Vector3(0f, 0f, 10f);
		soldier.gameObject.AddComponent<Animator>();
		soldier.gameObject.AddComponent<Collider>();
		soldier.m_AnimationPlayer = soldier.gameObject.AddComponent<SoldierAnimation>();
		soldier.managerScript = mission;
		soldier.lookTarget = player.transform;
		soldier.actionCamTarget = soldier.transform;
		Transform gun = Make("SoldierGun", soldier.transform).transform;
		var soldierFire = Add<MuzzleFlashControl>("Muzzle", gun);
		soldierFire.m_animationComponent = soldier.m_AnimationPlayer;
		soldierFire.muzzleFlashPrefab = muzzleFlash;
		soldierFire.m_MissionManagerScript = mission;
		soldierFire.m_AI_Script = soldier;
		soldier.m_WeaponDrop = Add<WeaponDrop>("DropPoint", gun);
		soldier.m_WeaponDrop.M4Rifle = Make("M4Rifle", prefabs);

		villain = Add<VillainAI>("Hacker", null, false);
		villain.transform.position = new Vector3(32f, 0f, 20f);
		villain.managerScript = mission;
		villain.gameObject.AddComponent<AudioSource>();
		villain.bloodPlane = Make("BloodPlane", villain.transform, false);
		villain.myHealthBarImage = Add<Image>("VillainHealthBar", villain.transform);
		villain.m_AnimationPlayer = Add<HackerAnimation>("HackerModel", villain.transform);
		villain.m_AnimationPlayer.gameObject.AddComponent<Animator>();
		var villainFire = Add<MuzzleFlashControl_Viillain1>("Muzzle", villain.m_AnimationPlayer.transform);
		villainFire.m_animationComponent = villain.m_AnimationPlayer;
		villainFire.muzzleFlashPrefab = muzzleFlash;
		villainFire.m_MissionManagerScript = mission;
		villain.mGunScript = Add<VillainGun>("HackerGun", villain.transform);
		villain.mGunScript.gunPrefab = Make("HackerGunPickUp", prefabs);
		mission.villain = villain.gameObject;

		GameObject ads = Make("AdvertisementManager");
		Engine.SetField(ads.AddComponent<AdvertisementManager>(), "usePrimesSelector", false);
		Add<AdNetworkStandIn>("AdNetwork");
		var store = Add<IAPManager>("IAPManager");
		store.catalog.Add(new IAPManager.IAP { sku = "PackHealth", localizedPriceString = "$0.99", amount = 1 });
	}
}

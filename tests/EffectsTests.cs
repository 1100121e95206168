/*
 * Sets up weapon, HUD and effect components by hand in an empty scene, advances the engine a frame
 * or a stretch of seconds, then checks positions, flags, colours, log text and which objects still
 * exist. Destroyed objects compare false, which is how the assertions check that something was
 * removed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : GameTest
{
	[Theory]
	[InlineData(5, "M4", 6)]
	[InlineData(6, "M4", 1)]
	[InlineData(0, "Sniper", 1)]
	[InlineData(9, "Sniper", 1)]
	public void OwnedWeaponsAndTheFirstWeaponComeFromThePrefs(int current, string owned, int expected)
	{
		// Prefs are written before the components exist so that the first frame reads them. The
		// cases expect a saved index of 5 to become 6, while 6, 0 and 9 all end on weapon 1.
		PlayerPrefs.SetInt(owned, 1);
		PlayerPrefs.SetInt("CURRENT_WEAPON", current);
		var weapons = Scenes.Add<PlayerWeapons>("Weapons");
		var usage = weapons.gameObject.AddComponent<WeaponUsageControl>();
		usage.weaponsSelectorScript = weapons;
		usage.allWeapons = new WeaponBehavior[6];
		for (int i = 0; i < 6; i++) usage.allWeapons[i] = Scenes.Add<WeaponBehavior>("Weapon" + i, weapons.transform);
		Engine.Frame();
		Assert.Equal(expected, weapons.currentWeapon);
		Assert.Equal(owned == "M4", usage.allWeapons[4].haveWeapon);
		Assert.Equal(owned == "Sniper", usage.allWeapons[5].haveWeapon);
	}

	[Fact]
	public void WeaponButtonsFollowTheWeaponAndThePickUpHand()
	{
		var weapons = Scenes.Add<PlayerWeapons>("Weapons");
		weapons.firstWeapon = 2;
		var image = Scenes.Add<Image>("WeaponButton");
		var images = image.gameObject.AddComponent<WeaponImageManager>();
		images.weaponsScript = weapons;
		// firstWeapon is 2, so once the run settles the button should show the third sprite.
		images.weaponsImage = new[] { new Sprite(), new Sprite(), new Sprite() };
		var upgrade = Scenes.Add<WeaponUpgradeCheck>("Upgrade");
		upgrade.weaponUpgradeObjects = Scenes.Make("UpgradeOffer", null, false);
		GameObject button = Scenes.Make("UseWeaponButton");
		var hand = Scenes.Add<GUITexture>("Crosshair");
		hand.texture = new Texture { name = "PickUpHand" };
		hand.gameObject.AddComponent<WeaponPickUpButtonController>();
		// 0.6 s is enough for the sprite, the upgrade offer and the use button to settle while the
		// hand texture is named PickUpHand.
		Engine.Run(0.6f);
		Assert.Same(images.weaponsImage[2], image.sprite);
		Assert.True(upgrade.weaponUpgradeObjects.activeSelf);
		Assert.True(button.activeSelf);

		hand.texture = new Texture { name = "Crosshair" };
		Engine.Frame();
		Assert.False(button.activeSelf);
		Object.Destroy(button);
		Engine.Frame();
		// A second button with the same name must also stay hidden, so the controller is expected
		// to keep working after its first button is destroyed.
		GameObject newButton = Scenes.Make("UseWeaponButton");
		Engine.Frame();
		Engine.Frame();
		Assert.False(newButton.activeSelf);
	}

	[Fact]
	public void FlashesFadeAndShortLivedObjectsGo()
	{
		var flash = Scenes.Add<MeshRenderer>("Flash");
		// Alpha starts at 1. After 0.5 s it should be near 0.5, about one unit per second, and it
		// should reach 0 by 1.1 s.
		flash.material.SetColor("_TintColor", new Color(1f, 1f, 1f, 1f));
		flash.gameObject.AddComponent<MuzzleFlash>();
		flash.gameObject.AddComponent<TimedDestroy>().destroyTime = 1.2f;
		var renderer = Scenes.Add<Renderer>("Crate");
		var crate = renderer.gameObject.AddComponent<RandomMaterial>();
		crate.allMaterials = new[] { new Material("Wood"), new Material("Metal") };
		Transform player = Scenes.Make("Player").transform;
		player.position = new Vector3(1f, 2f, 3f);
		var deathCamera = Scenes.Add<PlayerDeathCamera>("DeathCamera", player);
		// Player y 2 plus local y 1 gives world y 3, which must be kept when the camera is
		// unparented.
		deathCamera.transform.localPosition = new Vector3(0f, 1f, 0f);

		Engine.Run(0.5f);
		Assert.InRange(flash.material.GetColor("_TintColor").a, 0.48f, 0.52f);
		Assert.Equal(new[] { crate.allMaterials[1] }, renderer.materials);
		Assert.Null(deathCamera.transform.parent);
		Assert.Equal(3f, deathCamera.transform.position.y, 3);

		Engine.Run(0.6f);
		Assert.Equal(0f, flash.material.GetColor("_TintColor").a);
		Assert.True(flash);
		// TimedDestroy is 1.2 s, so the flash still exists at 1.1 s and is gone at 1.3 s.
		Engine.Run(0.2f);
		Assert.False(flash);
	}

	[Fact]
	public void SparksFlyAtTheTargetAndProjectilesGoOnContactOrAfterTheirTime()
	{
		Scenes.Make("Target").tag = "MissionManager";
		Scenes.Make("SparkTarget").transform.position = new Vector3(0f, 0f, 100f);
		GameObject trail = Scenes.Make("Trail", Scenes.Make("Prefabs", null, false).transform);
		trail.AddComponent<SparkForce>();
		Scenes.Add<SparkGenerator>("Gun").bulletTrailPrefab = trail;

		GameObject[] bullets = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			bullets[i] = Scenes.Make("Bullet" + i);
			bullets[i].transform.position = new Vector3(10f * i, 0f, 0f);
			bullets[i].AddComponent<Rigidbody>();
			bullets[i].AddComponent<Collider>().isTrigger = true;
			// Bullet 1 starts at x 10, level with the player collider at z 1.5, so it should hit
			// and be removed. Bullet 0 at x 0 misses and only times out.
			bullets[i].AddComponent<RigidBodyForce>();
		}
		Collider player = Scenes.Add<Collider>("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(10f, 0f, 1.5f);

		Engine.Run(0.06f);
		GameObject spark = GameObject.Find("Trail(Clone)");
		Assert.Null(spark.transform.parent);
		// After 0.06 s the trail clone is expected to be out of its inactive Prefabs holder and at
		// z 10.
		Assert.Equal(10f, spark.transform.position.z, 3);

		Engine.Run(0.6f);
		Assert.Contains("Steel Reduce Health", log);
		Assert.False(bullets[1]);
		Engine.Run(0.74f);
		// At 1.4 s in total the missed bullet is near z 2.8 and still alive. By 1.6 s it is gone.
		Assert.Equal(2.8f, bullets[0].transform.position.z, 1);
		Engine.Run(0.2f);
		Assert.False(bullets[0]);
	}

	[Fact]
	public void TheFaderSpeedsUpItsOwnAnimationAfterItsDelay()
	{
		var fader = Scenes.Add<UI_Fader>("Fader");
		fader.m_animator = fader.gameObject.AddComponent<Animator>();
		fader.m_animator.enabled = false;
		fader.m_animator.playingState = "FadeOutAnimation";
		fader.fade = UI_Fader.fadeType.Out;
		// With a 1 s delay the animator stays disabled at 0.9 s. By 1.1 s it is enabled at speed
		// 3, because its state is FadeOutAnimation.
		fader.fadeDelay = 1f;
		Engine.Run(0.9f);
		Assert.False(fader.m_animator.enabled);
		Assert.Equal(1f, fader.m_animator.speed);
		Engine.Run(0.2f);
		Assert.True(fader.m_animator.enabled);
		Assert.Equal(3f, fader.m_animator.speed);

		fader.m_animator.speed = 1f;
		// In any other state, here Idle, the speed set back to 1 is left alone.
		fader.m_animator.playingState = "Idle";
		Engine.Frame();
		Assert.Equal(1f, fader.m_animator.speed);
	}

	[Fact]
	public void TheRoundTimerCountsDownAndEndsTheGame()
	{
		var round = Scenes.Add<Gamplay>("Round");
		round.timetxt = Scenes.Add<Text>("Time");
		Engine.Run(1f);
		Assert.Equal(59f, round.time, 2);
		Assert.Equal(round.time.ToString(), round.timetxt.text);
		// One second in, the time reads 59. The game-over pref is still 0 at 58.9, 59.1 and 62.4 s
		// in total, and it only turns 1 by 62.6 s.
		Engine.Run(57.9f);
		Assert.Equal(0, PlayerPrefs.GetInt("isGameOver"));
		Engine.Run(0.2f);
		Assert.Equal(0, PlayerPrefs.GetInt("isGameOver"));
		Engine.Run(3.3f);
		Assert.Equal(0, PlayerPrefs.GetInt("isGameOver"));
		Engine.Run(0.2f);
		Assert.Equal(1, PlayerPrefs.GetInt("isGameOver"));
	}
}

/*
 * Loads the Mission scene through StartMission and drives MissionManager through its entry,
 * playing, paused, reviving, failed and completed states, with soldiers, villains and triggers
 * around it. Most tests wait one frame, then call disableEntrySceneObjects to start play, because
 * several behaviours act only while the state is Playing. Health, screens, cameras, prefs and log
 * lines are checked after set runs of simulated time.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using State = MissionManager.MissionState;

public class MissionTests : GameTest
{
	[Fact]
	public void EntrySceneGivesWayToPlayingAndLoadSceneLeaves()
	{
		// Until disableEntrySceneObjects is called, the entry camera stays on and the canvas and
		// player stay off.
		MissionManager mission = StartMission();
		Engine.Run(1f);
		Assert.True(mission.entryCamera.activeSelf);
		Assert.False(mission.mainCanvas.activeSelf);
		Assert.False(Scenes.player.gameObject.activeSelf);

		mission.disableEntrySceneObjects();
		Assert.Equal(State.Playing, mission.CurrentMissionState);
		Assert.False(mission.entryCamera.activeSelf);
		Assert.True(mission.gamePlayObjects.activeSelf && mission.radar.activeSelf && mission.mainCanvas.activeSelf);
		Assert.True(Scenes.player.gameObject.activeSelf);

		Engine.RegisterScene("Menu", () => Scenes.Make("Menu"));
		// Menu is registered first so that loadScene has something to load. The switch shows after
		// the next frame.
		mission.loadScene("Menu");
		Engine.Frame();
		Assert.Equal("Menu", Engine.sceneName);
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Fact]
	public void EscapeAndButtonsPauseAndResumeWithAnInterstitial()
	{
		MissionManager mission = StartMission();
		Engine.Frame();
		mission.disableEntrySceneObjects();
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(0.2f);
		Assert.Equal(State.Paused, mission.CurrentMissionState);
		Assert.True(mission.pauseObjects.activeSelf);
		Assert.False(mission.gamePlayObjects.activeSelf);
		// The pause is in place within 0.2 s, but the interstitial is only logged by 0.3 s.
		Assert.DoesNotContain("Interstitial from provider", log);
		Engine.Run(0.1f);
		Assert.Contains("DORDEREL: Interstitial from provider 0", log);

		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		// Resuming with Escape takes two frames before the state reads Playing again.
		Engine.Frame();
		Assert.Equal(State.Playing, mission.CurrentMissionState);
		Assert.True(mission.gamePlayObjects.activeSelf);

		(Behaviour heli, Behaviour walk) = Mission1(mission);
		mission.onPause();
		Assert.Equal(State.Paused, mission.CurrentMissionState);
		Assert.False(heli.enabled || walk.enabled);
		mission.onResume();
		Assert.Equal(State.Playing, mission.CurrentMissionState);
		Assert.True(heli.enabled && walk.enabled);
	}

	/// <summary>
	/// Marks the mission as mission 1 and wires a helicopter follower and the player's InputControl
	/// into the pause helper, so tests can watch both be disabled and re-enabled.
	/// </summary>
	static (Behaviour, Behaviour) Mission1(MissionManager mission)
	{
		mission.isMission1 = true;
		Mission1HoMovePause hoMove = mission.hoMoveControllerScript = Scenes.Add<Mission1HoMovePause>("HoMove");
		hoMove.heliMoveScript = Scenes.Add<SmoothFollowCS>("Helicopter");
		hoMove.playerMoveScript = Scenes.player.GetComponent<InputControl>();
		return (hoMove.heliMoveScript, hoMove.playerMoveScript);
	}

	[Fact]
	public void OneEnemyHitInTenLowersTheHealthShown()
	{
		MissionManager mission = StartMission();
		Engine.Frame();
		// Ten calls cost 100 of the 1000 points and an eleventh costs another 100. The text and
		// the bar both follow the points, for example 900 of 1000 gives 90 % and 0.9.
		for (int hit = 0; hit < 10; hit++) mission.reducePlayerHealth();
		Engine.Frame();
		Assert.Equal(900f, Scenes.player.hitPoints);
		Assert.Equal("90 %", Scenes.healthText.text);
		Assert.Equal(0.9f, Scenes.healthBar.fillAmount, 3);

		mission.reducePlayerHealth();
		Engine.Frame();
		Assert.Equal("80 %", Scenes.healthText.text);
	}

	/// <summary>
	/// Builds a playing mission with the soldier off and 100 points left, then makes one enemy
	/// call, which callers expect to switch to Reviving while the points stay at 100.
	/// </summary>
	static MissionManager NearDeath()
	{
		MissionManager mission = StartMission();
		Scenes.soldier.gameObject.SetActive(false);
		Engine.Frame();
		mission.disableEntrySceneObjects();
		Scenes.player.hitPoints = 100f;
		mission.reducePlayerHealth();
		Engine.Frame();
		return mission;
	}

	[Fact]
	public void AWatchedRewardedVideoRevivesAtFullHealth()
	{
		MissionManager mission = NearDeath();
		Assert.Equal(State.Reviving, mission.CurrentMissionState);
		Assert.True(mission.revivingObjects.activeSelf);
		Assert.Equal(100f, Scenes.player.hitPoints);

		mission.showRewardedVideoForHealth();
		// Within 1.5 s the video callback revives the player at 1000 points, returns to Playing
		// and resets RewardedVideoStatus to 0.
		Engine.Run(1.5f);
		Assert.Contains("Player Revived!", log);
		Assert.Equal(1000f, Scenes.player.hitPoints);
		Assert.Equal(State.Playing, mission.CurrentMissionState);
		Assert.Equal(0, PlayerPrefs.GetInt("RewardedVideoStatus"));
	}

	[Fact]
	public void AFailedVideoOrADeclinedPurchaseLeavesThePlayerReviving()
	{
		MissionManager mission = NearDeath();
		// Clearing the ad object's isReady field makes the video fail. Payments are still refused,
		// as set in the GameTest constructor, so both revive paths fail and the state stays
		// Reviving.
		Engine.SetField(Object.FindObjectsOfType(typeof(AdNetworkStandIn))[0], "isReady", false);
		mission.showRewardedVideoForHealth();
		mission.buyHealth();
		Engine.Run(1.5f);
		Assert.Contains("Video failed to show.", log);
		Assert.Contains("Purchase failed PaymentDeclined", log);
		Assert.Equal(State.Reviving, mission.CurrentMissionState);
		Assert.Equal(100f, Scenes.player.hitPoints);

		// Once payments are accepted, a second purchase revives the player within 1 s.
		AppStore.AcceptPaymentsForTest(true);
		mission.buyHealth();
		Engine.Run(1f);
		Assert.Equal(1000f, Scenes.player.hitPoints);
		Assert.Equal(State.Playing, mission.CurrentMissionState);
	}

	[Fact]
	public void WithoutRevivalDeathFailsTheMissionAfterFourSeconds()
	{
		MissionManager mission = StartMission();
		mission.PlayerRevival = MissionManager.CanRevive.Disabled;
		Scenes.soldier.gameObject.SetActive(false);
		Engine.Frame();
		mission.disableEntrySceneObjects();
		Engine.Frame();
		// With revival disabled, one call from 101 points drops straight to 0, logs the failure
		// and turns the death camera on at once. The fail screen follows between 3.9 and 4.1 s.
		Scenes.player.hitPoints = 101f;
		mission.reducePlayerHealth();
		Assert.Equal(0f, Scenes.player.hitPoints);
		Assert.Contains("Mission Failed", log);
		Assert.True(mission.deathCamera.activeSelf);
		Engine.Run(3.9f);
		Assert.False(mission.missionFailObjects.activeSelf);
		Engine.Run(0.2f);
		Assert.True(mission.missionFailObjects.activeSelf && mission.mainCanvas.activeSelf);
	}

	[Fact]
	public void TheSoldierFiresOnlyWhileItSeesThePlayer()
	{
		MissionManager mission = StartMission();
		Engine.Run(3f);
		Assert.Equal(SoldierAnimation.soldierAnimation.Aim, Scenes.soldier.m_AnimationPlayer.soldierCurrentAnimationState);

		mission.disableEntrySceneObjects();
		Collider wall = Scenes.Add<Collider>("Wall");
		// A wall at z 5 blocks the soldier's view, so 3 s of play do no damage. With the wall off,
		// within 1.1 s the soldier shoots, sets animator state 5, spawns a muzzle flash and costs
		// the player 100 points.
		wall.transform.position = new Vector3(0f, 0f, 5f);
		Engine.Run(3f);
		Assert.False(Scenes.soldier.isPlayerCompleteVisible);
		Assert.Equal(1000f, Scenes.player.hitPoints);

		wall.gameObject.SetActive(false);
		Engine.Run(1.1f);
		Assert.Equal(SoldierAnimation.soldierAnimation.Shoot, Scenes.soldier.m_AnimationPlayer.soldierCurrentAnimationState);
		Assert.Equal(5, Scenes.soldier.GetComponent<Animator>().GetInteger("currentState"));
		Assert.NotNull(GameObject.Find("MuzzleFlash(Clone)"));
		Assert.Equal(900f, Scenes.player.hitPoints);
	}

	[Fact]
	public void TheLastSoldierKilledCompletesAMissionWithoutVillain()
	{
		MissionManager mission = StartMission();
		mission.hasVillain = MissionManager.Villain.No;
		mission.nextMissionToUnlockPref = "Is_Level2_Locked";
		Engine.Frame();
		mission.disableEntrySceneObjects();
		// The soldier survives three hits and dies on the fourth.
		for (int hit = 0; hit < 3; hit++) Scenes.soldier.onHit();
		Assert.True(Scenes.soldier.isAlive);
		Scenes.soldier.onHit();
		Assert.Contains("Enemy Death!", log);
		Assert.Equal(0, mission.totalEnemies);
		Assert.False(GameObject.Find("SoldierGun"));
		// With no villain, the last kill drops an M4 pick-up, completes the mission and writes 1
		// to the next mission's pref.
		Assert.NotNull(GameObject.Find("M4Rifle(Clone)"));
		Assert.Equal(State.MissionCompleted, mission.CurrentMissionState);
		Assert.Equal(1, PlayerPrefs.GetInt("Is_Level2_Locked"));

		Engine.Run(0.2f);
		Assert.True(mission.actionCamera.activeSelf);
		// The action camera follows the dead soldier from 0.2 s on. The complete screen shows by
		// 2.2 s, and the camera is off by 3.2 s.
		Assert.Equal(Scenes.soldier.transform, mission.actionCamera.GetComponent<SmoothFollowCS>().target);
		Engine.Run(2f);
		Assert.True(mission.missionCompleteObjects.activeSelf);
		Engine.Run(1f);
		Assert.False(mission.actionCamera.activeSelf);
	}

	[Fact]
	public void EachKillCountsDownAndTheLastOpensTheDestinationPoint()
	{
		MissionManager mission = StartMission();
		mission.totalEnemies = 2;
		Engine.Frame();
		mission.disableEntrySceneObjects();
		// With two enemies counted, the soldier's death leaves 1 and keeps the destination closed.
		// The next death opens it and leaves the mission Playing rather than completing it.
		for (int hit = 0; hit < 4; hit++) Scenes.soldier.onHit();
		Assert.Equal(1, mission.totalEnemies);
		Assert.False(mission.destinationPoint.activeSelf);
		mission.onEnemyDeath();
		Assert.True(mission.destinationPoint.activeSelf);
		Assert.Equal(State.Playing, mission.CurrentMissionState);
	}

	[Fact]
	public void TheHackerFiresOnlyWhilePlayingAndFallsToHisHits()
	{
		MissionManager mission = StartMission();
		Scenes.soldier.gameObject.SetActive(false);
		Engine.Frame();
		mission.disableEntrySceneObjects();
		(Behaviour heli, Behaviour walk) = Mission1(mission);
		// The villain fight runs an entry camera for about 4 s with the helicopter and walking
		// paused. It then moves the player to playerFightPosition and restores both.
		mission.enableVillainFightObjects();
		Engine.Run(3.9f);
		Assert.True(mission.villainEntryCamera.activeSelf);
		Assert.False(heli.enabled || walk.enabled);
		Engine.Run(0.2f);
		Assert.False(mission.villainEntryCamera.activeSelf);
		Assert.Equal(mission.playerFightPosition.x, Scenes.player.transform.position.x);
		Assert.True(heli.enabled && walk.enabled);

		mission.onPause();
		// Ten paused seconds cost nothing, while ten playing seconds cost 100 points.
		Engine.Run(10f);
		Assert.Equal(1000f, Scenes.player.hitPoints);
		mission.onResume();
		Engine.Run(10f);
		Assert.Equal(900f, Scenes.player.hitPoints);

		// The hacker takes 34 hits. The last one logs his death, stops his animator, drops his gun
		// pick-up and completes the mission.
		for (int hit = 0; hit < 33; hit++) Scenes.villain.onHit();
		Assert.Equal(State.Playing, mission.CurrentMissionState);
		Scenes.villain.onHit();
		Assert.Contains("Villain Death!", log);
		Assert.False(Scenes.villain.m_AnimationPlayer.myAnimator.enabled);
		Assert.NotNull(GameObject.Find("HackerGunPickUp(Clone)"));
		Assert.Equal(State.MissionCompleted, mission.CurrentMissionState);
	}

	[Theory]
	[InlineData("warrior", 100)]
	[InlineData("steel", 150)]
	public void TheOtherVillainsFireOnlyWhilePlayingAndFall(string kind, int hits)
	{
		MissionManager mission = StartMission();
		Scenes.soldier.gameObject.SetActive(false);
		Transform villain = Scenes.Make(kind).transform;
		GameObject model = Scenes.Make("Model", villain);
		model.AddComponent<Animator>();
		Transform muzzle = Scenes.Make("Muzzle", model.transform).transform;
		bool warrior = kind == "warrior";
		// dynamic lets one body set the same member names on whichever villain and muzzle types
		// were added.
		dynamic ai = warrior ? (dynamic)villain.gameObject.AddComponent<Villain2_AI>() : villain.gameObject.AddComponent<Villain3_AI>();
		dynamic fire = warrior ? (dynamic)muzzle.gameObject.AddComponent<MuzzleFlashControl_Viillain2>() : muzzle.gameObject.AddComponent<MuzzleFlashControl_Viillain3>();
		ai.m_AnimationPlayer = fire.m_animationComponent = warrior ? (dynamic)model.AddComponent<WarriorAnimation>() : model.AddComponent<SteelAnimation>();
		ai.managerScript = fire.m_MissionManagerScript = mission;
		ai.lookTarget = Scenes.player.transform;
		ai.myHealthBarImage = Scenes.healthBar;
		ai.bloodPlane = Scenes.Make("Blood", villain, false);
		fire.muzzleFlashPrefab = Scenes.Make("Flash", null, false);
		// Only the steel villain gets a VillainGun with a pick-up prefab.
		if (!warrior)
		{
			ai.mGunScript = Scenes.Add<VillainGun>("Gun", villain);
			ai.mGunScript.gunPrefab = Scenes.Make("GunPickUp", null, false);
		}
		Engine.Run(9f);
		// After 9 s of the entry scene the animator reads state 3 and no damage is done. Within 1
		// s of play, 100 points are lost.
		Assert.Equal(3, model.GetComponent<Animator>().GetInteger("CurrentState"));
		Assert.Equal(1000f, Scenes.player.hitPoints);
		mission.disableEntrySceneObjects();
		Engine.Run(1f);
		Assert.Equal(900f, Scenes.player.hitPoints);

		// The villain survives hits minus one calls, 99 or 149, and the last call completes the
		// mission. A frame later the muzzle is off.
		for (int i = 1; i < hits; i++) ai.onHit();
		Assert.Equal(State.Playing, mission.CurrentMissionState);
		ai.onHit();
		Assert.Equal(State.MissionCompleted, mission.CurrentMissionState);
		Assert.False(model.GetComponent<Animator>().enabled);
		Engine.Frame();
		Assert.False(muzzle.gameObject.activeSelf);
	}

	[Fact]
	public void ThePlayerTouchingTheTriggerWakesItsEnemies()
	{
		var enabler = Scenes.Add<MultiEnemyEnabler>("Trigger");
		enabler.gameObject.AddComponent<Collider>().isTrigger = true;
		enabler.enemies = new[] { Scenes.Make("Enemy1", null, false), Scenes.Make("Enemy2", null, false) };
		Collider walker = Scenes.Add<Collider>("Walker");
		walker.transform.position = new Vector3(0f, 0f, 5f);
		// An untagged collider moving onto the trigger wakes nothing. Only a collider tagged
		// Player enables both listed enemies, and the trigger then turns itself off.
		Engine.Frame();
		walker.transform.position = Vector3.zero;
		Engine.Frame();
		Assert.False(enabler.enemies[0].activeSelf);

		walker.gameObject.SetActive(false);
		Collider player = Scenes.Add<Collider>("Player");
		player.tag = "Player";
		Engine.Frame();
		Assert.True(enabler.enemies[0].activeSelf && enabler.enemies[1].activeSelf);
		Assert.False(enabler.gameObject.activeSelf);
	}
}

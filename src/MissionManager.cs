/*
 * Runs one mission scene as a state machine over MissionState: each transition sets
 * CurrentMissionState and then calls enableCurrentStateObjects, usually through Invoke, to show
 * the matching UI group. Enemy scripts report hits through reducePlayerHealth and kills through
 * onEnemyDeath, and the kill count decides between finishing the mission and opening the villain
 * phase. Revival depends on the PlayerPrefs key "RewardedVideoStatus": two polling coroutines set
 * it from ad results and purchase messages, and Update reads it while Reviving. The camera
 * sequences (entry, villain entry and action camera) hide the player and canvas and restore them
 * through timed Invoke calls.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using Dorderel;

public class MissionManager : MonoBehaviour 
{
	/// <summary>
	/// Each value has its own UI set in enableCurrentStateObjects, and Reviving is the only state
	/// in which Update checks the reward status.
	/// </summary>
	public enum MissionState {EntryScene, Playing, Paused, MissionFailed, MissionCompleted, Reviving};
	public enum CanRevive {Enabled, Disabled};
	public enum Villain {No, Yes};
	
	/// <summary>
	/// PlayerPrefs key that onMissionComplete sets to 1.
	/// </summary>
	public string nextMissionToUnlockPref="Is_Level1_Locked";

	[Space(10)]
	[Header("General Options")]
	[Space(5)]
	public GameObject entryCamera;
	/// <summary>
	/// Seconds from onMissionComplete to the completion UI; the interstitial follows 0.25 s later.
	/// </summary>
	public float completionDelay = 2f;
	/// <summary>
	/// Counted down by onEnemyDeath. Reaching 0 ends the enemy phase, and onSuccessfulRevive uses 0
	/// to pick playerFightPosition over playerRespawnPosition.
	/// </summary>
	public int totalEnemies=5;
	/// <summary>
	/// Replaced in Awake and onEnemyDeath by a scene-wide search, so values set in the Inspector
	/// are not kept.
	/// </summary>
	public Enemy[] enemies;
	
	[Space(10)]
	public Villain                  hasVillain;
	public GameObject 				villain;
	public GameObject               villainEntryCamera;
	/// <summary>
	/// Activated instead of completing the mission when hasVillain is Yes and all enemies are dead.
	/// </summary>
	public GameObject               destinationPoint;
	public float                    entryCameraLifeTime=4.0f;
	/// <summary>
	/// Local position the player is moved to after the villain entry camera, and on revival once
	/// totalEnemies is 0.
	/// </summary>
	public Vector3                  playerFightPosition;



	
	[Space(10)]
	[Header("UI Objects")]
	[Space(5)]
	public MissionState CurrentMissionState;
	
	[Space(10)]
	public GameObject gamePlayObjects;
	public GameObject pauseObjects;
	public GameObject missionFailObjects;
	public GameObject missionCompleteObjects;
	public GameObject revivingObjects;
	public GameObject radar;
	
	[Space(10)]
	public GameObject mainCanvas;
	public GameObject playerHealthForeGround;
	public Text healthPercentageTextView;
	
	/// <summary>
	/// Damage per applied hit. A player at or below this plus 1 hit points gets revival or death
	/// instead of this damage.
	/// </summary>
	public float playerDamageAmount=100.0f;
	[Space(10)]
	[Header("Player Related")]
	[Space(5)]
	public CanRevive PlayerRevival;

	public GameObject fps_player;
	public Vector3 playerRespawnPosition;

	public GameObject deathCamera;
	public GameObject actionCamera;
	/// <summary>
	/// When false, killing the last enemy does not start the action camera sequence.
	/// </summary>
	public bool isActionCam = true;

	/// <summary>
	/// Cleared only by onDeath; after that, reducePlayerHealth ignores every call.
	/// </summary>
	private bool isPlayerAlive=true;

	[Space(10)]
	[Header("For Mission1 Only")]
	[Space(5)]
	public Mission1HoMovePause hoMoveControllerScript;
	public bool isMission1;

	private FPSPlayer playerHealthScript;
	/// <summary>
	/// Counts reducePlayerHealth calls so that damage applies once per ten calls.
	/// </summary>
	private int healthDecrementCounter;
	
	void Awake() 
	{
		// Sets the action camera target for each alive enemy in turn, so the last alive enemy in
		// the array ends up as the target.
		enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i].isAlive)
			{
				actionCamera.GetComponent<SmoothFollowCS>().target = enemies[i].actionCamTarget;
			}
		}

		playerHealthScript = fps_player.GetComponent<FPSPlayer>();
		// Reset the short-lived (for one session) preference value.
		PlayerPrefs.SetInt("RewardedVideoStatus", 0);

		if (PlayerPrefs.GetInt("Can_Show_Ads", 0) == 0)
		{
		}
	}


	// Use this for initialization
	void Start () 
	{
		if (Debug.isDebugBuild)
			Cursor.lockState = CursorLockMode.Confined;

		// The initial UI is applied through Invoke rather than a direct call. In EntryScene the
		// canvas is also hidden and the entry camera shown.
		Invoke("enableCurrentStateObjects",0.0f);
		
		if(CurrentMissionState == MissionState.EntryScene)
			showEntrySceneObjects();

		// Both coroutines loop for the life of this object, polling every 0.5 s for values written
		// by the ad and purchase callbacks.
		StartCoroutine(HandleRewardAsync());
		MessageManager.main.AddObserver(IAPManager.PurchaseSuccessMessageID, HandleMessageObserver);
		MessageManager.main.AddObserver(IAPManager.PurchaseFailMessageID, HandleMessageObserver);
		
		StartCoroutine(HandleMessage());
	}
	
	private Message messageReceived;

	/// <summary>
	/// Handles the message stored by HandleMessageObserver. A purchase success with a known SKU
	/// sets RewardedVideoStatus to 5, which Update treats as a revive; unknown SKUs and failures
	/// are only logged. Only the latest message between two polls is handled, because the observer
	/// overwrites the field.
	/// </summary>
	System.Collections.IEnumerator HandleMessage()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if (messageReceived != null)
			{
				if (string.Equals(messageReceived.ID, IAPManager.PurchaseSuccessMessageID))
				{
					string sku = messageReceived.data["sku"] as string;
					IAPManager.IAP iap = IAPManager.Instance.GetIAP(sku);
					if (iap == null)
					{
						Debug.LogWarning("SKU not found = " + sku);
					}
					else
					{
						PlayerPrefs.SetInt("RewardedVideoStatus", 5);
					}
				}
				else if (string.Equals(messageReceived.ID, IAPManager.PurchaseFailMessageID))
				{
					Debug.LogWarning("Purchase failed " + messageReceived.data["failure_reason"]);
				}
				
				// Clearing the field stops the same message from being handled again on the next
				// poll.
				messageReceived = null;
			}
		}
	}
	
	void HandleMessageObserver(Message message)
	{
		messageReceived = message;
	}

	/// <summary>
	/// Removes the observers added in Start so the message manager stops calling into this
	/// destroyed object.
	/// </summary>
	void OnDestroy()
	{
		MessageManager.main.RemoveObserver(IAPManager.PurchaseSuccessMessageID, HandleMessageObserver);
		MessageManager.main.RemoveObserver(IAPManager.PurchaseFailMessageID, HandleMessageObserver);
	}

	// Update is called once per frame
	void Update () 
	{
		// The bar is full and the text reads 100 % at 1000 hit points; for example, 650 gives a
		// fill of 0.65 and the text "65 %".
		playerHealthForeGround.GetComponent<Image>().fillAmount = playerHealthScript.hitPoints / 1000.0f;
		healthPercentageTextView.text = "" + (int)(playerHealthScript.hitPoints / 10.0f) + " %";
		// A watched rewarded video (1) or a health purchase (5) revives the player at full health.
		if(CurrentMissionState == MissionState.Reviving && (PlayerPrefs.GetInt("RewardedVideoStatus", 0) == 1 || PlayerPrefs.GetInt("RewardedVideoStatus", 0) == 5))
			onSuccessfulRevive(1000.0f);
		// Escape only toggles between Playing and Paused; every other state ignores it.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(CurrentMissionState == MissionState.Playing)
			{
				onPause();
			}
			else if(CurrentMissionState == MissionState.Paused)
			{
				onResume();
			}
		}
	}
	
	/// <summary>
	/// Every state except EntryScene shows exactly one of the five UI groups, and EntryScene hides
	/// all of them. The radar shows only while Playing.
	/// </summary>
	void enableCurrentStateObjects()
	{
		switch(CurrentMissionState)
		{
		case MissionState.EntryScene:
			gamePlayObjects.SetActive (false);
			pauseObjects.SetActive (false);
			missionFailObjects.SetActive (false);
			missionCompleteObjects.SetActive (false);
			revivingObjects.SetActive (false);
			radar.SetActive (false);
			break;
		case MissionState.Playing:
			gamePlayObjects.SetActive (true);
			pauseObjects.SetActive (false);
			missionFailObjects.SetActive (false);
			missionCompleteObjects.SetActive (false);
			revivingObjects.SetActive (false);
			radar.SetActive (true);
			break;
		case MissionState.Paused:
			gamePlayObjects.SetActive (false);
			pauseObjects.SetActive (true);
			missionFailObjects.SetActive (false);
			missionCompleteObjects.SetActive (false);
			revivingObjects.SetActive (false);
			radar.SetActive (false);
			break;
		case MissionState.MissionFailed:
			gamePlayObjects.SetActive (false);
			pauseObjects.SetActive (false);
			missionFailObjects.SetActive (true);
			missionCompleteObjects.SetActive (false);
			revivingObjects.SetActive (false);
			radar.SetActive (false);
			break;
		case MissionState.MissionCompleted:
			gamePlayObjects.SetActive (false);
			pauseObjects.SetActive (false);
			missionFailObjects.SetActive (false);
			missionCompleteObjects.SetActive (true);
			revivingObjects.SetActive (false);
			radar.SetActive (false);
			break;
		case MissionState.Reviving:
			gamePlayObjects.SetActive (false);
			pauseObjects.SetActive (false);
			missionFailObjects.SetActive (false);
			missionCompleteObjects.SetActive (false);
			revivingObjects.SetActive (true);
			radar.SetActive (false);
			break;
		}
	}
	
	
	/// <summary>
	/// If the action camera or the villain entry camera is running, its end step runs now and its
	/// pending Invoke calls are cancelled, so they cannot restore the player or canvas later during
	/// the pause. An interstitial is requested 0.25 s after pausing.
	/// </summary>
	public void onPause()
	{
		print ("Game Paused");
		if(actionCamera.activeInHierarchy)
		{
			disableActionCamera();
			activateMainFPS();
			CancelInvoke("activateMainFPS");
			CancelInvoke("disableActionCamera");
		}
		if(hasVillain == Villain.Yes)
		{
			if(villainEntryCamera.activeInHierarchy)
			{
				disableVillainEntryObjects();
				CancelInvoke("disableVillainEntryObjects");
			}
		}
		
		CurrentMissionState = MissionState.Paused;
		Invoke("enableCurrentStateObjects",0.0f);

		if (isMission1)
		{
			disableHeliAndFPSMovement();
		}

		Invoke("showUnityAdAndBanner", 0.25f);
	}
	
	public void onResume()
	{
		print ("Game Resumed");
		CurrentMissionState = MissionState.Playing;
		Invoke("enableCurrentStateObjects",0.0f);

		if (isMission1)
		{
			enableHeliAndFPSMovement();
		}

		if (PlayerPrefs.GetInt("Can_Show_Ads", 0) == 0)
		{
		}
	}
	
	/// <summary>
	/// The death camera shows at once, the player is deactivated at 0.2 s, the fail UI and canvas
	/// appear at 4 s, and the interstitial comes at 4.25 s. The delayed enableCurrentStateObjects
	/// shows whatever state is current at 4 s.
	/// </summary>
	public void onMissionFail()
	{
		print ("Mission Failed");
		deathCamera.SetActive(true);
		mainCanvas.SetActive(false);

		Invoke("deactivateMainFPS",0.2f);	

		CurrentMissionState = MissionState.MissionFailed;
		Invoke("enableCurrentStateObjects",4.0f);
		Invoke("enableMainCanvas",4.0f);

		Invoke("showHeyzappAdAndBanner", 4.25f);
	}
	
	/// <summary>
	/// The next mission is unlocked in PlayerPrefs before any UI appears. With completionDelay at
	/// 2, the completion UI appears at 2 s and the ad at 2.25 s.
	/// </summary>
	public void onMissionComplete()
	{
		print ("Mission Completed");
		PlayerPrefs.SetInt(nextMissionToUnlockPref,1);
		CurrentMissionState = MissionState.MissionCompleted;
		Invoke("enableCurrentStateObjects", completionDelay);
		Invoke("enableMainCanvas",completionDelay);


		Invoke("showUnityAdAndBanner", completionDelay + 0.25f);
	}

	void showUnityAdAndBanner()
	{
		AdvertisementManager.ShowInterstitial(1, null, InterstitialKind.Any);
	}

	void showHeyzappAdAndBanner()
	{
		AdvertisementManager.ShowInterstitial(1, null, InterstitialKind.Any);
	}

	/// <summary>
	/// In mission 1 the player object stays active during the entry scene; otherwise it is
	/// deactivated.
	/// </summary>
	void showEntrySceneObjects()
	{
		entryCamera.SetActive(true);
		mainCanvas.SetActive(false);
		if(!isMission1)
			Invoke ("deactivateMainFPS", 0.0f);
	}
	
	/// <summary>
	/// disableEntryCamera must run first because it switches the state to Playing.
	/// enableCurrentStateObjects then shows the gameplay UI instead of the all-hidden EntryScene
	/// set.
	/// </summary>
	public void disableEntrySceneObjects()
	{
		disableEntryCamera();
		enableCurrentStateObjects();
		enableMainCanvas();
		activateMainFPS();
	}
	
	void disableEntryCamera()
	{
		entryCamera.SetActive(false);
		CurrentMissionState = MissionState.Playing;
	}

	
	/// <summary>
	/// Damage applies on calls 1, 11, 21 and so on: the counter acts at 1, resets at 10 and does
	/// nothing in between. With playerDamageAmount at 100, a player at 101 or fewer hit points
	/// takes no damage. They get the revive screen if PlayerRevival is Enabled, or die if it is
	/// Disabled.
	/// </summary>
	public void reducePlayerHealth()
	{
		if(isPlayerAlive)
		{
			healthDecrementCounter++;
			if(healthDecrementCounter == 1)
			{
				if(playerHealthScript.hitPoints <= playerDamageAmount+1.0f)
				{
					if(PlayerRevival == CanRevive.Enabled)
					{
						giveReviveOption();
					}
					else if(PlayerRevival == CanRevive.Disabled)
					{
						onDeath();
					}			
				}
				else
				{
					print ("REDUCE PLAYER HEALTH");
					playerHealthScript.ApplyDamage(playerDamageAmount, null, false);
				}
			}
			else if(healthDecrementCounter==10)
			{
				healthDecrementCounter = 0;
			}
		}
	}
	
	/// <summary>
	/// isPlayerAlive stays true here, so the player can return to Playing through
	/// onSuccessfulRevive.
	/// </summary>
	void giveReviveOption()
	{
		fps_player.GetComponent<InputControl>().resetAllControls();
		CurrentMissionState = MissionState.Reviving;
		Invoke("enableCurrentStateObjects",0.0f);

		if (isMission1)
		{
			disableHeliAndFPSMovement();
		}
	}
	
	public void onDeath()
	{
		isPlayerAlive = false;
		print("REDUCE PLAYER HEALTH");
		// Applies 2 more than playerDamageAmount, which is more than the at most
		// playerDamageAmount + 1 hit points a player has when reducePlayerHealth leads here.
		playerHealthScript.ApplyDamage(playerDamageAmount+2.0f, null, false);
		onMissionFail();
	}
	
	public void onSuccessfulRevive(float healthPoints)
	{
		print ("Player Revived!");
		playerHealthScript.hitPoints = healthPoints;
		
		// Once every enemy is dead, the player returns to the villain fight spot; otherwise to the
		// respawn spot.
		if(totalEnemies == 0)
		{
			fps_player.transform.localPosition = playerFightPosition;
		}
		else
		{
			fps_player.transform.localPosition = playerRespawnPosition;
		}
		// Leaving Reviving, together with clearing RewardedVideoStatus below, stops Update from
		// calling this again on the next frame.
		CurrentMissionState = MissionState.Playing;
		Invoke("enableCurrentStateObjects",0.0f);

		// Reset the Rewarded Video Flag.
		PlayerPrefs.SetInt("RewardedVideoStatus", 0);

		if (isMission1)
		{
			enableHeliAndFPSMovement();
		}
	}
	
	public void showRewardedVideoForHealth()
	{
		// Show Rewarded Video Ad
		AdvertisementManager.ShowRewardedVideo(HandleRewardedAdCallback);
	}

	
	AdResult result = AdResult.NotReady;
	
	/// <summary>
	/// Maps the ad result stored by HandleRewardedAdCallback to RewardedVideoStatus: Finished
	/// becomes 1, Skipped 2 and Failed 3, and only 1 revives the player in Update. The result is
	/// then reset to NotReady so each ad outcome is written once.
	/// </summary>
	System.Collections.IEnumerator HandleRewardAsync()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if (result != AdResult.NotReady)
			{
				if (result == AdResult.Finished)
				{
					Debug.LogWarning("Video completed.");
					PlayerPrefs.SetInt("RewardedVideoStatus", 1);
				}
				else if (result == AdResult.Skipped)
				{
					Debug.LogWarning("Video was skipped.");
					PlayerPrefs.SetInt("RewardedVideoStatus", 2);
				}
				else if (result == AdResult.Failed)
				{
					Debug.LogWarning("Video failed to show.");
					PlayerPrefs.SetInt("RewardedVideoStatus", 3);
				}
				result = AdResult.NotReady;
			}
		}
	}
	
	/// <summary>
	/// Only stores the result for HandleRewardAsync; the type and amount parameters are not read.
	/// </summary>
	void HandleRewardedAdCallback(AdResult result_, string type = "virtual_currency", double amount = 1.0)
	{
		Debug.Log(result_.ToString());
		result = result_;
	}

	/// <summary>
	/// A successful purchase is reported later as a message, which HandleMessage handles.
	/// </summary>
	public void buyHealth()
	{
		Dorderel.IAPManager.Instance.BuyProduct("PackHealth");
	}

	/// <summary>
	/// With totalEnemies at 5, the fifth kill brings it to 0. The action camera then starts after
	/// 0.15 s if isActionCam is set, and the mission completes, or with a villain, destinationPoint
	/// is shown. From 2 remaining downward, the action camera is retargeted on every kill.
	/// </summary>
	public void onEnemyDeath()
	{
		totalEnemies--;

		if(totalEnemies <= 2)
		{
			enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
			for (int i = 0; i < enemies.Length; i++)
			{
				if (enemies[i].isAlive)
				{
					actionCamera.GetComponent<SmoothFollowCS>().target = enemies[i].actionCamTarget;
				}
			}
		}

		if(totalEnemies == 0 && isActionCam)
		{
			Invoke("enableActionCamera", 0.15f);
		}

		if(totalEnemies <= 0)
		{
			if(hasVillain == Villain.No)
			{
				onMissionComplete();
			}
			else if(hasVillain == Villain.Yes)
			{
				destinationPoint.SetActive(true);
			}
		}
	}
	
	
	/// <summary>
	/// Shows the villain and its entry camera and hides the player and canvas. After
	/// entryCameraLifeTime seconds (4 by default), disableVillainEntryObjects restores them and
	/// places the player at playerFightPosition.
	/// </summary>
	public void enableVillainFightObjects()
	{
		villain.SetActive(true);
		deactivateMainFPS();
		mainCanvas.SetActive(false);
		villainEntryCamera.SetActive(true);
		Invoke("disableVillainEntryObjects", entryCameraLifeTime);
	}
	
	void disableVillainEntryObjects()
	{
		mainCanvas.SetActive(true);
		activateMainFPS();
		mainCanvas.SetActive(true);
		
		villainEntryCamera.SetActive(false);
		fps_player.GetComponent<InputControl>().resetAllControls();
		fps_player.transform.localPosition = playerFightPosition;
	}
	
	void enableMainCanvas()
	{
		mainCanvas.SetActive(true);
	}

	public void disableHeliAndFPSMovement()
	{
		hoMoveControllerScript.disable_hoMove();
	}


	public void enableHeliAndFPSMovement()
	{
		hoMoveControllerScript.enable_hoMove();
	}
	
	/// <summary>
	/// Resets the player's controls, then deactivates the player's root object along with
	/// everything under it.
	/// </summary>
	public void deactivateMainFPS()
	{
		if (isMission1)
		{
			disableHeliAndFPSMovement();
		}

		fps_player.GetComponent<InputControl>().resetAllControls();
		fps_player.transform.root.gameObject.SetActive(false);
	}
	
	public void activateMainFPS()
	{
		if (isMission1)
		{
			enableHeliAndFPSMovement();
		}

		fps_player.GetComponent<InputControl>().resetAllControls();
		fps_player.transform.root.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The player is hidden at once and shown again at 2 s, and at 3 s the camera ends and the
	/// canvas returns. onPause cancels these pending steps.
	/// </summary>
	void enableActionCamera()
	{
		mainCanvas.SetActive(false);
		actionCamera.SetActive(true);
		Invoke("deactivateMainFPS",0.0f);
		Invoke("activateMainFPS",2.0f);
		Invoke("disableActionCamera",3.0f);
	}
	
	void disableActionCamera()
	{
		mainCanvas.SetActive(true);
		actionCamera.SetActive(false);
		fps_player.GetComponent<InputControl>().resetAllControls();
	}
	
	/// <summary>
	/// Loads the named scene in single mode, replacing the current one.
	/// </summary>
	public void loadScene(string sceneName)
	{
		if (PlayerPrefs.GetInt("Can_Show_Ads", 0) == 0)
		{
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}
}

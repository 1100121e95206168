/*
 * Controls an enemy through SteelAnimation. While alive it faces lookTarget every frame, aims at 4
 * seconds and shoots at 6. Every third onHit call costs it 2 health, re-aims it and makes it shoot
 * 1 second later. At zero health it shows blood, plays Die, drops its gun through mGunScript and
 * reports mission completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class Villain3_AI : MonoBehaviour {

	public SteelAnimation m_AnimationPlayer;
	private bool isAlive = true;
	
	public MissionManager managerScript;
	public Transform lookTarget;

	private int hitCounter;
	private float healtPoints = 100f;
	
	public Image myHealthBarImage;
	public GameObject bloodPlane;
	public AudioClip HitSoundClip, deathSoundClip;
	public VillainGun mGunScript;
	
	void Awake(){
	}
	void Start () {
		Invoke ("aim",4);
		Invoke ("attack",6);
	}
	
	void Update () {
		myHealthBarImage.fillAmount = healtPoints/100f;
		
		if(isAlive)
			transform.LookAt(lookTarget);
		
	}

	void attack(){
		m_AnimationPlayer.steelCurrentAnimationState = SteelAnimation.steelAnimation.Shoot;
		m_AnimationPlayer.playAnimation();
	}
	void aim(){
		m_AnimationPlayer.steelCurrentAnimationState = SteelAnimation.steelAnimation.Aim;
		m_AnimationPlayer.playAnimation();
	}

	public void onHit(){
		if(!isAlive)
			return;
		
		hitCounter++;
		// Three calls are needed for each 2 damage, so 150 hits take it from full health to zero.
		if(hitCounter == 3){
			healtPoints -=2f;
			hitCounter = 0;
			if(PlayerPrefs.GetInt("GameSound",0) == 1){
				GetComponent<AudioSource>().PlayOneShot(HitSoundClip,1.0F);
			}
			
			m_AnimationPlayer.steelCurrentAnimationState = SteelAnimation.steelAnimation.Aim;
			m_AnimationPlayer.playAnimation();
			Invoke ("attack",1f);
		}
		if(healtPoints <= 0f){
			healtPoints = 0f;
			onDeath();
		}
	}
	void onDeath(){
		print ("Villain3 Death!");
		bloodPlane.SetActive(true);
		if(PlayerPrefs.GetInt("GameSound",0) == 1){
			GetComponent<AudioSource>().PlayOneShot(deathSoundClip,1.0F);
		}
		
		// This cancels the pending aim and attack calls so neither runs after death.
		CancelInvoke();
		m_AnimationPlayer.steelCurrentAnimationState = SteelAnimation.steelAnimation.Die;
		m_AnimationPlayer.playAnimation();
		// instantiateGun spawns the gun prefab at the gun object's position and rotation, then
		// hides the gun object.
		mGunScript.instantiateGun();
		isAlive = false;
		managerScript.onMissionComplete();
	}
}

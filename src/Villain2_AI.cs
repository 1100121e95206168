/*
 * Controls an enemy through WarriorAnimation. While alive it faces lookTarget every frame. It
 * shoots 6 seconds after start. Every second onHit call costs it 2 health, switches it to Aim and
 * makes it shoot again 1.6 seconds later. At zero health it shows blood, plays Die and reports
 * mission completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class Villain2_AI : MonoBehaviour {

	public WarriorAnimation m_AnimationPlayer;
	private bool isAlive = true;
	
	public MissionManager managerScript;
	public Transform lookTarget;
	private int hitCounter;
	private float healtPoints = 100f;
	
	public Image myHealthBarImage;
	public GameObject bloodPlane;
	
	public AudioClip HitSoundClip, deathSoundClip;

	void Awake(){
	}
	void Start () {
		Invoke ("attack",6);
	}

	void Update () {
		// Health from 100 down to 0 maps to a fill from 1 down to 0.
		myHealthBarImage.fillAmount = healtPoints/100f;

		if(isAlive)
			transform.LookAt(lookTarget);

	}

	void attack(){
		m_AnimationPlayer.warriorCurrentAnimationState = WarriorAnimation.warriorAnimation.Shoot;
		m_AnimationPlayer.playAnimation();
	}

	public void onHit(){
		if(!isAlive)
			return;

		hitCounter++;
		// Losing 2 health per two calls means 100 onHit calls take it from full health to zero.
		if(hitCounter == 2){
			healtPoints -=2f;
			hitCounter = 0;
			if(PlayerPrefs.GetInt("GameSound",0) == 1){
				GetComponent<AudioSource>().PlayOneShot(HitSoundClip,1.0F);
			}
			
			m_AnimationPlayer.warriorCurrentAnimationState = WarriorAnimation.warriorAnimation.Aim;
			m_AnimationPlayer.playAnimation();
			Invoke ("attack",1.6f);
		}
		if(healtPoints <= 0f){
			healtPoints = 0f;
			onDeath();
		}
	}
	void onDeath(){
		print ("Villain2 Death!");
		bloodPlane.SetActive(true);
		if(PlayerPrefs.GetInt("GameSound",0) == 1){
			GetComponent<AudioSource>().PlayOneShot(deathSoundClip,1.0F);
		}
		// This clears any queued attack so that no Shoot runs after death.
		CancelInvoke();
		m_AnimationPlayer.warriorCurrentAnimationState = WarriorAnimation.warriorAnimation.Die;
		m_AnimationPlayer.playAnimation();
		// Setting isAlive to false stops LookAt and makes later onHit calls return early, so
		// onMissionComplete runs only once.
		isAlive = false;
		managerScript.onMissionComplete();
	}

}

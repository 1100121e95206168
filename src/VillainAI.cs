/*
 * Runs a strafing enemy driven by moveDirection and chained Invoke calls. After it aims and then
 * idles, it strafes left until it is past x 33.3, fires for 5 seconds, strafes right until it is
 * at or below x 32, idles for 2.75 to 4.5 seconds, and repeats. Each onHit call removes 3 health.
 * At zero health it shows blood, stops the cycle, plays Die, drops its gun and reports mission
 * completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillainAI : MonoBehaviour {

	public HackerAnimation m_AnimationPlayer;
	public int moveDirection;
	public VillainGun mGunScript;
	public MissionManager managerScript;
	
	private bool isAlive = true;
	
	private int hitCounter;
	private float healtPoints = 100f;
	
	public Image myHealthBarImage;
	public GameObject bloodPlane;
	public AudioClip HitSoundClip, deathSoundClip;
	
	void Awake(){
		print("Script OFF");
	}

	void Start () {
		// Together with the two toggles queued below, this leaves the animation object on, then
		// off at 0.1 seconds and on again at 0.2 seconds.
		m_AnimationPlayer.gameObject.SetActive(true);
		Invoke ("animationRestart",0.1f);
		Invoke ("animationRestart",0.2f);
		// The aim plays at 2 seconds and the idle follows at 5 seconds, which begins the attack
		// cycle.
		Invoke ("playAimAnim",2);
	}
	void animationRestart(){
		m_AnimationPlayer.gameObject.SetActive(!m_AnimationPlayer.gameObject.activeSelf);
	}
	
	void Update () {
		myHealthBarImage.fillAmount = healtPoints/100f;

		if(isAlive){
			if(moveDirection == -1){
				if(transform.position.x < 33.3f){
					// The lerp target of 33.4 lies beyond the 33.3 threshold, so the exponential
					// approach crosses the threshold instead of only nearing it.
					transform.position = Vector3.Lerp(transform.position, new Vector3(33.4f,transform.position.y,transform.position.z) , Time.deltaTime*4);
				}else{
					// startFiring resets moveDirection to 0, so this branch fires only once per
					// strafe.
					startFiring();
				}
			}else if(moveDirection == 1){
				if(transform.position.x > 32f){
					transform.position = Vector3.Lerp(transform.position, new Vector3(31.8f,transform.position.y,transform.position.z) , Time.deltaTime*4);
				}else{
					// playIdleAnim also resets moveDirection, so the next attack is queued only
					// once instead of on every frame.
					playIdleAnim();
				}
			}
		}
	}
	
	void playAimAnim(){
		m_AnimationPlayer.hackerCurrentAnimationState = HackerAnimation.hackerAnimation.Aim;
		m_AnimationPlayer.playAnimation ();

		Invoke ("playIdleAnim",3);
	}
	void playIdleAnim(){
		moveDirection = 0;
		m_AnimationPlayer.hackerCurrentAnimationState = HackerAnimation.hackerAnimation.Idle;
		m_AnimationPlayer.playAnimation ();

		Invoke("attack",Random.Range(2.75f,4.5f));
	}

	void attack(){
		moveLeft();
	}
	void moveLeft(){
		moveDirection  = -1;
		m_AnimationPlayer.hackerCurrentAnimationState = HackerAnimation.hackerAnimation.StrafeLeft;
		m_AnimationPlayer.playAnimation ();
	}
	void startFiring(){
		moveDirection = 0;
		m_AnimationPlayer.hackerCurrentAnimationState = HackerAnimation.hackerAnimation.Shoot;
		m_AnimationPlayer.playAnimation ();

		Invoke ("moveRight",5);
	}
	void moveRight(){
		moveDirection = 1;
		m_AnimationPlayer.hackerCurrentAnimationState = HackerAnimation.hackerAnimation.StrafeRight;
		m_AnimationPlayer.playAnimation ();
	}
	public void onHit(){
		if(!isAlive)
			return;

			hitCounter++;
			// hitCounter is always 1 at this point, so every call deals damage: 33 hits leave 1
			// health, and the 34th hit brings it to -2, which is clamped to 0.
			if(hitCounter == 1){
				healtPoints -= 3f;
				hitCounter = 0;
				if(PlayerPrefs.GetInt("GameSound",0) == 1){
					GetComponent<AudioSource>().PlayOneShot(HitSoundClip,1.0F);
				}
			}
			if(healtPoints <= 0f){
				healtPoints = 0;
				onDeath();
			}
	}
	void onDeath(){
		print ("Villain Death!");
		bloodPlane.SetActive(true);
		if(PlayerPrefs.GetInt("GameSound",0) == 1){
			GetComponent<AudioSource>().PlayOneShot(deathSoundClip,1.0F);
		}
		// This stops the pending moveRight or attack call; setting isAlive to false then stops the
		// movement in Update.
		CancelInvoke();
		m_AnimationPlayer.hackerCurrentAnimationState = HackerAnimation.hackerAnimation.Die;
		m_AnimationPlayer.playAnimation();
		mGunScript.instantiateGun();
		isAlive = false;
		managerScript.onMissionComplete();
	}
}

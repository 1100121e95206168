using UnityEngine;

/// <summary>
/// The soldier's AI. It faces the player, aims, and shoots while it sees them; MuzzleFlashControl
/// fires the shots. Four hits kill it: it drops its gun and the mission counts it down.
/// </summary>
public class Enemy : MonoBehaviour {

	public SoldierAnimation m_AnimationPlayer;
	public MissionManager managerScript;
	public WeaponDrop m_WeaponDrop;
	public Transform lookTarget;
	public Transform actionCamTarget;
	public float sightRange = 30f;

	public bool isAlive = true;
	public bool isPlayerCompleteVisible;

	private float healtPoints = 100f;

	void Update () {
		if(!isAlive)
			return;

		transform.LookAt(lookTarget);
		isPlayerCompleteVisible = canSeePlayer();

		// Shoots while the player is in sight and goes back to aiming when they are not.
		SoldierAnimation.soldierAnimation state = isPlayerCompleteVisible ? SoldierAnimation.soldierAnimation.Shoot : SoldierAnimation.soldierAnimation.Aim;
		if(m_AnimationPlayer.soldierCurrentAnimationState != state){
			m_AnimationPlayer.soldierCurrentAnimationState = state;
			m_AnimationPlayer.playAnimation();
		}
	}

	/// <summary>
	/// True when a ray toward the player, within sightRange, meets the player's collider first.
	/// </summary>
	bool canSeePlayer(){
		RaycastHit hit;
		if(Physics.Raycast(transform.position, lookTarget.position - transform.position, out hit, sightRange)){
			return hit.collider.tag == "Player";
		}
		return false;
	}

	public void onHit(){
		if(!isAlive)
			return;

		// Every hit costs 25 health, so four hits kill.
		healtPoints -= 25f;
		if(healtPoints <= 0f){
			healtPoints = 0f;
			onDeath();
		}
	}

	void onDeath(){
		print ("Enemy Death!");
		isAlive = false;
		isPlayerCompleteVisible = false;
		m_AnimationPlayer.soldierCurrentAnimationState = SoldierAnimation.soldierAnimation.Die;
		m_AnimationPlayer.playAnimation();
		m_WeaponDrop.dropGun();
		managerScript.onEnemyDeath();
	}
}

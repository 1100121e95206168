/*
 * Fires the first villain's weapon based on its animation state, with the same timing as the
 * soldier version: the first shot 2 × fireRate after Shoot begins, then one per fireRate. The
 * flash and player damage happen only while the mission is Playing, so shots during a pause or
 * revival are skipped but still use up their time slot. Die hides this object, and Aim or either
 * strafe re-arms the first delay.
 */
using UnityEngine;

public class MuzzleFlashControl_Viillain1 : MonoBehaviour 
{
	public HackerAnimation m_animationComponent;	
	public GameObject muzzleFlashPrefab;
	public MissionManager m_MissionManagerScript;	
	
	private float currentFire;
	public float fireRate = 0.5f;
	public bool fireDelay = true;
	

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(m_animationComponent.hackerCurrentAnimationState == HackerAnimation.hackerAnimation.Die)
		{
			gameObject.SetActive(false);
		}
		else if(m_animationComponent.hackerCurrentAnimationState == HackerAnimation.hackerAnimation.Shoot)
		{	
			if(fireDelay == true)
			{
				fireDelay = false;
				currentFire = Time.time + fireRate * 2.0f;
			}
			
			if(Time.time > currentFire)
			{
				currentFire = Time.time + fireRate;
				if(m_MissionManagerScript.CurrentMissionState == MissionManager.MissionState.Playing)
				{
					GameObject flash = Instantiate(muzzleFlashPrefab, transform.position, transform.rotation);
					flash.transform.parent = gameObject.transform;
					flash.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					flash.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
					m_MissionManagerScript.reducePlayerHealth();
				}
			}
		}
		else if(m_animationComponent.hackerCurrentAnimationState == HackerAnimation.hackerAnimation.Aim
		        || m_animationComponent.hackerCurrentAnimationState == HackerAnimation.hackerAnimation.StrafeLeft
		        || m_animationComponent.hackerCurrentAnimationState == HackerAnimation.hackerAnimation.StrafeRight)
		{
			fireDelay = true;
		}
	}
	


}

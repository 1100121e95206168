/*
 * Fires a soldier's weapon based on its animation state. In Shoot, the first flash comes 2 ×
 * fireRate after the state starts (1 s at the default 0.5) and then one every fireRate, each
 * spawned as a child at this object's origin. A shot harms the player only while the enemy script
 * sees the player fully, and reducePlayerHealth applies damage once per ten such calls. Die hides
 * this object, and Run or Aim re-arms the longer first delay.
 */
using UnityEngine;

public class MuzzleFlashControl : MonoBehaviour 
{
	public SoldierAnimation m_animationComponent;	
	public GameObject muzzleFlashPrefab;
	public MissionManager m_MissionManagerScript;
	public Enemy m_AI_Script;		
	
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
		if(m_animationComponent.soldierCurrentAnimationState == SoldierAnimation.soldierAnimation.Die)
		{
			gameObject.SetActive(false);
		}
		else if(m_animationComponent.soldierCurrentAnimationState == SoldierAnimation.soldierAnimation.Shoot)
		{	
			if(fireDelay == true)
			{
				fireDelay = false;
				currentFire = Time.time + fireRate * 2.0f;
			}
			
			if(Time.time > currentFire)
			{
				currentFire = Time.time + fireRate;
				GameObject flash = Instantiate(muzzleFlashPrefab, transform.position, transform.rotation);
				flash.transform.parent = gameObject.transform;
				flash.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				flash.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				if(m_AI_Script.isPlayerCompleteVisible)
				{	
					m_MissionManagerScript.reducePlayerHealth();
				}
			}
		}
		else if(m_animationComponent.soldierCurrentAnimationState == SoldierAnimation.soldierAnimation.Run
		        || m_animationComponent.soldierCurrentAnimationState == SoldierAnimation.soldierAnimation.Aim)
		{
			fireDelay = true;
		}
	}
	


}

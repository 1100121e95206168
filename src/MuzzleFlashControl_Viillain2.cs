/*
 * Fires the second villain's weapon based on its animation state. The first shot comes 2 ×
 * fireRate after Shoot begins (1 s at the default 0.5), then one every fireRate. The flash and
 * player damage happen only while the mission is Playing, and reducePlayerHealth applies damage
 * once per ten calls. Die hides this object, and only Aim re-arms the first delay.
 */
using UnityEngine;

public class MuzzleFlashControl_Viillain2 : MonoBehaviour 
{
	public WarriorAnimation m_animationComponent;	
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
		if(m_animationComponent.warriorCurrentAnimationState == WarriorAnimation.warriorAnimation.Die)
		{
			gameObject.SetActive(false);
		}
		else if(m_animationComponent.warriorCurrentAnimationState == WarriorAnimation.warriorAnimation.Shoot)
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
		else if(m_animationComponent.warriorCurrentAnimationState == WarriorAnimation.warriorAnimation.Aim
		        || m_animationComponent.warriorCurrentAnimationState == WarriorAnimation.warriorAnimation.Aim
		        || m_animationComponent.warriorCurrentAnimationState == WarriorAnimation.warriorAnimation.Aim)
		{
			fireDelay = true;
		}
	}
	


}

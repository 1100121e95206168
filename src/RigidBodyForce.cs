/*
 * Moves a projectile: it detaches from its parent, gets one forward push of moveForce, and is
 * destroyed after 1.5 s or on its first trigger contact of any kind. Touching the Player only adds
 * a log line before it is destroyed. Updates destroys it when a non-player collider lies within 4
 * units ahead.
 */
using UnityEngine;

public class RigidBodyForce : MonoBehaviour 
{
	public MissionManager m_MissionManagerScript;
	public float moveForce = 100.0f;

	void Awake()
	{
		// Needs a GameObject tagged MissionManager in the scene; without one, Awake fails.
		m_MissionManagerScript = GameObject.FindGameObjectWithTag("MissionManager").GetComponent<MissionManager>();
	}

	// Use this for initialization
	void Start () 
	{
		transform.parent = null;
		gameObject.GetComponent<Rigidbody>().AddForce(transform.forward* moveForce);
		Destroy(gameObject, 1.5f);
	}

	
	void OnTriggerEnter(Collider obj)
	{
		if(obj.tag != "Player")
		{
			Destroy(gameObject);
		}
		else if(obj.tag == "Player")
		{
			print ("Steel Reduce Health");
			Destroy(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		
	}
	
	void Updates()
	{
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.forward, out hit, 4.0f))
		{
			Debug.DrawRay(transform.position, transform.forward*4.0f, Color.red);
			print ("Bullet will hit " + hit.collider.gameObject.tag);
			if(hit.collider.gameObject.tag != "Player")
			{
				Destroy(gameObject);
			}
		}	
	}
	
}

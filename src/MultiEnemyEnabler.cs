using UnityEngine;

/// <summary>
/// On the player's first touch, activates every listed enemy. It then disables itself so the
/// trigger fires only once.
/// </summary>
public class MultiEnemyEnabler : MonoBehaviour 
{

	public GameObject[] enemies;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider obj)
	{

		if(obj.tag == "Player")
		{
			for (int i = 0; i < enemies.Length; i++)
			{
				enemies[i].SetActive(true);
			}
			
			this.gameObject.SetActive(false);

		}
	}
	
	void enableOtherEnemy()
	{
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].SetActive(true);
		}
	}
	
}

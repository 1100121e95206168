using UnityEngine;

public class VillainGun : MonoBehaviour {

	public GameObject gunPrefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Spawns gunPrefab at this object's position and rotation, then hides this object.
	/// </summary>
	public void instantiateGun(){
		Instantiate(gunPrefab,transform.position,transform.rotation);
		gameObject.SetActive(false);
	}
}

/*
 * dropGun spawns M4Rifle at this object's position and rotation, then deactivates this object's
 * parent.
 */
using UnityEngine;

public class WeaponDrop : MonoBehaviour {

	public GameObject M4Rifle;
	// Use this for initialization
	void Start () {
		
	}

	public void dropGun(){
		Instantiate(M4Rifle,transform.position,transform.rotation);
		gameObject.transform.parent.gameObject.SetActive(false);
	}
}

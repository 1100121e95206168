/*
 * At start, shows weaponUpgradeObjects only while the Sniper PlayerPrefs flag is unset or zero.
 */
using UnityEngine;

public class WeaponUpgradeCheck : MonoBehaviour {

	public GameObject weaponUpgradeObjects;

	void Start () {
	if(PlayerPrefs.GetInt("Sniper",0) == 0){
			weaponUpgradeObjects.SetActive(true);
		}
	}
	
	void Update () {
	}
	
}

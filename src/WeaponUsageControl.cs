/*
 * In Awake, restores weapon ownership from PlayerPrefs flags by marking allWeapons entries 0 to 5.
 * It then sets weaponsSelectorScript.firstWeapon from the stored CURRENT_WEAPON value.
 */
using UnityEngine;

public class WeaponUsageControl : MonoBehaviour {

	public PlayerWeapons weaponsSelectorScript;
	public WeaponBehavior[] allWeapons;

	/// <summary>
	/// allWeapons needs at least six entries in this order, or the indexing below fails.
	/// </summary>
	void Awake(){
		//M1911
		if(PlayerPrefs.GetInt("M1911",0) == 1){
			// A flag can only grant a weapon; a zero flag leaves haveWeapon as it was set in the
			// Inspector.
			allWeapons[0].haveWeapon = true;
		}
		//Shotgun
		if(PlayerPrefs.GetInt("Shotgun",0) == 1){
			allWeapons[1].haveWeapon = true;
		}
		//MP5
		if(PlayerPrefs.GetInt("MP5",0) == 1){
			allWeapons[2].haveWeapon = true;
		}
		//AK47
		if(PlayerPrefs.GetInt("AK47",0) == 1){
			allWeapons[3].haveWeapon = true;
		}
		//M4
		if(PlayerPrefs.GetInt("M4",0) == 1){
			allWeapons[4].haveWeapon = true;
		}
		//Sniper
		if(PlayerPrefs.GetInt("Sniper",0) == 1){
			allWeapons[5].haveWeapon = true;
		}
		selectFirstWeapon();
	}

	void Start () {}

	void selectFirstWeapon(){
		// A stored value k from 1 to 6 gives firstWeapon k+1 only if that weapon's flag is 1. For
		// example, CURRENT_WEAPON 4 with AK47 owned gives 5, and the same value with AK47 unowned
		// gives 1.
		switch(PlayerPrefs.GetInt("CURRENT_WEAPON",0)){
		case 0:
			weaponsSelectorScript.firstWeapon = 1;
			break;
		case 1:
			if(PlayerPrefs.GetInt("M1911",0) == 1){
				weaponsSelectorScript.firstWeapon = 2;//M1911
			}else{
				weaponsSelectorScript.firstWeapon = 1;
			}
			break;
		case 2:
			if(PlayerPrefs.GetInt("Shotgun",0) == 1){
				weaponsSelectorScript.firstWeapon = 3;//Shotgun
			}else{
				weaponsSelectorScript.firstWeapon = 1;
			}
			break;
		case 3:
			if(PlayerPrefs.GetInt("MP5",0) == 1){
				weaponsSelectorScript.firstWeapon = 4;//MP5
			}else{
				weaponsSelectorScript.firstWeapon = 1;
			}
			break;
		case 4:
			if(PlayerPrefs.GetInt("AK47",0) == 1){
				weaponsSelectorScript.firstWeapon = 5;//AK47
			}else{
				weaponsSelectorScript.firstWeapon = 1;
			}
			break;
		case 5:
			if(PlayerPrefs.GetInt("M4",0) == 1){
				weaponsSelectorScript.firstWeapon = 6;//M4
			}else{
				weaponsSelectorScript.firstWeapon = 1;
			}
			break;
		case 6:
			if(PlayerPrefs.GetInt("Sniper",0) == 1){
				weaponsSelectorScript.firstWeapon = 7;//Sniper
			}else{
				weaponsSelectorScript.firstWeapon = 1;
			}
			break;
		default :
			// Any stored value outside 0 to 6 also falls back to firstWeapon 1.
			weaponsSelectorScript.firstWeapon = 1;
			break;
		}
	}
}

/*
 * Shows the UseWeaponButton object only while this object's GUITexture shows the PickUpHand
 * texture, and hides it otherwise.
 */
using UnityEngine;

public class WeaponPickUpButtonController : MonoBehaviour {

	public GameObject UseWeaponButton;

	void Start () {
		UseWeaponButton = GameObject.Find("UseWeaponButton");
	}
	
	void Update () {
		if(UseWeaponButton) {
			if(GetComponent<GUITexture>().texture.name == "PickUpHand") {
				UseWeaponButton.SetActive(true);
			} else {
				UseWeaponButton.SetActive(false);
			}
		} else {
			// Retries the lookup every frame until a UseWeaponButton object is found.
			UseWeaponButton = GameObject.Find("UseWeaponButton");
		}
	}
}

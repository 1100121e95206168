using UnityEngine;
using UnityEngine.UI;

public class WeaponImageManager : MonoBehaviour {

	public PlayerWeapons weaponsScript;
	public Sprite[] weaponsImage;

	// Use this for initialization
	void Start () {
		changeButtonImage();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void changeButtonImage (){
		Invoke("changeImage",0.5f);
	}

	public void changeButtonImage2 (){
		Invoke("changeImage",1.5f);
	}

	/// <summary>
	/// currentWeapon indexes weaponsImage directly, so the sprite order must match the selector's
	/// weapon numbering.
	/// </summary>
	void changeImage (){
		GetComponent<Image>().sprite  = weaponsImage[weaponsScript.currentWeapon];
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;  
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void BtnController(string btnName)
	{
		// btnName is not used. Every button waits 2 seconds, then shows an interstitial ad.
		StartCoroutine(LoadScene());
		
	}
	 IEnumerator LoadScene () {
		
		yield return new WaitForSeconds(2f);

		Dorderel.AdvertisementManager.ShowInterstitial(1, null, Dorderel.InterstitialKind.Any);

		yield return new WaitForSeconds(0.5f);
	}
}

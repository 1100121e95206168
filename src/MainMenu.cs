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
		// Every button waits 2 seconds, shows an interstitial ad, then loads the scene it names.
		StartCoroutine(LoadScene(btnName));
		
	}
	 IEnumerator LoadScene (string sceneName) {
		
		yield return new WaitForSeconds(2f);

		Dorderel.AdvertisementManager.ShowInterstitial(1, null, Dorderel.InterstitialKind.Any);

		yield return new WaitForSeconds(0.5f);

		SceneManager.LoadScene(sceneName);
	}
}

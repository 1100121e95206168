/*
 * Shows a loading screen and then loads sceneName asynchronously. In Real mode the load starts
 * after loadingDelay seconds and the text shows its progress. In Fake mode the image fills by
 * 0.005 each frame, taking 200 frames, and the load begins 1.5 seconds after the image is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashLoader : MonoBehaviour {

	public enum loading{Real,Fake};
	public string	sceneName 		= "Enter Scene Name Here!";
	public float 	loadingDelay	= 5f;

	public Text loadingText;
	public Image loadingImage, glowImage;
	private AsyncOperation loadingObj;
	public loading loadingType;
	private bool once;

	void Start () {

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(loadingType == loading.Real){
			Invoke("loadScene",loadingDelay);
		}
	}

	void Update () {

		if(loadingType == loading.Real){
			if(loadingObj != null)
			{
				// The progress is scaled by 110 and truncated, so a progress of 0.5 shows 55.
				loadingText.text = ""+((int)(loadingObj.progress * 100 *1.1f));
			}
		}
		else if(loadingType == loading.Fake){
			if(loadingText.gameObject.activeInHierarchy){
				if(loadingImage.fillAmount < 1){
					loadingImage.fillAmount+=0.005f;
				}else if(loadingImage.fillAmount >= 1 && !once){
					// The once flag stops a new loadScene2 call from being queued on every frame
					// after the fill reaches 1.
					once = true;
					Invoke("loadScene2",1.5f);
				}

				loadingText.text = ""+((int)(loadingImage.fillAmount*100*1))+"%";
			}
		}
	}

	void loadScene(){
		loadingObj = Application.LoadLevelAsync(sceneName);
	}

	void loadScene2(){
		Application.LoadLevelAsync(sceneName);
	}
}

/*
 * Enables the Animator after fadeDelay seconds. From then on, while layer 0 is in the FadeIn or
 * FadeOut state that matches fade, it sets the playback speed to fadingSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Fader : MonoBehaviour {

	public enum fadeType{In,Out};
	public fadeType fade;
	public Animator m_animator;
	public float fadingSpeed = 3f;
	public float fadeDelay;
	private bool canFade;
	private string animationName = "abc";

	void Start () {

		Invoke("enableFade",fadeDelay);
		if(fade == fadeType.In){
			animationName = "FadeInAnimation";
		}
		else if(fade == fadeType.Out){
			animationName = "FadeOutAnimation";
		}
	}

	void Update () {

		if(canFade){
			// Other states keep their own speed; only the matching state is sped up.
			if(m_animator.GetCurrentAnimatorStateInfo (0).IsName(animationName)){
				m_animator.speed = fadingSpeed;
			}
		}
	}

	/// <summary>
	/// OnEnable runs before Start, so on first activation enableFade is scheduled twice; each later
	/// re-enable schedules it once more.
	/// </summary>
	void OnEnable(){
		Invoke("enableFade",fadeDelay);
	}
	void enableFade () {

		canFade  = true;
		m_animator.enabled = true;
		if(fade == fadeType.In){
			animationName = "FadeInAnimation";
		}
		else if(fade == fadeType.Out){
			animationName = "FadeOutAnimation";
		}
	}
}

/*
 * Turns the chosen steelCurrentAnimationState into the Animator's CurrentState integer: Idle is 1,
 * Aim 2 and Shoot 3, while Die disables the Animator instead.
 */
using UnityEngine;

public class SteelAnimation : MonoBehaviour {

	public enum steelAnimation{Idle, Aim, Shoot, Die};
	public Animator myAnimator;
	public steelAnimation steelCurrentAnimationState;

	void Start () {
		// This replaces any Animator assigned in the Inspector, so a playAnimation call made
		// before Start uses the Inspector value.
		myAnimator = GetComponent<Animator>();
	}

	void enableAnimator(){
		myAnimator.enabled = true;
	}


	void Update () {

	}

	public void playAnimation(){
		if(steelCurrentAnimationState == steelAnimation.Idle){
			myAnimator.SetInteger("CurrentState",1);
		}else if(steelCurrentAnimationState == steelAnimation.Aim){
			myAnimator.SetInteger("CurrentState",2);
		}else if(steelCurrentAnimationState == steelAnimation.Shoot){
			myAnimator.SetInteger("CurrentState",3);
		}else if(steelCurrentAnimationState == steelAnimation.Die){
			disableAnimator();
		}
	}
	public void disableAnimator(){
		myAnimator.enabled = false;
	}
}

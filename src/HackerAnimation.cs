using UnityEngine;

public class HackerAnimation : MonoBehaviour {

	public enum hackerAnimation{Idle, Aim, Shoot, StrafeLeft, StrafeRight, Die};
	public Animator myAnimator;
	public hackerAnimation hackerCurrentAnimationState;

	void Start () {
		myAnimator = GetComponent<Animator>();
	}

	/// <summary>
	/// Maps the state to the Animator's "CurrentState" integer: Idle 1, Aim 2, Shoot 3, StrafeLeft
	/// 4, StrafeRight 5. Die disables the Animator instead, freezing the current pose.
	/// </summary>
	public void playAnimation(){
		if(hackerCurrentAnimationState == hackerAnimation.Idle){
			myAnimator.SetInteger("CurrentState",1);
		}else if(hackerCurrentAnimationState == hackerAnimation.Aim){
			myAnimator.SetInteger("CurrentState",2);
		}else if(hackerCurrentAnimationState == hackerAnimation.Shoot){
			myAnimator.SetInteger("CurrentState",3);
		}else if(hackerCurrentAnimationState == hackerAnimation.StrafeLeft){
			myAnimator.SetInteger("CurrentState",4);
		}else if(hackerCurrentAnimationState == hackerAnimation.StrafeRight){
			myAnimator.SetInteger("CurrentState",5);
		}else if(hackerCurrentAnimationState == hackerAnimation.Die){
			disableAnimator();
		}
	}
	public void disableAnimator(){
		myAnimator.enabled = false;
	}
}

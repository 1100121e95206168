/*
 * Turns warriorCurrentAnimationState into the Animator's CurrentState integer when playAnimation
 * is called: Idle is 1, Aim 2, Shoot 3, Walk 4 and Run 5, while Die disables the Animator so it
 * stops updating.
 */
using UnityEngine;

public class WarriorAnimation : MonoBehaviour {
	
	public enum warriorAnimation{Idle, Aim, Shoot, Walk, Run, Die};
	public Animator myAnimator;
	public warriorAnimation warriorCurrentAnimationState;
	
	void Start () {
		// This replaces any Animator assigned in the Inspector with the one on this object.
		myAnimator = GetComponent<Animator>();
	}
	
	void enableAnimator(){
		myAnimator.enabled = true;
	}
	
	
	void Update () {
		
	}
	
	/// <summary>
	/// Callers set warriorCurrentAnimationState first and then call this method; changing the field
	/// alone changes nothing.
	/// </summary>
	public void playAnimation(){
		if(warriorCurrentAnimationState == warriorAnimation.Idle){
			myAnimator.SetInteger("CurrentState",1);
		}else if(warriorCurrentAnimationState == warriorAnimation.Aim){
			myAnimator.SetInteger("CurrentState",2);
		}else if(warriorCurrentAnimationState == warriorAnimation.Shoot){
			myAnimator.SetInteger("CurrentState",3);
		}else if(warriorCurrentAnimationState == warriorAnimation.Walk){
			myAnimator.SetInteger("CurrentState",4);
		}else if(warriorCurrentAnimationState == warriorAnimation.Run){
			myAnimator.SetInteger("CurrentState",5);
		}else if(warriorCurrentAnimationState == warriorAnimation.Die){
			disableAnimator();
		}
	}
	public void disableAnimator(){
		myAnimator.enabled = false;
	}
}

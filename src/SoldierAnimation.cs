/*
 * Holds a soldier's animation state, which the fire scripts read. The state is pushed to the
 * Animator only when playAnimation is called, setting the integer parameter "currentState" to the
 * value for that enum member, so changing the field alone does not change the animation.
 * disableAnimator turns the Animator off.
 */
using UnityEngine;

public class SoldierAnimation : MonoBehaviour 
{
	public enum soldierAnimation {Idle, Walk, Run, Shoot, Reload, Die, Aim};
	
	public Animator myAnimator;
	public soldierAnimation soldierCurrentAnimationState;
	// Use this for initialization
	void Start () 
	{
		// Replaces any Inspector reference with this object's own Animator.
		myAnimator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void playAnimation()
	{
		if(soldierCurrentAnimationState == soldierAnimation.Idle)
		{
			myAnimator.SetInteger("currentState",1);
		}
		else if(soldierCurrentAnimationState == soldierAnimation.Walk)
		{
			myAnimator.SetInteger("currentState",3);
		}
		else if(soldierCurrentAnimationState == soldierAnimation.Run)
		{
			myAnimator.SetInteger("currentState",4);
		}
		else if(soldierCurrentAnimationState == soldierAnimation.Shoot)
		{
			myAnimator.SetInteger("currentState",5);
		}
		else if(soldierCurrentAnimationState == soldierAnimation.Reload)
		{
			myAnimator.SetInteger("currentState",6);
		}
		else if(soldierCurrentAnimationState == soldierAnimation.Die)
		{
			myAnimator.SetInteger("currentState",7);
		}
		else if(soldierCurrentAnimationState == soldierAnimation.Aim)
		{
			myAnimator.SetInteger("currentState",8);
		}
	}

	public void disableAnimator()
	{
		gameObject.GetComponent<Animator>().enabled = false;
	}
}

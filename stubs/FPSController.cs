// Stand-in for the first-person controller asset that the player comes from (not the asset itself):
// only the parts of its player, input, weapon and follow-camera scripts that the game's scripts use.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	// 1000 is full health.
	public float hitPoints = 1000f;

	public void ApplyDamage(float damage, Transform attacker, bool isMelee)
	{
		hitPoints = hitPoints > damage ? hitPoints - damage : 0f;
	}
}

public class InputControl : MonoBehaviour
{
	public bool fireHold, jumpHold;
	public float moveX, moveY;

	// Lets go of every control that is held.
	public void resetAllControls()
	{
		fireHold = jumpHold = false;
		moveX = moveY = 0f;
	}
}

public class PlayerWeapons : MonoBehaviour
{
	public int firstWeapon;
	public int currentWeapon;

	void Start()
	{
		currentWeapon = firstWeapon;
	}
}

public class WeaponBehavior : MonoBehaviour
{
	public bool haveWeapon;
}

public class SmoothFollowCS : MonoBehaviour
{
	public Transform target;
	public float distance = 3f, height = 1f;

	// Follows the target from behind and above, facing it.
	void LateUpdate()
	{
		if (!target) return;
		transform.position = target.position - target.forward * distance + new Vector3(0f, height, 0f);
		transform.LookAt(target);
	}
}

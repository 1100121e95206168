using UnityEngine;

/// <summary>
/// Mission 1 only: stops and restarts the helicopter's and the player's movement scripts while the
/// game is paused, reviving or showing a cut-scene.
/// </summary>
public class Mission1HoMovePause : MonoBehaviour {

	public Behaviour heliMoveScript;
	public Behaviour playerMoveScript;

	public void disable_hoMove(){
		heliMoveScript.enabled = false;
		playerMoveScript.enabled = false;
	}

	public void enable_hoMove(){
		heliMoveScript.enabled = true;
		playerMoveScript.enabled = true;
	}
}

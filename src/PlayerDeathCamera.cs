using UnityEngine;

/// <summary>
/// Unparents the death camera at start so it keeps its place when the player object is deactivated.
/// </summary>
public class PlayerDeathCamera : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
}

using UnityEngine;

/// <summary>
/// Moves 5 units forward per frame, so speed depends on frame rate. It faces SparkTarget after each
/// move.
/// </summary>
public class SparkForce : MonoBehaviour 
{
	public Transform lookTarget;

	// Use this for initialization
	void Start () 
	{
		transform.parent =null;
		// Throws at start if no object named SparkTarget exists.
		lookTarget = GameObject.Find ("SparkTarget").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(0.0f,0.0f,5.0f);
	}
	
	void LateUpdate()
	{
		transform.LookAt(lookTarget);
	}
}

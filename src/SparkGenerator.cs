/*
 * Spawns bulletTrailPrefab once at Start as a child of this object, at its local origin with no
 * rotation.
 */
using UnityEngine;

public class SparkGenerator : MonoBehaviour 
{
	public GameObject bulletTrailPrefab;

	// Use this for initialization
	void Start () 
	{
		GameObject flash = Instantiate(bulletTrailPrefab, transform.position, transform.rotation);
		flash.transform.parent = gameObject.transform;
		flash.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		flash.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
	}


}

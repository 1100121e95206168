/*
 * Destroys its own GameObject destroyTime seconds after the component starts.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour {

	public float destroyTime;
	void Start () {
	
	Destroy(gameObject,destroyTime);
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class Gamplay : MonoBehaviour {
	
	public float time;
	
	
	public Text timetxt;

	void Start () {
		
		// Rounds last 60 seconds.
		time = 60;
	
	}
	
	
	void Update ()
	{
	
		time-= Time.deltaTime;
		
		timetxt.text = time.ToString();

		// From 1 second left onward, this runs every frame; Wait sets isGameOver to 1 3.5 seconds later.
		if(time<=1)
		{
			StartCoroutine(Wait());
		}
	}

	IEnumerator Wait () {
		
		yield return new WaitForSeconds(3.5f);

		PlayerPrefs.SetInt("isGameOver",1);
	}
	
}

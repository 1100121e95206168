/*
 * Fades a flash mesh out. The tint color is read from its material at Start, and its alpha then
 * drops by reductionRate per second until 0; for example, alpha 0.5 at rate 1 is gone after 0.5 s.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour 
{
	public Color muzzleFlashColor = new Color(1.0f,1.0f,1.0f,0.0f);
	public float reductionRate = 1.0f;


	void Awake()
	{

	}

	// Use this for initialization
	void Start () 
	{	
		muzzleFlashColor = gameObject.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(muzzleFlashColor.a >0.0f)
		{
			muzzleFlashColor.a -= reductionRate * Time.deltaTime;
			// Clamping holds the alpha at exactly 0, so the check above stops any further material
			// updates.
			if(muzzleFlashColor.a < 0.0f)
			{
				muzzleFlashColor.a=0.0f;
			}
			gameObject.GetComponent<MeshRenderer>().material.SetColor("_TintColor",muzzleFlashColor);
		}	
	}

	void instantiateBullet()
	{
	}
}

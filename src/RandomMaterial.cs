using UnityEngine;

public class RandomMaterial : MonoBehaviour {

	public  Material[] allMaterials;
	public  Material[] currentMaterial;
	// Use this for initialization
	void Start () 
	{
		currentMaterial = new Material[1];
		
		
		// Needs at least two entries in allMaterials. Index 1 replaces all of the renderer's
		// materials with one.
		currentMaterial[0] = allMaterials[1];
		gameObject.GetComponent<Renderer>().materials = currentMaterial;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class Hero_chod : MonoBehaviour {
 	public Vector3 iniPos;
	public GameObject hero;

	// Use this for initialization
	void Start () {
		iniPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps its own x and trails the hero 0.05 behind and 0.2 below.
		transform.position = new Vector3(transform.position.x, hero.transform.position.y - 0.2f, hero.transform.position.z - 0.05f);
	}
}

/*
 * Destroys its own object once its z drops below that of the sprzatacz object.
 */
using UnityEngine;

public class DrzewoA : MonoBehaviour {
	public GameObject sprzatacz;
	
	void Start () {
	}
	
	void Update () {
		if(transform.position.z < sprzatacz.transform.position.z) {
			Destroy(gameObject);
		}
	}
}

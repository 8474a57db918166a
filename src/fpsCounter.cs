using UnityEngine;

/// <summary>
/// Frames per second, counted over half-second intervals of real time; 0 until the first interval
/// ends.
/// </summary>
public class fpsCounter : MonoBehaviour {
	public float fps;
	float interval = 0.5f;
	float poczatek;
	int klatki;

	void Start () {
		poczatek = Time.realtimeSinceStartup;
	}

	void Update () {
		klatki++;
		float czas = Time.realtimeSinceStartup - poczatek;
		if (czas >= interval) {
			fps = klatki / czas;
			klatki = 0;
			poczatek = Time.realtimeSinceStartup;
		}
	}
}

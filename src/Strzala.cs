using UnityEngine;

/// <summary>
/// The arrow. Lec gives it its velocity v; from then it flies by v each second in world space until
/// an enemy stops it (zatrzymana). Dezaktywuj leaves it stuck where it is, able to hit nothing more.
/// </summary>
public class Strzala : MonoBehaviour {
	public Vector3 v;
	public bool zatrzymana;
	public AnimatedTextureUV animatedTexture;

	void Awake () {
		animatedTexture = GetComponent<AnimatedTextureUV>();
	}

	void Update () {
		if (!zatrzymana) {
			transform.Translate(v * Time.deltaTime, Space.World);
		}
	}

	public void Lec(Vector3 predkosc) {
		v = predkosc;
	}

	public void Dezaktywuj() {
		zatrzymana = true;
		GetComponent<Collider>().enabled = false;
	}
}

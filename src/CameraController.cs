/*
 * Places the camera between a lower and an upper preset according to the screen's physical width.
 * It keeps the camera's z at a fixed offset from the hero, orbits slowly once the hero has died,
 * and moves the camera through self-destroying Koroutyna clones. Awake picks CurrentPosition, then
 * Start lines up z and animates there.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public Hero hero;
	public float zinit;
    public Vector3 gornaPozycja, dolnaPozycja;
    public Vector3 CurrentPosition;
    public float ZoomLevel;
    public Koroutyna koroutyna;
	 
    void Awake() {
        float doWlasciwego = 1f;

        float dpi = Screen.dpi;
        float width = Screen.width;
        
        float minWidth = 1.96f;
        float maxWidth = 5.35f;
        // Screen.dpi reads 0 when it is unknown, which selects the lower preset.
        if (Screen.dpi == 0) {
            doWlasciwego = 0f;
        } else {
            // The width in inches is mapped from 1.96 to 5.35 onto 0 to 1; 720 px at 320 dpi is
            // 2.25 in, giving about 0.086.
            doWlasciwego = ( width / dpi - minWidth) / (maxWidth - minWidth);
        }

        if (doWlasciwego > 1f) {
            doWlasciwego = 1f;
        }
        if (doWlasciwego < 0f) {
            doWlasciwego = 0f;
        }

        gornaPozycja = new Vector3(0, 30, 3);
        dolnaPozycja = new Vector3(0, 20, 2);
        CurrentPosition = Vector3.Lerp(dolnaPozycja, gornaPozycja, doWlasciwego);
        // hero and its debug text must be assigned before Awake runs, or this line throws.
        hero.debug.text = "screen dpi: " + Screen.dpi + ", p = " + doWlasciwego;
        zinit = dolnaPozycja.z;
	}

	void Start () {
        gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, zinit + hero.gameObject.transform.position.z);
        DoDolu();
	}

	void LateUpdate () {
		// LateUpdate runs after Koroutyna's coroutine step, so this z wins and DoGory or DoDolu in
		// effect move only x and y.
		gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, zinit + hero.gameObject.transform.position.z);
        if (hero.skonal) {
            // Orbits about a point 10 units below the camera at 5.1 degrees per second.
            transform.RotateAround(new Vector3(transform.position.x, transform.position.y - 10, transform.position.z), Vector3.up, 5.1f * Time.deltaTime);
        }
        
	}

    public void Animacja(GameObject obj, Vector3 end, float czas, float opoznienie) {
        // Every call makes a new clone, and the clone destroys itself once it finishes.
        Koroutyna k = Instantiate(koroutyna) as Koroutyna;
        k.Animacja(obj, end, czas, opoznienie);
    }

	public void DoGory() {
        Animacja(gameObject, gornaPozycja, 5.0f, 0);
    }
	public void DoDolu() {
        Animacja(gameObject, CurrentPosition, 3.0f, 0);
    }

    
}

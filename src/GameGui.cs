/*
 * Draws the in-game HUD in 1200 by 1920 reference units stretched to the screen: a distance
 * readout, a pause button, and a pause or game-over panel. Pausing sets Time.timeScale to 0 and
 * starts this object's audio. The panel buttons set timeScale back to 1 and stop the audio. MENU
 * and QUIT also store the hero's z under "ostatniaPos" before loading "menu". isGameOver is set
 * from outside by Hero.
 */
using UnityEngine;

public class GameGui : MonoBehaviour {
    public Texture normalTex, poleTex;
	public GUIText debug;
	public int punkty;
	public float skala;
	private float horizRatio, vertRatio;
	public GUIStyle buttonyGuiStyle, poleGuiStyle;
	public bool isGameOver, isPaused;
    public GameObject hero;

	public int ReferenceWidth = 1200, ReferenceHeight = 1920;

	void Start () {
		ReferenceWidth = 1200;
		ReferenceHeight = 1920;
		
		skala = 0.7f;
		// The ratios are taken once, so a change in resolution after Start is not picked up.
		horizRatio = Screen.width / (float)ReferenceWidth;
		vertRatio = Screen.height / (float)ReferenceHeight;
		punkty = 0;
		isGameOver = false;
		audio.Stop();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI () {

		//Lepsze skalowanie do wszytskich rozdzielczosci
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(horizRatio, vertRatio, 1));



		if (isGameOver) {
			// Clicking the centred distance box on game over loads the menu without saving the
			// position.
			if(GUI.Button(new Rect(ReferenceWidth/2 - poleTex.width/2, ReferenceHeight/2 - poleTex.height/2, poleTex.width, poleTex.height), IleJardow(), poleGuiStyle)) {
				Application.LoadLevel("menu");
				isPaused = false;
				isGameOver = false;
				Time.timeScale = 1;
				audio.Stop();
 			}
			// The GAME OVER label is a button that only clears the flags and restores time.
			if(GUI.Button(new Rect(ReferenceWidth/2 - normalTex.width/2, 1100, normalTex.width, normalTex.height), "GAME OVER", buttonyGuiStyle)) {
				isPaused = false;
				isGameOver = false;
				Time.timeScale = 1;
				audio.Stop();
			}
			if(GUI.Button(new Rect(ReferenceWidth/2 - normalTex.width/2, 1240, normalTex.width, normalTex.height), "MENU", buttonyGuiStyle)) {
                PlayerPrefs.SetFloat("ostatniaPos", hero.transform.position.z);
				Application.LoadLevel("menu");
				isPaused = false;
				isGameOver = false;
				Time.timeScale = 1;
				audio.Stop();
			}
		}

		if(GUI.Button(new Rect(0,180, normalTex.width * skala, normalTex.height * skala), IleJardow(), buttonyGuiStyle)) {
		}

		// The pause button is hidden during game over, so both panels cannot be shown at once.
		if(!isGameOver && GUI.Button(new Rect(640,180, normalTex.width * skala, normalTex.height * skala), "pause", buttonyGuiStyle)) {
			isPaused = true;
			// With timeScale at 0, movement scaled by deltaTime stops, while OnGUI still runs and
			// takes clicks.
			Time.timeScale = 0;
			audio.Play();
		}
		if (isPaused) {
			if(GUI.Button(new Rect(ReferenceWidth/2 - poleTex.width/2, ReferenceHeight/2 - poleTex.height/2, poleTex.width, poleTex.height), IleJardow(), poleGuiStyle)) {
				isPaused = false;
				isGameOver = false;
				Time.timeScale = 1;
				audio.Stop();
 			}
			if(GUI.Button(new Rect(ReferenceWidth/2 - normalTex.width/2, 1100, normalTex.width, normalTex.height), "CONTINUE", buttonyGuiStyle)) {
				isPaused = false;
				isGameOver = false;
				Time.timeScale = 1;
				audio.Stop();
			}
			if(GUI.Button(new Rect(ReferenceWidth/2 - normalTex.width/2, 1240, normalTex.width, normalTex.height), "QUIT", buttonyGuiStyle)) {
				PlayerPrefs.SetFloat("ostatniaPos", hero.transform.position.z);
				Application.LoadLevel("menu");
				isPaused = false;
				isGameOver = false;
				Time.timeScale = 1;
				audio.Stop();
			}
		}

	}

	/// <summary>
	/// Truncates the hero's z; 0.9 gives "-", 1.7 gives "1 yard", 12.3 gives "12 yards", and
	/// negative values give "-".
	/// </summary>
	public string IleJardow() {
		int i = (int) hero.transform.position.z;
		string s = "-";
		if (i == 1) {
			s = i + " yard";
		}
		if (i > 1) {
			s = i + " yards";
		}
		return s;		
	}

	void OnMouseDown() {
	}

}

/*
 * Draws an IMGUI button with normalTex, scaled against a 1200 by 1920 reference screen, and swaps
 * a GUITexture between hoverTex and normalTex on mouse enter and exit. A mouse press on the
 * object's collider loads the "gra" scene.
 */
using UnityEngine;

public class ButtonStart : MonoBehaviour {
	public Texture2D normalTex;
	public Texture2D hoverTex;
	public float Scale;
	public float WidthScale, HeightScale;
	public int ReferenceWidth = 1200, ReferenceHeight = 1920;
	public int ScreenWidth = Screen.width, ScreenHeight = Screen.height;

	// Use this for initialization
	void Start () {
		ScreenWidth = Screen.width;
		ScreenHeight = Screen.height;
		WidthScale = (float) ScreenWidth / ReferenceWidth;
		HeightScale = (float) ScreenHeight / ReferenceHeight;
		// Taking the smaller ratio keeps the aspect; at 600 by 1920 the ratios are 0.5 and 1, so
		// Scale is 0.5.
		Scale = Mathf.Min(WidthScale, HeightScale);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		// The button's return value is ignored, so clicks on it do nothing.
		GUI.Button(new Rect(0, 1400*Scale, normalTex.width * Scale, normalTex.height * Scale), normalTex);
	}

	void OnMouseEnter() {
        guiTexture.texture = hoverTex;
	}

	void OnMouseExit() {
        guiTexture.texture = normalTex;
	}

	void OnMouseDown() {
		Application.LoadLevel("gra");
	}
}

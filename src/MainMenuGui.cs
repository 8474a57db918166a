/*
 * Shows a three-button main menu laid out in a 1200 by 1920 design space and scaled to the real
 * screen, and quits on Escape. START and RESUME both stop this object's audio and load the gra
 * scene. They differ only in the resume PlayerPrefs value, 0 or 1, that they store first.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGui : MonoBehaviour {

	public Texture normalTex;	

	public Vector3 v;
	

	public int designWidth = 1200;
	public int designHeight = 1920;
	private float horizRatio;
	private float vertRatio;
	
	public GUIStyle customGuiStyle;
	
	
	// Use this for initialization
	void Start () 
	{
		
		designWidth = 1200;
		designHeight = 1920;		
		// Computed once: on a 600 by 960 screen both ratios are 0.5, so the button at y 1400 draws
		// at y 700.
		horizRatio = (float)Screen.width/designWidth;
        vertRatio = (float)Screen.height/designHeight;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
			// Waits 0.5 s before quitting; the hero's saved position is left as it is.
			StartCoroutine(Quit());
		}
	}
	
  IEnumerator Quit() {
   yield return new WaitForSeconds(0.5f);
   Application.Quit();
}

	
	void OnGUI() {
		
				
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(horizRatio, vertRatio,1));
		
		
		if(GUI.Button(new Rect(0,1400,normalTex.width, normalTex.height),"START", customGuiStyle))
		{
		
			audio.Stop();
			PlayerPrefs.SetInt("resume",0);
			Application.LoadLevel("gra");		
		}
		
		if(GUI.Button(new Rect(0,1550,normalTex.width, normalTex.height),"RESUME", customGuiStyle))
		{
									
			
			audio.Stop();
			PlayerPrefs.SetInt("resume",1);
			Application.LoadLevel("gra");		
		}
		
		
		
		if(GUI.Button(new Rect(0,1700,normalTex.width, normalTex.height),"LIKE", customGuiStyle))
		{
			UniRate.Instance.PromptIfNetworkAvailable();
		}
		
	}
}

using UnityEngine;

public class Controller : MonoBehaviour {
	public GUIText debug;
	public Hero hero;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Forwards mouse input on this collider to the hero. The hero moves this object to layer 2 on
	/// death, which stops these events.
	/// </summary>
	void OnMouseDown() {
		debug.text = "napina";
		hero.OnMouseDownACH();
	}

	void OnMouseDrag() {
		hero.OnMouseDragACH();
	}

	void OnMouseUp() {
		hero.OnMouseUpACH();
	}
}

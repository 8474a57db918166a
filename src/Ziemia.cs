using UnityEngine;

/// <summary>
/// Carries no logic; both Unity callbacks are empty.
/// </summary>
public class Ziemia : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

/*
 * Spawns a batch of one enemy kind at this point when the scene starts. The kind comes from its
 * TextMesh text, and the batch size is random up to the hero's level. Points less than 12 units
 * ahead of the hero along z are deactivated in Start, and GenerujWrogow still runs in that same
 * call.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour 
{
	public Hero hero;
	public GameObject wrogowie;
	
	public WrogA wrogA;
	public WrogB wrogB;
	public WrogC wrogC;
	public WrogE wrogE;

	public GameObject sprzatacz;
	
	void Awake () 
	{
		// Only the marker is hidden; its TextMesh text is still read to pick the kind.
		renderer.enabled = false;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(transform.position.z < hero.transform.position.z+12) {
			this.gameObject.SetActive(false);
		}

		GenerujWrogow();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void GenerujWrogow()
	{
		TextMesh tm = (TextMesh)GetComponent(typeof(TextMesh));
		
		// The int overload excludes the upper bound: at level 3, n is 1, 2 or 3.
		int n = Random.Range(1, hero.level+1);

		// Text matching none of the four names spawns nothing.
		if(tm.text == "WrogA") {
			for(int i=1;i<=n;i++) {
				NowyWrogA();
			}
		}
		if(tm.text == "WrogB") {
			for(int i=1;i<=n;i++) {
				NowyWrogB();
			}
		}
		if(tm.text == "WrogC") {
			for(int i=1;i<=n;i++) {
				NowyWrogC();
			}
		}
		if(tm.text == "WrogE") {
			for(int i=1;i<=n;i++) {
				NowyWrogE();
			}
		}
	}
	
	public void NowyWrogA() {
			WrogA wrog = Instantiate(wrogA) as WrogA;
			LinkujAndAktywuj(wrog.gameObject);
	}
	
	public void NowyWrogB() {
			WrogB wrog = Instantiate(wrogB) as WrogB;
			LinkujAndAktywuj(wrog.gameObject);
	}
	
	public void NowyWrogC() {
			WrogC wrog = Instantiate(wrogC) as WrogC;
			LinkujAndAktywuj(wrog.gameObject);
	}
	
	public void NowyWrogE() {
			WrogE wrog = Instantiate(wrogE) as WrogE;
			LinkujAndAktywuj(wrog.gameObject);
	}
	
	/// <summary>
	/// Activation is explicit, so inactive templates still come out live at this point's position.
	/// </summary>
	public void LinkujAndAktywuj(GameObject wrog) 
	{
		wrog.transform.position = this.transform.position;
		wrog.SetActive(true);
	}
}

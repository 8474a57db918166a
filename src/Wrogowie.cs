/*
 * Spawns enemies of four kinds as children of this object, using a frame counter and a per-kind
 * period that follows a slow cosine of game time.
 */
using UnityEngine;

public class Wrogowie : MonoBehaviour 
{
	public WrogA wrogA;
	public WrogB wrogB;
	public WrogC wrogC;
	public WrogE wrogE;
	public Strzala strzala;
	
	public GameObject hero;
	
	public float czas;
	int rateWA;
	int rateWB;
	int rateWC;
	int rateWE;
	
	int r;
	
	// Use this for initialization
	void Start () 
	{
		czas = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		czas = Time.time;
		
		// At time 0, WrogE's period is cos(0)*2000+1 = 2001 frames; negative periods still work,
		// as r%p is 0 for multiples of p.
		rateWA = (int)(Mathf.Cos(2+czas/200)*2000)+1;
		rateWB = (int)(Mathf.Cos(3+czas/200)*2000)+1;
		rateWC = (int)(Mathf.Cos(1+czas/200)*2000)+1;
		rateWE = (int)(Mathf.Cos(0+czas/200)*2000)+1;
		
		r++;
		// The zero check skips a kind whose truncated cosine term is -1, avoiding division by
		// zero.
		if(rateWA!=0 && r%rateWA==0) {
			WrogA wa = Instantiate(wrogA) as WrogA;
			wa.transform.parent = this.transform;
			wa.gameObject.SetActive(true);
		}
		
		if(rateWB!=0 && r%rateWB==0) {
			WrogB wb = Instantiate(wrogB) as WrogB;
			wb.transform.parent = this.transform;
			wb.gameObject.SetActive(true);
		}
		
		if(rateWC!=0 && r%rateWC==0) {
			WrogC wc = Instantiate(wrogC) as WrogC;
			wc.transform.parent = this.transform;
		wc.gameObject.SetActive(true);
		}
		
		if(rateWE!=0 && r%rateWE==0) {
			WrogE we = Instantiate(wrogE) as WrogE;
			we.transform.parent = this.transform;
			we.gameObject.SetActive(true);
		}
		
	}
}

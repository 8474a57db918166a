/*
 * Runs one splitting enemy: it sleeps until it is less than 12 units ahead of the hero along z,
 * then walks a randomized zigzag of eight turn points relative to the hero, and dies 0.5 s after
 * an arrow hits it. A first-generation enemy leaves five smaller clones that resume the path two
 * points back. Update, NowyDir and OnTriggerEnter share turnIndex, target, dir and the hit and
 * death flags. Sleeping or dead enemies are reparented and deactivated once behind the sprzatacz
 * object.
 */
using UnityEngine;

public class WrogE : MonoBehaviour 
{
	public bool uspiony = true;
	
	public Hero hero;
	public GameObject wrogowie;
	public GameGui gui;
	public Vector3 v;
	
	public float speed;
	public Vector3 dir;
	public Vector3 target;
	
	public GUIText debug;
	
	/// <summary>
	/// dostal is set by an arrow hit and starts the dying timer; skonal marks death and stops
	/// movement and scoring.
	/// </summary>
	private bool dostal;
	private bool skonal;
	private float czasKonania = 0;
	private float czasKonaniaMax = 0.5f;
	private float czasOdZwrotu = 0;
	
	private Strzala strzala;
	
	public ParticleEmitter pemitter;
	
	public int life = 0;
	public int pokolenie;
	
	public int punkty = 1;
	
	public Vector3[] turnPoints;
	public int turnIndex = 0;
	public int zwrotyCount;

	public AnimatedTextureUV animatedTexture;
	public SoundContainer soundcontainer;
	public AudioSource aodglosy;
	public AudioSource akonanie;

	public GameObject sprzatacz;
	public Collider wrogCollider;
	
	public Combiner combiner;

	public GameObject strzaly;
	
	void Awake () 
	{
		zwrotyCount = 8;
		turnPoints = new Vector3[zwrotyCount];
		// Offsets from the hero, alternating x between +7 and -7 while z shrinks from 11 to 1, so
		// the path zigzags in toward the hero.
		turnPoints[0] = new Vector3(7f, 0, 11f);
		turnPoints[1] = new Vector3(-7f, 0, 9.5f);
		turnPoints[2] = new Vector3(7f, 0, 8f);
		turnPoints[3] = new Vector3(-7f, 0, 6.5f);
		turnPoints[4] = new Vector3(7f, 0, 5f);
		turnPoints[5] = new Vector3(-7f, 0, 3.5f);
		turnPoints[6] = new Vector3(7f, 0, 2f);
		turnPoints[7] = new Vector3(-7f, 0, 1f);
		
		// side mirrors the whole pattern with even odds, then each point is jittered by up to 1
		// unit in x and z.
		float side = -1;
		if(Random.Range(0f,1f)>=0.5f) {
			side = 1;
		}
		for(int i=0; i<zwrotyCount; i++) {
			turnPoints[i] = new Vector3(
				side*turnPoints[i].x+Random.Range(-1f,+1f),
				turnPoints[i].y,
				turnPoints[i].z+Random.Range(-1f,1f)
			);
		}
		turnIndex = 0;
		
		pokolenie = 1;
		
		speed = 1.5f+pokolenie+Random.Range(-1f,+1f);

		animatedTexture = (AnimatedTextureUV)this.GetComponent("AnimatedTextureUV");
		animatedTexture.fps = 0;

		// Needs at least two AudioSources, in component order: the first fades with distance and
		// is muted at death, the second plays on each arrow hit.
		AudioSource [] aodglosylist = this.GetComponents<AudioSource>();
		aodglosy = aodglosylist[0];
		aodglosy.Stop();
		akonanie = aodglosylist[1];
		akonanie.Stop();

		strzaly = new GameObject("strzaly");
		strzaly.transform.parent = this.transform;
	}
	// Use this for initialization
	void Start () 
	{
		dostal = false;
		skonal = false;
		life = 0;
		
		Vector3 newForward = Vector3.RotateTowards(transform.forward, dir, 2f, 0);
		transform.rotation = Quaternion.LookRotation(newForward);

		aodglosy.mute = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//cleaning
		if(skonal || uspiony) {
			// Only sleeping or dead enemies are culled; a live one behind the sprzatacz keeps
			// moving.
			if(transform.position.z < sprzatacz.transform.position.z) {
				transform.parent = hero.kontener.transform;
				this.gameObject.SetActive(false);
				return;
			}
		}

		if(uspiony) {
			if(transform.position.z-hero.transform.position.z < 12) {
				uspiony = false;
				if(hero.fpsCounter.fps < 20) {
					transform.parent = hero.kontener.transform;
					this.gameObject.SetActive(false);
					debug.text = "1 wrog opuszczony fps:"+hero.fpsCounter.fps;
					return;
				}

				// Starts at the current turn point, 0 after Awake, placed at the hero's z and at
				// height 1 but not offset by the hero's x.
				Vector3 ps = turnPoints[turnIndex]+new Vector3(0,1,hero.gameObject.transform.position.z);
				transform.position = ps;
				
				NowyDir();
				
				// Integer Random.Range gives -3 to 2, so generation 1 animates at 12 to 17 fps and
				// generation 2 at 27 to 32.
				animatedTexture.fps = pokolenie*15 + Random.Range(-3,3);
				
				aodglosy.Play();

			} else {
				return;
			}
		}

		life++;
		czasOdZwrotu += Time.deltaTime;
		
		//dostal strzale
		if(dostal && !skonal) {
			EmitHitBlood(this.transform.position);
			czasKonania += Time.deltaTime;
			if(czasKonania >= czasKonaniaMax) {
				if(pokolenie<2) {
					// Clones copy this collider's settings, so it is made a trigger again first,
					// letting the clones receive OnTriggerEnter from arrows.
					wrogCollider.isTrigger = true;
					
					// Instantiate copies the child hierarchy, so detaching the stuck arrows keeps
					// them out of all five clones; they are reattached afterward.
					strzaly.transform.parent = null;
					
					NowePokolenie();
					NowePokolenie();
					NowePokolenie();
					NowePokolenie();
					NowePokolenie();
					
					strzaly.transform.parent = this.transform;
				}
				
				animatedTexture.Skonal();

				skonal = true;
				transform.Translate(0,-0.4f,0);
				transform.position = new Vector3(transform.position.x, 0.4f, transform.position.z);
				EmitDeathBlood(this.transform.position);

				// Runs once, since skonal now blocks this branch; disabling the collider stops
				// further hits.
				gui.punkty += punkty;
				aodglosy.mute = true;
				
				wrogCollider.enabled = false;
			}
		}
		
		if(!skonal) {
			transform.Translate(transform.forward*speed*Time.deltaTime, Space.World);
			
			Vector3 newForward = Vector3.RotateTowards(transform.forward, dir, 10f, 0);
			newForward = new Vector3(newForward.x, 0, newForward.z);
			transform.rotation = Quaternion.LookRotation(newForward);
	
			// Linear falloff: full volume at the hero, 0.5 at 6.5 units, 0 at 13.
			aodglosy.volume = 1-(Vector3.Distance(this.transform.position, hero.transform.position)/13);
			
			Debug.DrawLine(this.transform.position, target, Color.red);
	
			if(Vector3.Distance(this.transform.position, target) < 1 || czasOdZwrotu >= 6) {
				NowyDir();
			}
	
			EmitWalkBlood(this.transform.position);
		}
	}
	
	public void NowePokolenie() 
	{
		// Instantiate runs the clone's Awake at once, resetting pokolenie, turnIndex and its turn
		// points, so the fields below are set afterward.
		WrogE nowy = Instantiate(this) as WrogE;
		nowy.gameObject.SetActive(true);
		nowy.transform.localScale = new Vector3(this.transform.localScale.x/1.5f, this.transform.localScale.y, this.transform.localScale.z/1.5f);
		nowy.transform.position = this.transform.position;
		nowy.pokolenie = pokolenie+1;
		nowy.dostal = false;
		nowy.animatedTexture.fps = nowy.pokolenie*15 + Random.Range(-3,3);
		// pokolenie/2 is integer division: generation 2 gives 1+1 plus jitter, a speed of 1 to 3.
		nowy.speed = 1+nowy.pokolenie/2+Random.Range(-1f,+1f);
		
		// A parent at point 5 gives the clone point 3, and NowyDir then aims it at point 4; at
		// point 2 or earlier the clone keeps 0 from Awake.
		if(turnIndex > 2) {
			nowy.turnIndex = turnIndex-2;
		}
		nowy.NowyDir();
	}
	
	public void NowyDir() 
	{
		czasOdZwrotu = 0;
		// Past the last turn point the target is a random spot within 2 units of the hero's x and
		// z; otherwise it is the next point, offset by the hero's current position.
		if(turnIndex >= zwrotyCount-1) {
			target = new Vector3(hero.gameObject.transform.position.x+Random.Range(-2f,2f), 1.6f, hero.gameObject.transform.position.z+Random.Range(-2f,2f));
		} else {
			turnIndex++;
			target = new Vector3(turnPoints[turnIndex].x+hero.transform.position.x, 1.6f, turnPoints[turnIndex].z+hero.transform.position.z);
		}
		
		dir = new Vector3((target.x-this.transform.position.x)/10f, 0, (target.z-this.transform.position.z)/10f);
		if(dir.x < 0) {
			this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y, -Mathf.Abs(this.transform.localScale.z));
		} else {
			this.transform.localScale = new Vector3(-Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y, -Mathf.Abs(this.transform.localScale.z));
		}
		
		EmitHitBlood(this.transform.position);
		EmitTurnBlood(this.transform.position);
		

	}	
	void OnTriggerEnter(Collider st)
	{
		// Accepts any tag starting with strzala; the length check keeps Substring from throwing on
		// shorter tags.
		if(st.gameObject.tag.Length >=7 && st.gameObject.tag.Substring(0, 7)=="strzala") {
			
			akonanie.mute = false;
			akonanie.Play();

			strzala = (Strzala)st.GetComponent(typeof(Strzala));
			
			strzala.zatrzymana = true;
			dostal = true;
			czasKonania = 0;
			animatedTexture.fps = 40;
			speed = speed/2;
			
			BoxCollider box = strzala.GetComponent<BoxCollider>();
			Vector3 worldPositionCenter = strzala.transform.TransformPoint(box.center);
			
			transform.Translate(strzala.v/2*Time.deltaTime, Space.World);
			
			// Pulls the arrow's box centre 1/2.2 of the way toward this enemy's origin and lifts
			// it 0.2, so it looks embedded.
			strzala.transform.position += (transform.position - worldPositionCenter)/2.2f + new Vector3(0, 0.2f, 0);
			
			var localToWorld = strzala.transform.localToWorldMatrix;
			// mtrx maps the arrow's local space into this enemy's; its column lengths give scale,
			// columns 2 and 1 the rotation and column 3 the position, so the arrow keeps its world
			// pose once parented.
			var mtrx = transform.worldToLocalMatrix * localToWorld;
			
			strzala.transform.parent = transform;
			strzala.transform.localScale = new Vector3(
				mtrx.GetColumn(0).magnitude,
				mtrx.GetColumn(1).magnitude,
				mtrx.GetColumn(2).magnitude
			);
			strzala.transform.localRotation = Quaternion.LookRotation(
				mtrx.GetColumn(2),
				mtrx.GetColumn(1)
			);
			
			strzala.transform.localPosition = mtrx.GetColumn(3);
			
			strzala.transform.parent = strzaly.transform;
			
			strzala.animatedTexture.SetSpriteAnimation(2);
			
			debug.text = "HIT!!!   ";
			
			EmitHitBlood(strzala.transform.position);
			
			strzala.Dezaktywuj();
			
			//zmiana kolidera
			wrogCollider.isTrigger = false;
			
			if(turnIndex > 0) {
				NowyDir();
			}

		}
	}
	
	public void EmitHitBlood(Vector3 p) 
	{
		if(hero.fpsCounter.fps<25) {
			return;
		}
		
		float range = 0.25f;
		
		Vector3 spawn = p+new Vector3(0,0.2f,0);
		
		for(int i = 0; i < 1; ++i) {
			Vector3 velocity = new Vector3(Random.Range(-range,+range),0,Random.Range(-range,+range));
			
			pemitter.Emit(spawn, velocity, 0.2f, 1, Color.yellow);
		}
	}
	
	public void EmitDeathBlood(Vector3 p) 
	{
		if(hero.fpsCounter.fps<25) {
			return;
		}
		
		float range = 0.15f;
		
		Vector3 spawn = p+new Vector3(0,-0.2f,0);
		
		for(int i = 0; i < 10; ++i) {
			Vector3 velocity = new Vector3(Random.Range(-range,+range),0,Random.Range(-range,+range));
			
			pemitter.Emit(spawn, velocity, 0.2f, 10, Color.yellow);
		}
	}
	
	public void EmitWalkBlood(Vector3 p) 
	{
		if(hero.fpsCounter.fps<25) {
			return;
		}
		
		float range = 1.15f;
		
		Vector3 spawn = p+new Vector3(Random.Range(-1f,+1f),-0.2f,Random.Range(-0.5f,+0.5f));
		
		for(int i = 0; i < 20; ++i) {
			Vector3 velocity = new Vector3(Random.Range(-range,+range),0,Random.Range(-range,+range));
			
			pemitter.Emit(spawn, velocity/2, 0.05f, 1, Color.yellow);
		}
	}
	
	public void EmitTurnBlood(Vector3 p) 
	{
		if(hero.fpsCounter.fps<25) {
			return;
		}
		
		float range = 1.5f;
		
		Vector3 spawn = p+new Vector3(Random.Range(-1f,+1f),-0.2f,Random.Range(-0.5f,+0.5f));
		
		for(int i = 0; i < 30; ++i) {
			Vector3 velocity = new Vector3(Random.Range(-range,+range),0,Random.Range(-range,+range));
			
			pemitter.Emit(spawn, velocity/4, 0.1f, 2, Color.yellow);
		}
	}
}

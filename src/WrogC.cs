/*
 * Runs a flying enemy with a shadow child: Awake builds ten waypoint offsets from the hero,
 * mirrored to one side at random and jittered, and clones a shadow 2.6 units below. Once within 12
 * units of the hero on z, it appears at the first waypoint, steers to each in turn and finally to
 * the hero. A strzala-tagged hit veers and sinks it for one second; then it lands at height 0.4,
 * scores and hides the shadow.
 */
using UnityEngine;

public class WrogC : MonoBehaviour {

public Hero hero;
public GameGui gui;

public Vector3 v;
public float speed;
public Vector3 dir;
public GUIText debug;

private bool dostal = false;
private bool skonal = false;
private float czasKonania;
private float czasOdZwrotu;

private Strzala strzala;
public ParticleEmitter pemitter;
public int life;

public Vector3[] zwroty;
public int zwrot;
public int zwrotyCount;
public AnimatedTextureUV animatedTexture;
public AnimatedTextureUV cienAnimatedTexture;

public SoundContainer soundcontainer;
public GameObject wrogCcien;
public AudioSource aodglosy;
public AudioSource akonanie;

public Vector3 target;

public bool uspiony = true;
public GameObject sprzatacz;

public Collider wrogCollider;
public Combiner combiner;
public Combiner combinerCien;

private float czasKonaniaMax = 1f;
public int punkty = 1;



void Awake()
{
zwrotyCount = 10;
zwroty = new Vector3[zwrotyCount];
zwroty[0] = new Vector3(2,4,-5);
zwroty[1] = new Vector3(3,4,10);
zwroty[2] = new Vector3(-3,4,1);
zwroty[3] = new Vector3(-3,4,10);
zwroty[4] = new Vector3(2,4,1);
zwroty[5] = new Vector3(3,4,10);
zwroty[6] = new Vector3(-2,4,1);
zwroty[7] = new Vector3(-3,4,10);
zwroty[8] = new Vector3(2,4,1);
zwroty[9] = new Vector3(2,4,10);

// Every waypoint x is multiplied by f, so all mirror together, then x and z get up to ±1 jitter;
// with f -1, (2,4,-5) becomes about (-2±1, 4, -5±1).
float f = -1.0f;
if (Random.Range(0.0f,1.0f)>=0.5)
	{
	f = 1.0f;
	}
for (int i=0;i<zwrotyCount;i++)
	{
	zwroty[i] = new Vector3(f*zwroty[i].x + Random.Range(-1.0f,1.0f), zwroty[i].y, zwroty[i].z + Random.Range(-1.0f,1.0f)); 
	}


zwrot = 0;
speed = 3.3f+Random.Range(-1.0f,1.0f);
target = new Vector3(zwroty[zwrot].x + hero.transform.position.x, transform.position.y , zwroty[zwrot].z + hero.transform.position.z);
dir = new Vector3((target.x-transform.position.x)/10, 0, (target.z-transform.position.z)/10);
pemitter = gameObject.GetComponent<ParticleEmitter>();
animatedTexture = (AnimatedTextureUV)GetComponent("AnimatedTextureUV");
animatedTexture.fps = 0;
AudioSource[] audios = GetComponents<AudioSource>();
aodglosy = audios[0];
aodglosy.Stop();
akonanie = audios[1];
akonanie.Stop();

// Replaces the assigned prefab reference with its clone, so wrogCcien from here on is the live
// shadow, parented so it follows this enemy.
wrogCcien = Instantiate (wrogCcien) as GameObject;
wrogCcien.transform.position = transform.position;
wrogCcien.transform.localScale = transform.localScale;
wrogCcien.transform.localRotation = transform.localRotation;
wrogCcien.transform.position += new Vector3(0,-2.6f,0);
wrogCcien.transform.parent = transform;
wrogCcien.gameObject.SetActive(true);
cienAnimatedTexture = (AnimatedTextureUV)wrogCcien.GetComponent(typeof(AnimatedTextureUV));
cienAnimatedTexture.fps = 0;
}

void Start()
{
dostal = false;
skonal=false;
life=0;
// Faces world forward; a 5-radian step exceeds any possible angle, so the rotation always reaches
// it.
Vector3 ndir = Vector3.RotateTowards(transform.forward, Vector3.forward, 5, 0);
transform.rotation = Quaternion.LookRotation(ndir);
aodglosy.mute = false;
}

void Update()
{
if (skonal || uspiony) if (transform.position.z < sprzatacz.transform.position.z)
	{
	transform.parent = hero.kontener.transform;
	wrogCcien.transform.parent = hero.kontener.transform;
	gameObject.SetActive(false);
	wrogCcien.gameObject.SetActive(false);
	return;
	}
if (uspiony)
{
if (transform.position.z-hero.transform.position.z < 12) uspiony = false;
else return;
if (hero.fpsCounter.fps<20)
	{
	transform.parent = hero.kontener.transform;
	wrogCcien.transform.parent = hero.kontener.transform;
	gameObject.SetActive(false);
	wrogCcien.gameObject.SetActive(false);
	debug.text = "1 wrog opuszczony fps:"+hero.fpsCounter.fps;
	return;
	}
// Appears at the waypoint's x and y, with its z offset added to the hero's z.
Vector3 pozycja = zwroty[zwrot] + new Vector3(0, 0, hero.gameObject.transform.position.z);
transform.position = pozycja;
// Integer Random.Range excludes 3, so fps is 10 to 15; the shadow copies it.
animatedTexture.fps = 13+Random.Range(-3,3);
cienAnimatedTexture.fps = animatedTexture.fps;
aodglosy.Play();
}

life++;
czasOdZwrotu+= Time.deltaTime;
// The reach test is in 3D against waypoint plus hero position; after 5 seconds the waypoint
// advances even if it was not reached.
if (Vector3.Distance(transform.position, zwroty[zwrot] + hero.transform.position)<2 || czasOdZwrotu>=5)
	{
	debug.text = "zwrot";
	czasOdZwrotu = 0;
	// Past the last waypoint, target is the hero's current x and z at this enemy's height.
	if (zwrot>=zwrotyCount-1)
		{
		target = new Vector3(hero.gameObject.transform.position.x, transform.position.y, hero.gameObject.transform.position.z);
		}
	else {
		zwrot++;
		target = new Vector3(zwroty[zwrot].x + hero.transform.position.x, transform.position.y , zwroty[zwrot].z + hero.transform.position.z);
		}

	
	dir = new Vector3((target.x-transform.position.x)/10, 0, (target.z-transform.position.z)/10);
	}
Debug.DrawLine(transform.position,target,Color.red);

if (dostal && !skonal)
{
// While dying it sinks 0.017 per frame and moves the shadow the opposite way in its own space,
// emitting one particle each frame.
transform.Translate(new Vector3(0,-0.017f,0));
wrogCcien.transform.Translate(new Vector3(0,0.017f,0));
Krew1(transform.position);
czasKonania+=Time.deltaTime;
if (czasKonania>=czasKonaniaMax)
	{
	animatedTexture.Skonal();
	skonal =true;
	transform.Translate(0 , -0.6f, 0);
	transform.position = new Vector3(transform.position.x,0.4f,transform.position.z);
	Krew2(transform.position);
	gui.punkty += punkty;
	aodglosy.mute = true;
	wrogCcien.gameObject.SetActive(false);
	wrogCollider.enabled = false;
	}
}

if (!skonal)
	{
	transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);	 
	// dir is built with y 0, so no flattening is done here; the turn step is 0.01 to 0.02 radians
	// times speed.
	Vector3 ndir = Vector3.RotateTowards(transform.forward, dir, Random.Range(0.01f, 0.02f)*speed, 0);
	transform.rotation = Quaternion.LookRotation(ndir);

	aodglosy.volume = 1-Vector3.Distance(transform.position, hero.transform.position)/13;
	}
}

void OnTriggerEnter(Collider st)
{
if (st.gameObject.tag.Length>=7)
if (st.gameObject.tag.Substring(0,7) == "strzala" )
	{
	akonanie.mute = false;
	akonanie.Play();
	strzala = (Strzala)st.GetComponent(typeof(Strzala));
	strzala.zatrzymana = true;
	
	dostal = true;
	czasKonania = 0;
	animatedTexture.fps = 40;
	// f ends in [-1, -0.5] or [0.5, 2), because values within 0.5 of zero get 1.5 added. A
	// positive step turns dir toward transform.right, capped at 90 degrees; a negative one turns
	// it away, to the left. Speed is kept, so the enemy veers off while dying.
	float f = Random.Range(-1.0f,1.0f);
	if (Mathf.Abs(f) < 0.5) f = f + 1.5f;
	dir = Vector3.RotateTowards(transform.forward, transform.right, f, 0);


BoxCollider co = strzala.GetComponent<BoxCollider>();
Vector3 center = strzala.transform.TransformPoint(co.center);

// This enemy moves by the full strzala.v step, and the hit object is pulled five sixths of the way
// toward it, plus 1 up.
transform.Translate(strzala.v  * Time.deltaTime);
strzala.transform.position += (transform.position-center)/1.2f+new Vector3(0,1,0);

Matrix4x4 thismatrix = strzala.transform.localToWorldMatrix;
Matrix4x4 othermatrix = transform.worldToLocalMatrix * thismatrix;
strzala.transform.parent = transform;

strzala.transform.localScale = new Vector3
(
othermatrix.GetColumn(0).magnitude,
othermatrix.GetColumn(1).magnitude,
othermatrix.GetColumn(2).magnitude
);

strzala.transform.localRotation = Quaternion.LookRotation			(
			othermatrix.GetColumn(2),
			othermatrix.GetColumn(1)
			);

strzala.transform.localPosition = othermatrix.GetColumn(3);
	

strzala.animatedTexture.SetSpriteAnimation(2);

debug.text = "HIT!!!   ";

Krew1(strzala.transform.position);
strzala.Dezaktywuj();


wrogCollider.isTrigger = false;
	}
}

public void Krew1(Vector3 p)
{
if (hero.fpsCounter.fps<25) return;
float range = 0.25f;
Vector3 position = p + new Vector3(0,1,0);
// One particle per call; while dying this runs every frame.
for (int i=0;i<1;i++)
	{
	Vector3 velocity = new Vector3(Random.Range(-range,range), 0, Random.Range(-range,range));
	pemitter.Emit(position , velocity , 0.2f, 1, Color.yellow);
	}
}
public void Krew2(Vector3 p)
{
if (hero.fpsCounter.fps<25) return;
float range = 0.15f;
// Emits ten particles 0.2 below p with energy 10, unless under 25 fps.
Vector3 position = p + new Vector3(0,-0.2f,0);
for (int i=0;i<10;i++)
	{
	Vector3 velocity = new Vector3(Random.Range(-range,range), 0, Random.Range(-range,range));
	pemitter.Emit(position , velocity , 0.2f, 10, Color.yellow);
	}
}
}

/*
 * Drives one enemy through the same lifecycle as WrogA, with three heading thresholds at 3, 6 and
 * 9 seconds of life. It sleeps until near the hero, respawns ahead at a random x and steers toward
 * dir. On a strzala-tagged hit it is slowed and given the hit object, and one second later it is
 * marked skonal and scored. Start keeps the full look rotation, and particles spawn at the
 * attached object's collider center.
 */
using UnityEngine;

public class WrogB : MonoBehaviour {

public Hero hero;
public GameGui gui;

public Vector3 v;
public float speed;
public Vector3 dir;
public GUIText debug;

private bool dostal = false;
private bool skonal = false;
private float czasKonania;

private Strzala strzala;
public ParticleEmitter pemitter;
public float life;

public float[] zwroty;
public int zwrot;
public int zwrotyCount;
public AnimatedTextureUV animatedTexture;

public SoundContainer soundcontainer;
public AudioSource aodglosy;
public AudioSource akonanie;

public bool uspiony = true;
public GameObject sprzatacz;

public Collider wrogCollider;
public Combiner combiner;

private float czasKonaniaMax = 1f;
public int punkty = 1;

void Awake()
{
speed = 0.8f;
dir = (hero.gameObject.transform.position - transform.position)/10;

zwrotyCount = 3;
zwroty = new float[zwrotyCount];
zwroty[0] = 3;
zwroty[1] = 6;
zwroty[2] = 9;
zwrot=0;

pemitter = gameObject.GetComponent<ParticleEmitter>();
animatedTexture = (AnimatedTextureUV)GetComponent("AnimatedTextureUV");
animatedTexture.fps = 0;
AudioSource[] audios = GetComponents<AudioSource>();
aodglosy = audios[0];
aodglosy.Stop();
akonanie = audios[1];
akonanie.Stop();
}

void Start()
{
dostal = false;
skonal=false;
life=0;
Vector3 ndir = Vector3.RotateTowards(transform.forward, dir, 2, 0);
transform.rotation = Quaternion.LookRotation(ndir);
}

void Update()
{
// Parked under hero.kontener and deactivated once behind sprzatacz, but only while skonal or
// uspiony.
if (skonal || uspiony) if (transform.position.z < sprzatacz.transform.position.z)
	{
	transform.parent = hero.kontener.transform;
	gameObject.SetActive(false);
	return;
	}
if (uspiony)
{
// Wakes when the z gap to the hero drops under 12; until then Update does nothing else.
if (transform.position.z-hero.transform.position.z < 12) uspiony = false;
else return;
if (hero.fpsCounter.fps<20)
	{
	transform.parent = hero.kontener.transform;
	gameObject.SetActive(false);
	debug.text = "1 wrog opuszczony fps:"+hero.fpsCounter.fps;
	return;
	}
// Respawns at x in [-10, 10], height 1, 13 units ahead of the hero.
Vector3 pozycja = new Vector3 (Random.Range(-10.0f,10.0f), 1, hero.gameObject.transform.position.z+13);
transform.position =  pozycja;
animatedTexture.fps = 15;
}

life = life + Time.deltaTime;
// From 9 seconds on the last entry keeps matching, so dir is recomputed toward the hero's current
// x and z every frame.
if (life>=zwroty[zwrot])
	{
	dir = new Vector3(Random.Range(-3.0f, 3.0f), 0.0f, -1.0f);
	if (zwrot==zwrotyCount-1)
		{
	Vector3 target = new Vector3(hero.gameObject.transform.position.x, transform.position.y, hero.gameObject.transform.position.z);
	dir = (target-transform.position)/10;
		}
	else zwrot++;
	}


if (dostal&&!skonal)
{
czasKonania+=Time.deltaTime;
// czasKonaniaMax of 1 second after the hit, the enemy drops 0.4, scores and stops colliding.
if (czasKonania>=czasKonaniaMax)
	{
	animatedTexture.Skonal();
	skonal =true;
	transform.Translate(0, -0.4f, 0);
	gui.punkty += punkty;
	aodglosy.mute = true;
	wrogCollider.enabled = false;
	}
}

if (!skonal)
	{
	transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);	 
	Vector3 ndir = Vector3.RotateTowards(transform.forward, dir, Random.Range(0.01f, 0.03f)*speed, 0);
	ndir = new Vector3(ndir.x,0,ndir.z);
	transform.rotation = Quaternion.LookRotation(ndir);

	// Volume falls linearly with distance: 1 at the hero, 0.5 at 6.5 units, 0 at 13.
	aodglosy.volume = 1-Vector3.Distance(transform.position, hero.transform.position)/13;
	}
}

void OnTriggerEnter(Collider st)
{
if (st.gameObject.tag.Length>=7)
if (st.gameObject.tag.Substring(0,7) == "strzala")
	{
	akonanie.mute = false;
	akonanie.Play();
	strzala = (Strzala)st.GetComponent(typeof(Strzala));
	strzala.zatrzymana = true;
	
	dostal = true;
	czasKonania = 0;
	// Speed 0.8 becomes 0.08, which also slows turning, since the turn step is scaled by speed.
	speed = speed/10;
	animatedTexture.fps = 2;

BoxCollider co = strzala.GetComponent<BoxCollider>();
Vector3 center = strzala.transform.TransformPoint(co.center);
strzala.transform.position += (transform.position-center)/1.5f+new Vector3(0,0.2f,0);

transform.Translate(strzala.v/2 * Time.deltaTime);

Matrix4x4 thismatrix = strzala.transform.localToWorldMatrix;
Matrix4x4 othermatrix = transform.worldToLocalMatrix * thismatrix;
strzala.transform.parent = transform;

strzala.transform.localScale = new Vector3
(
othermatrix.GetColumn(0).magnitude,
othermatrix.GetColumn(1).magnitude,
othermatrix.GetColumn(2).magnitude
);

strzala.transform.localRotation = Quaternion.LookRotation (othermatrix.GetColumn(2),othermatrix.GetColumn(1));
strzala.transform.localPosition = othermatrix.GetColumn(3);
	

strzala.animatedTexture.SetSpriteAnimation(2);

debug.text = "HIT!!!   ";


// Recomputed after the reparenting so the particles start at the collider center's final position.
center = strzala.transform.TransformPoint(co.center);
Krew(center);


strzala.Dezaktywuj();


// From here on only a trigger on the other collider can call this method again.
wrogCollider.isTrigger = false;
	}
}

public void Krew(Vector3 p)
{
// Below 25 fps no particles are emitted; otherwise each call emits twenty.
if (hero.fpsCounter.fps<25) return;
float range = 0.15f;
Vector3 position = p + new Vector3(0,1,0);
for (int i=0;i<10;i++)
	{
	Vector3 velocity = new Vector3(Random.Range(-range,range), 0, Random.Range(-range,range));
	pemitter.Emit(position , velocity , 0.2f, 1, Color.yellow);
	}
position = p + new Vector3(0,-1,0);
for (int i=0;i<10;i++)
	{
	Vector3 velocity = new Vector3(Random.Range(-range,range), 0, Random.Range(-range,range));
	pemitter.Emit(position , velocity , 0.2f, 10f, Color.yellow);
	}
}
}

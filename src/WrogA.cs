/*
 * Runs one enemy per frame: asleep until it is within 12 units ahead of the hero on z, it then
 * reappears 13 units ahead at a random x, walks forward and steers toward dir. dir is re-rolled at
 * each life threshold in zwroty and finally aimed at the hero. A strzala-tagged trigger attaches
 * the hit object and slows the enemy; one second later skonal stops it and adds punkty to
 * gui.punkty.
 */
using UnityEngine;

public class WrogA : MonoBehaviour {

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

/// <summary>
/// Needs hero assigned and two AudioSource components: the first is distance-scaled and muted at
/// death, the second plays on a hit.
/// </summary>
void Awake()
{
speed = 0.8f;
dir = (hero.gameObject.transform.position - transform.position)/10;

zwrotyCount = 6;
zwroty = new float[zwrotyCount];
zwroty[0] = 3;
zwroty[1] = 6;
zwroty[2] = 9;
zwroty[3] = 10;
zwroty[4] = 13;
zwroty[5] = 15;
zwrot=0;

pemitter = gameObject.GetComponent<ParticleEmitter>();
animatedTexture = (AnimatedTextureUV)GetComponent("AnimatedTextureUV");
animatedTexture.fps = 0;
AudioSource[] audios = GetComponents<AudioSource>();
aodglosy = audios[0];
aodglosy.Stop();
akonanie = audios[1];
akonanie.Stop();
uspiony = true;
}

void Start()
{
dostal = false;
skonal=false;
life=0;
Vector3 ndir = Vector3.RotateTowards(transform.up, dir, 2, 0);
transform.rotation = Quaternion.LookRotation(ndir);
transform.rotation = Quaternion.Euler(new Vector3(90, transform.eulerAngles.y, transform.eulerAngles.z));
}

void Update()
{
// Only skonal or uspiony objects are culled here; a living, moving enemy behind sprzatacz stays
// active.
if (skonal || uspiony) if (transform.position.z < sprzatacz.transform.position.z)
	{

	transform.parent = hero.kontener.transform;
	gameObject.SetActive(false);
	return;
	}
if (uspiony)
{
if (transform.position.z-hero.transform.position.z < 12) uspiony = false;
else return;
if (hero.fpsCounter.fps<20)
	{
	transform.parent = hero.kontener.transform;
	gameObject.SetActive(false);
	debug.text = "1 wrog opuszczony fps:"+hero.fpsCounter.fps;
	return;
	}
Vector3 pozycja = new Vector3 (Random.Range(-10.0f,10.0f), 1, hero.gameObject.transform.position.z+13);
transform.position =  pozycja;
animatedTexture.fps = 11;
}

life = life + Time.deltaTime;
// With life 6.2 and zwrot 1, dir gets a random x in [-3, 3] and z -1, and zwrot becomes 2; at the
// last entry the check stays true, so dir follows the hero each frame.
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
	// Turns at most 0.01 to 0.03 radians times speed per frame, which is 0.008 to 0.024 at speed
	// 0.8.
	Vector3 ndir = Vector3.RotateTowards(transform.forward, dir, Random.Range(0.01f, 0.03f)*speed, 0);
	ndir = new Vector3(ndir.x,0,ndir.z);
	transform.rotation = Quaternion.LookRotation(ndir);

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
	speed = speed/10;
	animatedTexture.fps = 2;

BoxCollider co = strzala.GetComponent<BoxCollider>();
Vector3 center = strzala.transform.TransformPoint(co.center);
strzala.transform.position += (transform.position-center)/1.5f+new Vector3(0,0.2f,0);

transform.Translate(strzala.v/2 * Time.deltaTime);

Matrix4x4 thismatrix = strzala.transform.localToWorldMatrix;
// Expresses the hit object's pose in this enemy's space so its scale, rotation and position can be
// reapplied as local values after reparenting.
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

Krew(strzala.transform.position);


strzala.Dezaktywuj();


// Once the hit is handled this collider stops acting as a trigger; further trigger events need the
// other collider to be one.
wrogCollider.isTrigger = false;
	}
}

public void Krew(Vector3 p)
{
// Skipped below 25 fps; otherwise emits ten particles one unit above p and ten below, with
// horizontal speed up to 0.15.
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

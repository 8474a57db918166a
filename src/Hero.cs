/*
 * Drives the player character. It walks forward every frame, advances the level and terrain at
 * fixed z intervals, and turns mouse down, drag and release (forwarded by Controller through the
 * ACH methods) into drawing and firing an arrow. Touching an enemy trigger kills it. Death state
 * is shared: skonal is read by CameraController, and GameGui.isGameOver, the sprite's Skonal and
 * the camera's DoGory are set from here. Awake restores a saved position when the "resume" pref is
 * 1.
 */
using UnityEngine;
using System.Collections;

public class Hero : MonoBehaviour {
	public GUIText debug;
	
	public bool napina;



    //zmienne do strzelenia strzalą
    public Vector2 MouseStartPosition, MouseCurrentPosition;
    public Vector3 Position;
    public Strzala ArrowPrefab;
	private Strzala clone;
    
    public Vector3 MoveVelocity;
    public Vector3 dir;
    public Vector3 DragVector;//wektor przesun mysza
    public Vector3 strzalaIniPos;
    public Vector3 ArrowStartLocalPosition;

    public GameGui GuiGame;
    public bool skonal;

    public ParticleEmitter pemitter;

    public GameObject Legs;
    public GameObject teren;
    public GameObject pozycjeWrogow;
    public GameObject trup;
    public GameObject kontroler;
    
    public AnimatedTextureUV animatedTexture;
    public AudioSource anapinanie, akonanie;

    private static float ostatniaPos;
    public int level;
    public float dlugoscTerenu;
    public CameraController kamera;
    public fpsCounter fpsCounter;
    public GameObject sprzatacz;
    
    public GameObject kontener;

    
    
	void Awake() {
        // Receives a fresh empty container, which Update replaces on each level change.
        kontener = new GameObject("Kontener");
        skonal = false;
        MoveVelocity = new Vector3(0, 0, 0.3f);
        dir = new Vector3(0, 0, -1);
        strzalaIniPos = new Vector3(-0.1f, 0.2f, -1.95f);
        pemitter = gameObject.GetComponent<ParticleEmitter>();
        animatedTexture = (AnimatedTextureUV) GetComponent("AnimatedTextureUV");

        // The object needs at least two AudioSources: the first is the bow draw and the second is
        // death.
        AudioSource[] auds = GetComponents<AudioSource>();
        anapinanie = auds[0];
        anapinanie.Stop();
        akonanie = auds[1];
        akonanie.Stop();

        level = 1;
        dlugoscTerenu = 130;
        // skip is always false here, so the block runs only when the "resume" pref equals 1.
        bool skip = false;
        if (PlayerPrefs.GetInt("resume") == 1 || skip) {
            float zapisanaPozycja = PlayerPrefs.GetFloat("ostatniaPos");
            if (skip) {
                zapisanaPozycja = 225f;
            }
            debug.text = "RESUME - POPRZEDNIA POZYCJA: " + zapisanaPozycja;

            // For example, a saved z of 300 puts the hero at 290, gives level (int)(290/130)+1 =
            // 3, and moves the terrain to 260; a saved z of 5 is raised to 10, putting the hero at
            // 0 on level 1.
            if (zapisanaPozycja < 10) {
                zapisanaPozycja = 10;
            }
            transform.position = new Vector3(transform.position.x, transform.position.y, zapisanaPozycja - 10);
            trup.transform.position = new Vector3(trup.transform.position.x, trup.transform.position.y, zapisanaPozycja);
            level = (int) ((zapisanaPozycja - 10) / dlugoscTerenu) + 1;
            if (level > 1) {
                teren.transform.position = new Vector3(teren.transform.position.x, teren.transform.position.y, (level - 1) * dlugoscTerenu);
            }
        }
    }
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Translate works in local space, so the rotation set while aiming also turns the walking
		// direction.
		transform.Translate(MoveVelocity * Time.deltaTime);
        Position = transform.position;

        // The level is raised 5 units before the terrain ends: level 1 with length 130 triggers at
        // z 125 and moves the terrain to 130, then level 2 triggers at 255.
        if (Position.z + 5 >= level * dlugoscTerenu) {
            UniRate.Instance.LogEvent(true);
            debug.text = "LEVEL " + level;
            teren.transform.position = new Vector3(teren.transform.position.x, teren.transform.position.y, dlugoscTerenu * level);

            level++;


            
            pozycjeWrogow.SetActiveRecursively(true);
            
            // Destroying the old container also destroys any objects parented to it.
            Destroy(kontener);
            kontener = new GameObject("Kontener");
            
            
            EnemySpawnPoint[] wrogowiePozycje = (EnemySpawnPoint[]) FindObjectsOfType(typeof(EnemySpawnPoint));
            foreach (EnemySpawnPoint wrogPoz in wrogowiePozycje) {
                wrogPoz.GenerujWrogow();
            }
        }
        // Escape saves z first, since the coroutine quits only after half a second.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            PlayerPrefs.SetFloat("ostatniaPos", transform.position.z);
            StartCoroutine(Quit());
        }
	}

    /// <summary>
    /// Removes every object with the given tag whose z lies behind sprzatacz.
    /// </summary>
    public void ZnajdzObiektyIzniszcz(string tag) {
        GameObject[] objects = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in objects) {
            if (obj.transform.position.z < sprzatacz.transform.position.z) {
                Destroy(obj);
            }
        }
    }



    IEnumerator Quit() {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }
    void OnApplicationQuit() {
        PlayerPrefs.SetFloat("ostatniaPos", transform.position.z);
        PlayerPrefs.Save();
    }

	public void OnMouseDownACH () {
        anapinanie.Play();
		debug.text = "napina";
		napina = true;
		MouseStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		// The arrow is spawned at the hero, turned 180 degrees, offset in its own space, and
		// parented to the hero so it follows while aiming. Its local position becomes the base for
		// the pull-back.
		clone = Instantiate(ArrowPrefab) as Strzala;
        clone.transform.position = transform.position;
        clone.transform.rotation = transform.rotation;
        clone.transform.Rotate(0,180,0);
        clone.transform.Translate(Vector3.forward + strzalaIniPos);
        clone.gameObject.transform.parent = transform;
		clone.gameObject.SetActive(true);
        if (anapinanie.mute) {
            anapinanie.mute = false;
        }
        ArrowStartLocalPosition = clone.transform.localPosition;
	}

	public void OnMouseDragACH () {
		MouseCurrentPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Screen x maps to world x and screen y to world z, in pixels.
        DragVector = new Vector3(MouseCurrentPosition.x-MouseStartPosition.x, 0, MouseCurrentPosition.y-MouseStartPosition.y);
		// The hero turns to face away from the drag by up to 2.2 radians per call, and keeps the
		// length of transform.forward.
		dir = Vector3.RotateTowards(transform.forward, -DragVector, 2.2f, 0.0F);
        
		transform.rotation = Quaternion.LookRotation(dir);

        // Every 300 pixels of drag pull the arrow back one unit along local z.
        clone.transform.localPosition = new Vector3(clone.transform.localPosition.x, clone.transform.localPosition.y, ArrowStartLocalPosition.z - DragVector.magnitude / 300);


		debug.text = "napina " + DragVector.magnitude;
	}

	public void OnMouseUpACH () {
		napina = false;
		debug.text = "zwolnil, " + DragVector.magnitude;
		// A drag of 50.1 pixels or less drops the arrow. Otherwise it is detached and fired with a
		// tenth of the reversed drag; a 200 px downward drag gives velocity (0,0,20).
		if(DragVector.magnitude > 50.1f) {
            clone.transform.parent = null;
            clone.gameObject.tag = "strzala";
			clone.Lec(-DragVector / 10);
		} else {
			Destroy(clone.gameObject);
			debug.text = "za slabe napinanie, ";
		}
        // The draw sound is muted rather than stopped, and OnMouseDownACH unmutes it.
        anapinanie.mute = true;
	}

    /// <summary>
    /// Returns a signed angle from -180 to 180 about the up axis, positive to the right; forward
    /// (0,0,1) and direction (1,0,0) give +90. A direction with a dot of exactly 0 counts as left.
    /// </summary>
    public float ContAngle (Vector3 referenceForward, Vector3 newDirection) {
        Vector3 referenceRight = Vector3.Cross(Vector3.up, referenceForward);

     
        float angle = Vector3.Angle(newDirection, referenceForward);

        float sign = (Vector3.Dot(newDirection, referenceRight) > 0.0f) ? 1.0f : -1.0f;
        return sign * angle;
    }

	void OnTriggerEnter(Collider wr) {
		// skonal makes the death run only once; the other collider must be a trigger with a tag
		// starting with "wrog".
		if(!skonal && wr.isTrigger && wr.gameObject.tag.StartsWith("wrog", System.StringComparison.Ordinal)) {
            
			skonal = true;
			debug.text = "GAME OVER";
			GuiGame.isGameOver = true;
			GuiGame.audio.Play();
			MoveVelocity = new Vector3(0, 0, 0);
			transform.Translate(0, -0.6f, 0);
            SpawnBlood(transform.position);
            Legs.gameObject.SetActive(false);
            
            
            animatedTexture.Skonal();
            akonanie.Play();
            PlayerPrefs.SetFloat("ostatniaPos", transform.position.z);
            // Layer 2 is Unity's Ignore Raycast layer, so the controller stops getting mouse
            // events after death.
            kontroler.gameObject.layer = 2;
            kamera.DoGory();
		}
	}

    /// <summary>
    /// Emits 10 large particles a unit above p that live 1 second, then 20 small ones just below p
    /// that live 20 seconds. Each gets a random horizontal velocity within ±0.15 per axis.
    /// </summary>
    public void SpawnBlood(Vector3 p) {
        float range = 0.15f;
        Vector3 offset = p + new Vector3(0, 1, 0);
        for (int i = 0; i < 10; i++) {

            Vector3 velocity = new Vector3(Random.Range(-range, range), 0, Random.Range(-range, range));
            pemitter.Emit(offset, velocity, 2.2f, 1f, Color.yellow);
        }
        
        offset = p + new Vector3(0, -0.2f, 0);
        for (int i = 0; i < 20; i++) {

            Vector3 velocity = new Vector3(Random.Range(-range, range), 0, Random.Range(-range, range));
            pemitter.Emit(offset, velocity, 0.2f, 20f, Color.yellow);
        }
    }
}

// The host's part: the two levels, built in code as Unity's scene files would hold them. Textures
// and meshes are blank placeholders.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the levels in code: Register sets the screen size and gives Host one builder per level
/// name, and each builder creates objects, adds components and links their fields to one another.
/// Gra makes the GUI, then the hero with its legs, input object and camera, then inactive originals
/// of the arrow, the four enemy kinds and a shadow, then eight spawn points and ten trees listed
/// for Combiner. Host's Load runs Awake only after a builder returns, so fields may be set here in
/// any order.
/// </summary>
public static class Levels {
	/// Registers the builders of "menu" and "gra", for a 600 x 960 screen at 160 dpi.
	public static void Register() {
		// Set before any level loads, because Host's GUI.Button and GUITexture hit tests read
		// Screen.height and Screen.width.
		Screen.width = 600;
		Screen.height = 960;
		Screen.dpi = 160;
		Host.Register("menu", Menu);
		Host.Register("gra", Gra);
	}

	static GameObject Obj(string name, Vector3 position, GameObject parent = null) {
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = position;
		return g;
	}

	/// <summary>
	/// The name is the label that GUI.Button(Rect, Texture) records in Host.Buttons, and what
	/// Program prints for a GUITexture.
	/// </summary>
	static Texture2D Tex(string name, int width, int height) => new Texture2D(width, height) { name = name };

	static Mesh Quad(AnimatedTextureUV a) => a.CreateMesh(new Vector2(1, 1), new Vector2(0.5f, 0.5f), new Rect(0, 0, 1, 1));

	/// A sheet of cols x rows cells shown on a quad.
	static AnimatedTextureUV Sprite(GameObject g, int cols, int rows, int fps) {
		var a = g.AddComponent<AnimatedTextureUV>();
		a.colCount = cols;
		a.rowCount = rows;
		a.totalCells = cols * rows;
		a.fps = fps;
		g.AddComponent<MeshFilter>().sharedMesh = Quad(a);
		g.AddComponent<MeshRenderer>();
		return a;
	}

	static void Menu() {
		var menu = new GameObject("MainMenuGui");
		menu.AddComponent<AudioSource>().Play();
		var gui = menu.AddComponent<MainMenuGui>();
		gui.normalTex = Tex("przycisk", 400, 100);
		gui.customGuiStyle = new GUIStyle();

		// ButtonStart draws its 160 x 60 texture at half size, 700 px from the top; the
		// GUITexture's inset covers it, counted from the bottom.
		var start = new GameObject("ButtonStart");
		var button = start.AddComponent<ButtonStart>();
		button.normalTex = Tex("start", 160, 60);
		button.hoverTex = Tex("start_hover", 160, 60);
		var texture = start.AddComponent<GUITexture>();
		texture.texture = button.normalTex;
		// With the transform at the origin, the inset spans 230 to 260 px from the bottom, which
		// is 700 to 730 px from the top of the 960 px screen, at 80 x 30, half of 160 x 60.
		texture.pixelInset = new Rect(0, 230, 80, 30);
	}

	static void Gra() {
		var debug = new GameObject("debug").AddComponent<GUIText>();
		var gameGui = new GameObject("GameGui");
		gameGui.AddComponent<AudioSource>();
		var gui = gameGui.AddComponent<GameGui>();
		gui.normalTex = Tex("przycisk", 400, 100);
		gui.poleTex = Tex("pole", 800, 200);
		gui.buttonyGuiStyle = new GUIStyle();
		gui.poleGuiStyle = new GUIStyle();
		gui.debug = debug;

		var heroObj = Obj("Hero", new Vector3(0, 1, 0));
		heroObj.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		heroObj.AddComponent<AudioSource>();
		heroObj.AddComponent<AudioSource>();
		// Sprite has already given the hero its mesh; this extra quad is kept only to become the
		// shared mesh of all ten trees.
		Mesh quad = Quad(Sprite(heroObj, 4, 2, 8));
		heroObj.AddComponent<ParticleEmitter>();
		var hero = heroObj.AddComponent<Hero>();
		gui.hero = heroObj;
		hero.debug = debug;
		hero.GuiGame = gui;
		hero.fpsCounter = new GameObject("fpsCounter").AddComponent<fpsCounter>();
		hero.Legs = Obj("Hero_chod", new Vector3(0, 0.8f, -0.05f));
		hero.Legs.AddComponent<Hero_chod>().hero = heroObj;
		// A child of the legs at world z -5, just under 5 units behind them; each enemy and tree
		// gets this same object.
		hero.sprzatacz = Obj("sprzatacz", new Vector3(0, 0, -5), hero.Legs);
		hero.trup = Obj("trup", Vector3.zero);
		hero.teren = Obj("Ziemia", Vector3.zero);
		hero.teren.AddComponent<Ziemia>();
		hero.pozycjeWrogow = Obj("pozycjeWrogow", Vector3.zero, hero.teren);

		// The input object's collider takes the mouse; placed far below, it touches nothing.
		hero.kontroler = Obj("Controller", new Vector3(0, -100, 0));
		hero.kontroler.AddComponent<BoxCollider>();
		var controller = hero.kontroler.AddComponent<Controller>();
		controller.debug = debug;
		controller.hero = hero;

		hero.kamera = Obj("Camera", new Vector3(0, 20, 2)).AddComponent<CameraController>();
		hero.kamera.hero = hero;
		hero.kamera.koroutyna = new GameObject("Koroutyna").AddComponent<Koroutyna>();

		var arrow = Obj("Strzala", Vector3.zero);
		// Made inactive before its components are added, so Host leaves this original out of its
		// frames; it serves only as hero.ArrowPrefab and Wrogowie.strzala.
		arrow.SetActive(false);
		arrow.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1.5f);
		Sprite(arrow, 4, 1, 0);
		hero.ArrowPrefab = arrow.AddComponent<Strzala>();

		var wrogowie = Obj("Wrogowie", Vector3.zero).AddComponent<Wrogowie>();
		wrogowie.hero = heroObj;
		wrogowie.strzala = hero.ArrowPrefab;
		wrogowie.wrogA = Enemy<WrogA>(hero);
		wrogowie.wrogB = Enemy<WrogB>(hero);
		wrogowie.wrogC = Enemy<WrogC>(hero);
		wrogowie.wrogE = Enemy<WrogE>(hero);
		var cien = Obj("WrogC_cien", Vector3.zero);
		cien.SetActive(false);
		Sprite(cien, 4, 2, 0);
		wrogowie.wrogC.wrogCcien = cien;

		string[] kinds = { "WrogA", "WrogB", "WrogC", "WrogE" };
		for (int i = 0; i < 8; i++) {
			// Spawn points switch sides and step 13 units ahead: i = 0 gives (-4, 1, 25), i = 1
			// gives (4, 1, 38), up to i = 7 at (4, 1, 116); the kinds run WrogA, WrogB, WrogC,
			// WrogE twice.
			var point = Obj("EnemySpawnPoint", new Vector3(i % 2 == 0 ? -4 : 4, 1, 25 + 13 * i), hero.pozycjeWrogow);
			point.AddComponent<TextMesh>().text = kinds[i % 4];
			point.AddComponent<MeshRenderer>();
			var spawn = point.AddComponent<EnemySpawnPoint>();
			spawn.hero = hero;
			spawn.wrogA = wrogowie.wrogA;
			spawn.wrogB = wrogowie.wrogB;
			spawn.wrogC = wrogowie.wrogC;
			spawn.wrogE = wrogowie.wrogE;
			spawn.sprzatacz = hero.sprzatacz;
		}

		var combinerObj = new GameObject("Combiner");
		combinerObj.AddComponent<MeshFilter>();
		combinerObj.AddComponent<MeshRenderer>();
		var combiner = combinerObj.AddComponent<Combiner>();
		combiner.meshFilters = new List<MeshFilter>();
		for (int i = 0; i < 10; i++) {
			// Even i makes DrzewoA and odd i DrzewoA_konar; x is -8 when i % 4 is 0 or 1 and 8
			// otherwise, so the side switches every two trees, with z from 0 to 90.
			var tree = Obj(i % 2 == 0 ? "DrzewoA" : "DrzewoA_konar", new Vector3(i % 4 < 2 ? -8 : 8, 0, 10 * i));
			var filter = tree.AddComponent<MeshFilter>();
			filter.sharedMesh = quad;
			combiner.meshFilters.Add(filter);
			tree.AddComponent<MeshRenderer>();
			if (i % 2 == 0) tree.AddComponent<DrzewoA>().sprzatacz = hero.sprzatacz;
			else tree.AddComponent<DrzewoA_konar>().sprzatacz = hero.sprzatacz;
		}
	}

	/// An inactive original, tagged "wrog", 20 units ahead of the legs so that Wrogowie's clones
	/// start ahead of the hero; its trigger box is tall enough for any flying height.
	static T Enemy<T>(Hero hero) where T : MonoBehaviour {
		// With the legs at (0, 0.8, -0.05), the original sits at (0, 1, 19.95) as a child of the
		// legs.
		var g = Obj(typeof(T).Name, hero.Legs.transform.position + new Vector3(0, 0.2f, 20), hero.Legs);
		g.SetActive(false);
		g.tag = "wrog";
		var box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The centred box reaches 10 units above and below the enemy and 0.75 to each side.
		box.size = new Vector3(1.5f, 20, 1.5f);
		g.AddComponent<AudioSource>();
		g.AddComponent<AudioSource>();
		Sprite(g, 4, 2, 0);
		var emitter = g.AddComponent<ParticleEmitter>();
		// Typed dynamic so that one method fills the same-named fields of WrogA, WrogB, WrogC and
		// WrogE; a kind that lacks one throws a binder exception when this line runs.
		dynamic enemy = g.AddComponent<T>();
		enemy.pemitter = emitter;
		enemy.hero = hero;
		enemy.gui = hero.GuiGame;
		enemy.debug = hero.debug;
		enemy.sprzatacz = hero.sprzatacz;
		enemy.wrogCollider = box;
		return (T)enemy;
	}
}

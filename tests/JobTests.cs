/*
 * Each test drives the game the way a player would: Play.Start writes the resume prefs and loads a
 * level, then Play.Do commands (click, move, drag, key, wait) or direct Host.Pointer, Host.Mouse
 * and Host.Frame calls push input and time through the host. The results are then read from scene
 * objects, PlayerPrefs, the saved prefs file and the button labels. The host and prefs are static
 * and shared between tests, so tests run one at a time (Play turns off test parallelization).
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// One test a job, numbered as in DESIGN.md.
public class JobTests {
	[Fact]
	public void J01_MenuStartBeginsANewGame() {
		// The resume prefs are set (position 300), but the start button must clear resume to 0 and
		// begin at z 0 on level 1.
		Play.Start("menu", 300);
		Play.Do("click 150 725");
		Assert.Equal("gra", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("resume"));
		Assert.Equal(0, Play.Hero.transform.position.z);
		Assert.Equal(1, Play.Hero.level);
	}

	[Fact]
	public void J02_MenuResumeStartsTenUnitsBeforeTheSavedPosition() {
		// The saved position is 300, so the hero starts at 300 - 10 = 290. Level 3, terrain at 260
		// and the body at 300 are the values this resume point must produce.
		Play.Start("menu", 300);
		Play.Do("click 100 800");
		Hero hero = Play.Hero;
		Assert.Equal(290, hero.transform.position.z);
		Assert.Equal(3, hero.level);
		Assert.Equal(260, hero.teren.transform.position.z);
		Assert.Equal(300, hero.trup.transform.position.z);
	}

	[Fact]
	public void J03_MenuLikePromptsForARating() {
		// Console is redirected so that the rating prompt can be read back. Restoring it in
		// finally keeps later tests from writing into this buffer if the level throws.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			Play.Start("menu");
			Play.Do("click 100 875");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("UniRate: Rate this game?", output.ToString());
	}

	[Fact]
	public void J04_EscapeInTheMenuQuitsAndKeepsTheResumePoint() {
		// Escape alone must not stop the host. Only after a second of play is it stopped, with the
		// resume point written by Play.Start still in the prefs file.
		Play.Start("menu", 20);
		Play.Do("key escape");
		Assert.False(Host.Stopped);
		Play.Do("wait 1");
		Assert.True(Host.Stopped);
		Assert.Contains("ostatniaPos=20", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void J05_ButtonStartHoversAndLoadsTheGameOnPress() {
		Play.Start("menu");
		GUITexture texture = Play.All<GUITexture>().Single();
		Play.Do("move 40 715");
		Assert.Equal("start_hover", texture.texture.name);
		Play.Do("move 300 300");
		Assert.Equal("start", texture.texture.name);
		// The press is driven by hand: the pointer is put on the button, the button is held down
		// and one frame is run. The level must already be "gra" then, so the press itself loads
		// it, not a release.
		Host.Pointer(40, 715);
		Host.Mouse(true);
		Host.Frame();
		Assert.Equal("gra", Application.loadedLevelName);
	}

	[Fact]
	public void J06_AtTheLevelsEndTheTerrainLeapsAndSpawnPointsMakeEnemies() {
		// Resuming at 134 starts the hero at 124, so 124.3 after one second is 0.3 units of
		// travel. Three seconds later the level end is crossed: level 2, terrain moved to 130 and
		// one UniRate event counted.
		Play.Start("gra", 134);
		int events = PlayerPrefs.GetInt("UniRateEventCount");
		Hero hero = Play.Hero;
		Play.Do("wait 1");
		Assert.Equal(124.3f, hero.transform.position.z, 2);
		Play.Do("wait 3");
		Assert.Equal(2, hero.level);
		Assert.Equal(130, hero.teren.transform.position.z);
		Assert.Equal(events + 1, PlayerPrefs.GetInt("UniRateEventCount"));
		EnemySpawnPoint[] points = Play.All<EnemySpawnPoint>();
		Assert.Equal(8, points.Length);
		foreach (EnemySpawnPoint point in points)
			Assert.InRange(Play.Enemies.Count(e => e.transform.position.z == point.transform.position.z), 1, 2);
	}

	[Fact]
	public void J07_ADragShootsAtMinusTheDragOverTenAndAWeakOneDropsTheArrow() {
		Play.Start("gra");
		// A 30 px drag is too weak: no arrow exists, and the debug label says why.
		Play.Do("drag 300 400 300 430");
		Assert.Empty(Play.All<Strzala>());
		Assert.Equal("za slabe napinanie, ", Play.Hero.debug.text);
		// The 60 px sideways part of this drag gives x = -60 / 10 = -6, and the 200 px part gives
		// z = 20 in size. Half a second later the arrow is 20 * 0.5 = 10 units further on.
		Play.Do("drag 300 400 360 600");
		Strzala arrow = Play.All<Strzala>().Single();
		Assert.Null(arrow.transform.parent);
		Assert.Equal("strzala", arrow.gameObject.tag);
		Assert.Equal(-6, arrow.v.x, 3);
		Assert.Equal(20, arrow.v.z, 3);
		float z = arrow.transform.position.z;
		Play.Do("wait 0.5");
		Assert.Equal(z + 10, arrow.transform.position.z, 2);
	}

	[Theory]
	[InlineData("WrogA")]
	[InlineData("WrogB")]
	[InlineData("WrogC")]
	public void J08_AnArrowKillsAnEnemyForAPoint(string kind) {
		// Play.Enemy waits for the fps counter, then puts the enemy 5 ahead, and the shot places
		// it 3 ahead. The stuck arrow is parented to the enemy so that it moves with the body.
		Play.Start("gra");
		MonoBehaviour enemy = Play.Enemy(kind, 5);
		Play.Shoot(enemy, 3);
		Play.Do("wait 1.5");
		Assert.Equal(1, Play.Hero.GuiGame.punkty);
		Assert.False(enemy.GetComponent<Collider>().enabled);
		Strzala arrow = Play.All<Strzala>().Single();
		Assert.True(arrow.zatrzymana);
		Assert.False(arrow.GetComponent<Collider>().enabled);
		Assert.Same(enemy.transform, arrow.transform.parent);
		if (enemy is WrogC flying) Assert.False(flying.wrogCcien.activeSelf);
	}

	[Fact]
	public void J09_AHitWrogESplitsIntoFiveOfTheNextGeneration() {
		Play.Start("gra");
		// A first-generation WrogE must split into exactly five of generation 2. Each one must be
		// awake and hold its own first Collider as wrogCollider.
		var enemy = (WrogE)Play.Enemy("WrogE", 5);
		Play.Shoot(enemy, 3);
		Play.Do("wait 0.7");
		WrogE[] young = Play.All<WrogE>().Where(e => e.pokolenie == 2).ToArray();
		Assert.Equal(5, young.Length);
		Assert.All(young, e => Assert.Same(e.GetComponent<Collider>(), e.wrogCollider));
		Assert.All(young, e => Assert.False(e.uspiony));
		Assert.False(enemy.wrogCollider.enabled);
		Assert.Equal(1, Play.Hero.GuiGame.punkty);
	}

	[Fact]
	public void J10_AnEnemysTouchEndsTheGame() {
		// Play.Kill puts a WrogA on the hero. Every death effect is checked in the same frame, and
		// after 5.1 s the camera has risen to y 30.
		Play.Start("gra");
		Hero hero = Play.Hero;
		Play.Kill();
		Assert.True(hero.skonal);
		Assert.True(hero.GuiGame.isGameOver);
		Assert.Equal("GAME OVER", hero.debug.text);
		Assert.Equal(30, hero.pemitter.particleCount);
		Assert.True(hero.akonanie.isPlaying);
		Assert.Equal(hero.transform.position.z, PlayerPrefs.GetFloat("ostatniaPos"));
		Assert.Equal(2, hero.kontroler.layer);
		Assert.False(hero.Legs.activeSelf);
		Play.Do("wait 5.1");
		Assert.Equal(30, hero.kamera.transform.position.y, 2);
	}

	[Fact]
	public void J11_GameOverAndPauseButtons() {
		Play.Start("gra");
		GameGui gui = Play.Hero.GuiGame;
		// The pause button sets timeScale to 0, so a waited second of scaled time leaves the hero
		// where it was.
		Play.Do("click 400 110");
		Assert.Equal(0, Time.timeScale);
		float z = Play.Hero.transform.position.z;
		Play.Do("wait 1");
		Assert.Equal(z, Play.Hero.transform.position.z);
		Play.Do("click 250 575");
		Assert.False(gui.isPaused);
		Assert.Equal(1, Time.timeScale);
		// Leaving through the menu button while paused must put timeScale back to 1 and save the
		// position at the moment of the press.
		Play.Do("click 400 110");
		z = Play.Hero.transform.position.z;
		Play.Do("click 250 645");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(z, PlayerPrefs.GetFloat("ostatniaPos"));

		Play.Start("gra");
		Play.Kill();
		Play.Do("click 250 575");
		// The labels are rebuilt by a frame, so one is run before checking that MENU is gone.
		Assert.False(Play.Hero.GuiGame.isGameOver);
		Host.Frame();
		Assert.DoesNotContain("MENU", Play.Labels);

		Play.Start("gra");
		Play.Kill();
		z = Play.Hero.transform.position.z;
		// The prefs value is zeroed after death has already saved it, so the assert proves that
		// the menu button saves the position again.
		PlayerPrefs.SetFloat("ostatniaPos", 0);
		Play.Do("click 250 645");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(z, PlayerPrefs.GetFloat("ostatniaPos"));
	}

	[Fact]
	public void J12_TheDistanceLabelCountsYards() {
		Play.Start("gra");
		// The label drops the fraction: 1.7 gives "1 yard" in the singular, 12.9 gives "12 yards",
		// and under 1 the label is "-".
		foreach (var (z, label) in new[] { (0.5f, "-"), (1.7f, "1 yard"), (12.9f, "12 yards") }) {
			Play.Hero.transform.position = new Vector3(0, 1, z);
			Host.Frame();
			Assert.Equal(label, Play.Labels[0]);
		}
	}

	[Fact]
	public void J13_TheCameraSettlesByTheScreensSizeFollowsAndOrbitsAfterDeath() {
		Play.Start("gra");
		Transform camera = Play.Hero.kamera.transform;
		Play.Do("wait 3.1");
		// 600 px at 160 dpi are 3.75 in: (3.75 - 1.96) / (5.35 - 1.96) of the way from y 20 to 30.
		Assert.Equal(25.28f, camera.position.y, 2);
		// The camera follows the hero 2 units ahead on z. After death it orbits (yaw about 5.1
		// degrees after a second) and climbs from its settled 25.28 toward 30.
		Assert.Equal(Play.Hero.transform.position.z + 2, camera.position.z, 3);
		Play.Kill();
		Play.Do("wait 1");
		Assert.Equal(5.1f, camera.eulerAngles.y, 1);
		Assert.InRange(camera.position.y, 25.3f, 30);
	}

	[Fact]
	public void J14_TheSpriteSheetAnimatesOnItsOwnQuad() {
		Play.Start("gra");
		AnimatedTextureUV sprite = Play.Hero.animatedTexture;
		// 4 x 2 cells at 8 fps cycle through cells 0 to 6: at 1.1 s, (int)8.8 % 7 = cell 1.
		Play.Do("wait 1.1");
		AssertCell(sprite, 1, 0);
		// Skonal switches the sheet to its death frames, so after half a second the cell is column
		// 3 of row 0.
		sprite.Skonal();
		Play.Do("wait 0.5");
		AssertCell(sprite, 3, 0);
	}

	/// <summary>
	/// The sheet is 4 columns by 2 rows, with rows counted from the top. Cell (1, 1) spans u 0.25
	/// to 0.5 and v 0 to 0.5.
	/// </summary>
	internal static void AssertCell(AnimatedTextureUV sprite, int col, int row) {
		Vector2[] uv = sprite.meshFilter.mesh.uv;
		Assert.Equal(col / 4f, uv[0].x, 4);
		Assert.Equal((col + 1) / 4f, uv[2].x, 4);
		Assert.Equal(1 - (row + 1) / 2f, uv[0].y, 4);
		Assert.Equal(1 - row / 2f, uv[1].y, 4);
	}

	[Fact]
	public void J15_TheCombinerJoinsTheTreesAndDropsDestroyedOnes() {
		Play.Start("gra", 30);
		Combiner combiner = Play.All<Combiner>().Single();
		// After the first frame the combined mesh has 40 vertices and the source renderers are
		// hidden.
		Host.Frame();
		Mesh first = combiner.GetComponent<MeshFilter>().mesh;
		Assert.Equal(40, first.vertices.Length);
		Assert.All(combiner.meshFilters, f => Assert.False(f.renderer.enabled));
		// The next frame rebuilds from 8 filters. The first mesh was destroyed, so it now compares
		// equal to null through Object's == operator.
		Host.Frame();
		Assert.True(first == null);
		Assert.Equal(8, combiner.meshFilters.Count);
		Assert.Equal(32, combiner.GetComponent<MeshFilter>().mesh.vertices.Length);
	}

	[Fact]
	public void J16_WrogowieSpawnsOnItsRates() {
		Play.Start("gra");
		Wrogowie wrogowie = Play.All<Wrogowie>().Single();
		// Only enemies parented to the spawner count, so the level's placed enemies don't mask a
		// spawn. None appear by 15.5 s, and exactly one WrogC appears by 16 s.
		Func<MonoBehaviour[]> spawned = () => Play.Enemies.Where(m => m.transform.parent == wrogowie.transform).ToArray();
		Play.Do("wait 15.5");
		Assert.Empty(spawned());
		Play.Do("wait 0.5");
		Assert.IsType<WrogC>(spawned().Single());
	}

	[Fact]
	public void J17_TreesAndEnemiesBehindTheCleanupMarkerGo() {
		Play.Start("gra", 30);
		Hero hero = Play.Hero;
		Host.Frame();
		Assert.Equal(8, Play.All<DrzewoA>().Length + Play.All<DrzewoA_konar>().Length);
		WrogB enemy = Play.All<WrogB>().First();
		// The hero resumes at 30 - 10 = 20, so z 10 is behind it. The enemy must be hidden and
		// moved under the hero's container.
		enemy.transform.position = new Vector3(0, 1, 10);
		Host.Frame();
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Same(hero.kontener.transform, enemy.transform.parent);
	}

	[Fact]
	public void J18_TheLegsFollowTheHero() {
		Play.Start("gra");
		// The legs trail the hero by 0.05 on z and sit 0.2 lower.
		Play.Do("wait 1");
		Vector3 hero = Play.Hero.transform.position, legs = Play.All<Hero_chod>().Single().transform.position;
		Assert.Equal(hero.z - 0.05f, legs.z, 4);
		Assert.Equal(hero.y - 0.2f, legs.y, 4);
	}

	[Fact]
	public void J19_TheFpsCounterMeasuresAndUnderTwentyAWakingEnemyIsDropped() {
		Play.Start("gra");
		Hero hero = Play.Hero;
		Host.Frame();
		WrogA enemy = Play.All<WrogA>().First();
		WrogC flying = Play.All<WrogC>().First();
		// Both enemies wake in a frame where the fps reading is still 0, under the threshold of
		// 20. The WrogA is deactivated, the WrogC's shadow is hidden, and the debug label reports
		// one dropped.
		Play.Place(enemy, 5);
		Play.Place(flying, 5);
		Host.Frame();
		Assert.False(enemy.gameObject.activeSelf);
		Assert.False(flying.wrogCcien.activeSelf);
		Assert.Equal("1 wrog opuszczony fps:0", hero.debug.text);
		Play.Do("wait 1");
		Assert.Equal(60, hero.fpsCounter.fps, 0);
	}

	[Fact]
	public void J20_EscapeInTheGameSavesAndQuitsAndQuittingSaves() {
		Play.Start("gra");
		Transform hero = Play.Hero.transform;
		Play.Do("key escape");
		float pressed = hero.position.z;
		// Escape saves the position at once, but the hero keeps moving until the quit a second
		// later. The prefs file must hold the later value, formatted round-trip in the invariant
		// culture so the text matches exactly.
		Assert.Equal(pressed, PlayerPrefs.GetFloat("ostatniaPos"));
		Play.Do("wait 1");
		Assert.True(Host.Stopped);
		Assert.True(hero.position.z > pressed);
		Assert.Contains("ostatniaPos=" + hero.position.z.ToString("R", CultureInfo.InvariantCulture), File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void J21_HerosHelpersMeasureAnglesAndClearWhatIsBehind() {
		Play.Start("gra");
		Hero hero = Play.Hero;
		// ContAngle is signed: a direction to the right of forward gives +45, and one to the left
		// gives -45.
		Assert.Equal(45, hero.ContAngle(Vector3.forward, new Vector3(1, 0, 1)), 3);
		Assert.Equal(-45, hero.ContAngle(Vector3.forward, new Vector3(-1, 0, 1)), 3);
		Play.Do("drag 300 400 300 600");
		Play.Do("drag 300 400 300 600");
		Strzala[] arrows = Play.All<Strzala>();
		arrows[0].transform.position = new Vector3(0, 1, -10);
		// Only the arrow moved behind the hero is removed. The frame is needed because Destroy
		// takes effect at the end of the frame.
		hero.ZnajdzObiektyIzniszcz("strzala");
		Host.Frame();
		Assert.Same(arrows[1], Play.All<Strzala>().Single());
	}
}

/*
 * Checks the single rules that the jobs depend on: enemies per spawn point, the resume threshold,
 * sprite cells and quad building, the dpi clamp of the camera, enemies walking in, a WrogE's
 * second generation and death on touch. Most tests set a field or call a game method directly
 * instead of playing up to that state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// The rules that the jobs rest on.
public class RuleTests {
	[Fact]
	public void ASpawnPointMakesOneToLevelEnemies() {
		Play.Start("gra");
		// The level is forced to 3, so each call must add between 1 and 3 WrogB. Across 60 random
		// calls, every count from 1 to 3 must turn up, and 0 or more than 3 never may.
		Play.Hero.level = 3;
		EnemySpawnPoint point = Play.All<EnemySpawnPoint>().First(p => p.GetComponent<TextMesh>().text == "WrogB");
		var counts = new HashSet<int>();
		for (int i = 0; i < 60; i++) {
			int before = Play.All<WrogB>().Length;
			point.GenerujWrogow();
			counts.Add(Play.All<WrogB>().Length - before);
		}
		Assert.Equal(new HashSet<int> { 1, 2, 3 }, counts);
	}

	[Fact]
	public void AResumePointUnderTenStartsTheHeroAtZero() {
		// A resume point of 5 is under 10, so play starts from 0 rather than -5: hero and terrain
		// at z 0, level 1.
		Play.Start("gra", 5);
		Assert.Equal(0, Play.Hero.transform.position.z);
		Assert.Equal(1, Play.Hero.level);
		Assert.Equal(0, Play.Hero.teren.transform.position.z);
	}

	[Fact]
	public void CellIndexesAndQuadsMapToTheSheet() {
		Play.Start("gra");
		Host.Frame();
		AnimatedTextureUV sprite = Play.Hero.animatedTexture;
		// Index 5 on a 4-column sheet is column 5 % 4 = 1, row 5 / 4 = 1.
		sprite.SetSpriteAnimation(5);
		JobTests.AssertCell(sprite, 1, 1);
		// The quad is 2 by 4 centred on its pivot, so x runs -1 to 1 and z runs -2 to 2. The v
		// range is flipped from the rect: 1 - (0 + 0.5) = 0.5 up to 1 - 0 = 1.
		Mesh quad = sprite.CreateMesh(new Vector2(2, 4), new Vector2(0.5f, 0.5f), new Rect(0.25f, 0, 0.25f, 0.5f));
		Assert.Equal(new[] { -1f, -1f, 1f, 1f }, quad.vertices.Select(v => v.x));
		Assert.Equal(new[] { -2f, 2f, 2f, -2f }, quad.vertices.Select(v => v.z));
		Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f }, quad.uv.Select(v => v.x));
		Assert.Equal(new[] { 0.5f, 1f, 1f, 0.5f }, quad.uv.Select(v => v.y));
	}

	[Fact]
	public void TheCamerasDpiMappingIsClampedToZeroAndOne() {
		// The camera position is read straight after Host.Start. At 1000 dpi, 600 px are 0.6 in,
		// under 1.96, which clamps to 0 (y 20). At 80 dpi they are 7.5 in, over 5.35, which clamps
		// to 1 (y 30). A dpi of 0 must also land at 0.
		foreach (var (dpi, y) in new[] { (0f, 20f), (1000f, 20f), (80f, 30f) }) {
			Levels.Register();
			PlayerPrefs.SetInt("resume", 0);
			Screen.dpi = dpi;
			Host.Start("gra");
			Assert.Equal(y, Play.Hero.kamera.CurrentPosition.y, 3);
			Assert.EndsWith(y == 30 ? "p = 1" : "p = 0", Play.Hero.debug.text);
		}
	}

	[Theory]
	[InlineData("WrogA")]
	[InlineData("WrogB")]
	public void AWakeEnemyWalksAtTheHero(string kind) {
		Play.Start("gra");
		// An enemy woken 10 ahead must close more than 1 unit in two seconds.
		MonoBehaviour enemy = Play.Enemy(kind, 10);
		float far = Vector3.Distance(enemy.transform.position, Play.Hero.transform.position);
		Play.Do("wait 2");
		Assert.True(Vector3.Distance(enemy.transform.position, Play.Hero.transform.position) < far - 1);
	}

	[Fact]
	public void ASecondGenerationWrogEDiesWithoutSplitting() {
		Play.Start("gra");
		var enemy = (WrogE)Play.Enemy("WrogE", 5);
		// Generation is forced to 2 before the hit, so the enemy only dies and the WrogE count
		// stays the same.
		enemy.pokolenie = 2;
		int count = Play.All<WrogE>().Length;
		Play.Shoot(enemy, 3);
		Play.Do("wait 0.7");
		Assert.False(enemy.wrogCollider.enabled);
		Assert.Equal(count, Play.All<WrogE>().Length);
	}

	[Fact]
	public void OnlyTheFirstTouchOfAnUnhitEnemyKills() {
		Play.Start("gra");
		Hero hero = Play.Hero;
		var hit = (WrogB)Play.Enemy("WrogB", 5);
		Play.Shoot(hit, 3);
		Play.Do("wait 0.2");
		// An enemy that was already hit does not kill on touch. After a real death, a second touch
		// must neither add particles nor move the hero.
		Play.Place(hit, 0);
		Host.Frame();
		Assert.False(hero.skonal);
		Play.Kill();
		float y = hero.transform.position.y;
		Play.Enemy("WrogC", 0);
		Host.Frame();
		Assert.Equal(30, hero.pemitter.particleCount);
		Assert.Equal(y, hero.transform.position.y);
	}
}

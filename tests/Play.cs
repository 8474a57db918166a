using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Loads levels through the example's builders and plays them through the host, as a player would.
static class Play {
	/// resumeAt, when given, is the saved position and RESUME is chosen.
	public static void Start(string level, float resumeAt = -1) {
		Levels.Register();
		PlayerPrefs.SetInt("resume", resumeAt < 0 ? 0 : 1);
		PlayerPrefs.SetFloat("ostatniaPos", resumeAt);
		Host.Start(level);
	}

	public static void Do(string command) => Program.Command(command);
	public static T[] All<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	public static Hero Hero => All<Hero>().Single();
	public static MonoBehaviour[] Enemies => Program.Enemies();
	public static string[] Labels => Host.Buttons.Select(b => b.label).ToArray();

	public static void Place(Component c, float ahead) {
		Vector3 h = Hero.transform.position;
		c.transform.position = new Vector3(h.x, c.transform.position.y, h.z + ahead);
	}

	/// One of the level's enemies, woken once the fps counter has measured, then placed ahead.
	public static MonoBehaviour Enemy(string kind, float ahead) {
		Do("wait 0.6");
		MonoBehaviour enemy = Enemies.First(m => m.GetType().Name == kind);
		Place(enemy, ahead);
		Host.Frame();
		Place(enemy, ahead);
		return enemy;
	}

	public static void Kill() {
		Enemy("WrogA", 0);
		Host.Frame();
	}

	/// Draws the bow 200 px down the screen; the target is placed just before the arrow goes.
	public static void Shoot(Component target, float ahead) {
		Host.Pointer(300, 400);
		Host.Mouse(true);
		Host.Frame();
		Host.Pointer(300, 600);
		Host.Frame();
		Place(target, ahead);
		Host.Mouse(false);
		Host.Frame();
	}
}

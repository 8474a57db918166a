// The host's part: registers the levels, loads "menu" and plays the commands typed on standard
// input, printing the screen and the world after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	public static void Main() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		Host.Start("menu");
		Host.Frame();
		Print();
		string line;
		while (!Host.Stopped && (line = Console.ReadLine()) != null) {
			Command(line);
			Print();
		}
	}

	/// click X Y, move X Y, drag X1 Y1 X2 Y2, key escape, wait S; pixels from the top left. A click
	/// holds the button for a frame, as a tap does.
	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
		switch (words.FirstOrDefault()) {
			case "click" when n.Length == 2:
				Host.Pointer(n[0], n[1]);
				Host.Mouse(true);
				Host.Frame();
				Host.Frame();
				Host.Mouse(false);
				Host.Frame();
				break;
			case "move" when n.Length == 2:
				Host.Pointer(n[0], n[1]);
				Host.Frame();
				break;
			case "drag" when n.Length == 4:
				Host.Pointer(n[0], n[1]);
				Host.Mouse(true);
				Host.Frame();
				for (int i = 1; i <= 10; i++) {
					Host.Pointer(n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10);
					Host.Frame();
				}
				Host.Mouse(false);
				Host.Frame();
				break;
			case "key" when line.Trim().EndsWith(" escape"):
				Host.Key(KeyCode.Escape);
				Host.Frame();
				break;
			case "wait" when n.Length == 1:
				for (int i = 0; i < n[0] * 60 && !Host.Stopped; i++) Host.Frame();
				break;
			default:
				Console.WriteLine("commands: click X Y, move X Y, drag X1 Y1 X2 Y2, key escape, wait S");
				break;
		}
	}

	static void Print() {
		Console.WriteLine("level " + Application.loadedLevelName);
		foreach (var (label, r) in Host.Buttons) Console.WriteLine($"  button [{label}] at {r.x:0},{r.y:0} size {r.width:0}x{r.height:0}");
		foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText))) Console.WriteLine($"  text [{t.text}]");
		foreach (GUITexture t in Object.FindObjectsOfType(typeof(GUITexture))) Console.WriteLine($"  texture [{t.texture.name}]");
		foreach (Hero hero in Object.FindObjectsOfType(typeof(Hero)))
			Console.WriteLine($"  hero z {hero.transform.position.z:0.00}, level {hero.level}, points {hero.GuiGame.punkty}" + (hero.skonal ? ", dead" : ""));
		foreach (MonoBehaviour e in Enemies())
			Console.WriteLine($"  {e.GetType().Name} at {Show(e.transform.position)}" + (!e.GetComponent<Collider>().enabled ? ", dead" : ((dynamic)e).uspiony ? ", asleep" : ""));
		foreach (Strzala s in Object.FindObjectsOfType(typeof(Strzala)))
			Console.WriteLine($"  arrow at {Show(s.transform.position)}" + (s.zatrzymana ? ", stopped" : ""));
	}

	/// The active enemies of every kind.
	public static MonoBehaviour[] Enemies() => Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(m => m is WrogA || m is WrogB || m is WrogC || m is WrogE).ToArray();

	static string Show(Vector3 v) => $"{v.x:0.0},{v.y:0.0},{v.z:0.0}";
}

// Stand-in for the Unity engine (UnityEngine): time, input, screen, GUI, levels and saved
// preferences, as the game reads them. The host (example/, tests/) sets the screen and feeds the
// input through Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { Escape = 27 }

	public static class Time {
		/// 1/60 s a frame, times timeScale.
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
		/// 1/60 s a frame, whatever timeScale is.
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen {
		public static int width = 600, height = 960;
		public static float dpi = 160;
	}

	public static class Input {
		/// In pixels from the bottom left.
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
	}

	public static class Debug {
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class GUI {
		/// Identity again before each OnGUI.
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static bool Button(Rect position, Texture image) => Button(position, image.name, null);

		/// True in the frame when the mouse button is let go inside it.
		public static bool Button(Rect position, string text, GUIStyle style) {
			Vector3 a = matrix.MultiplyPoint(new Vector3(position.xMin, position.yMin, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(position.xMax, position.yMax, 0));
			var onScreen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			Host.drawing.Add((text, onScreen));
			Vector3 m = Input.mousePosition;
			return Host.released && onScreen.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// Loads at the end of the frame.
		public static void LoadLevel(string name) => Host.pendingLevel = name;

		public static void Quit() {
			foreach (MonoBehaviour m in Host.Behaviours()) Host.Call(m, "OnApplicationQuit");
			PlayerPrefs.Save();
			Host.Stopped = true;
		}
	}

	/// A text file in the working directory, key=value a line.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
							if (line.IndexOf('=') > 0) values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return values;
			}
		}

		public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
		public static float GetFloat(string key) => Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
	}
}

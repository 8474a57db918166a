// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs around the game's
// scripts. The host registers a builder per level, starts one, feeds the pointer, the mouse button
// and keys, runs frames and reads the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	/// <summary>
	/// Stands in for Unity's player loop. Each Frame turns the fed pointer, button and keys into
	/// messages, then runs Start, Update, due coroutines, LateUpdate, triggers and OnGUI by
	/// reflection, then destroys objects and loads any pending level.
	/// </summary>
	public static class Host {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string method;
			public float time;
			public int frame;
		}

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static List<(string, Rect)> drawing = new List<(string, Rect)>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<GameObject> pressedOn = new List<GameObject>(), hovered = new List<GameObject>();
		internal static string pendingLevel;
		internal static bool released;
		static bool loading, down, wasDown;
		static int frame;

		/// The buttons drawn in the last frame: label and rectangle in screen pixels from the top left.
		public static List<(string label, Rect rect)> Buttons { get; private set; } = new List<(string, Rect)>();
		/// Set by Application.Quit.
		public static bool Stopped { get; internal set; }

		public static void Register(string level, Action builder) => builders[level] = builder;

		/// Starts afresh: clock, input and timeScale reset, the level loaded now.
		public static void Start(string level) {
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			keysPressed.Clear();
			keysDown.Clear();
			down = wasDown = released = Stopped = false;
			pendingLevel = null;
			Load(level);
		}

		/// The pointer in screen pixels from the top left.
		public static void Pointer(float x, float y) => Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		public static void Mouse(bool pressed) => down = pressed;
		/// GetKeyDown is true in the next frame.
		public static void Key(KeyCode key) => keysPressed.Add(key);

		public static void Frame() {
			frame++;
			// Every frame advances exactly 1/60 s times timeScale, where Unity measures the real
			// frame time.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += 1 / 60f;
			keysDown = keysPressed;
			keysPressed = new HashSet<KeyCode>();

			bool pressed = down && !wasDown;
			released = wasDown && !down;
			wasDown = down;
			if (pressed) {
				// Here any enabled collider that is not on layer 2 counts as pressed wherever the
				// pointer is, while Unity raycasts from the pointer and picks only the collider it
				// hits.
				pressedOn = Active().Where(Under).ToList();
				Send(pressedOn, "OnMouseDown");
			} else if (down) {
				Send(pressedOn, "OnMouseDrag");
			}
			if (released) Send(pressedOn, "OnMouseUp");
			// Enter and exit go only to GUITexture objects here; Unity also sends them to
			// colliders under the pointer.
			List<GameObject> over = Active().Where(g => g.GetComponent<GUITexture>() is GUITexture t && t.enabled && Inside(t)).ToList();
			Send(over.Except(hovered).ToList(), "OnMouseEnter");
			Send(hovered.Except(over).ToList(), "OnMouseExit");
			hovered = over;

			for (bool again = true; again; ) {
				again = false;
				foreach (MonoBehaviour m in Behaviours().Where(m => !m.started)) {
					m.started = again = true;
					Call(m, "Start");
				}
			}
			Each("Update");
			foreach (Routine r in routines.ToList()) {
				if (r.owner == null) {
					routines.Remove(r);
					continue;
				}
				if (!r.owner.gameObject.activeInHierarchy || r.frame > frame || r.time > Time.time) continue;
				routines.Remove(r);
				if (r.method != null) Call(r.owner, r.method);
				else Step(r.owner, r.steps);
			}
			Each("LateUpdate");
			Triggers();
			drawing = new List<(string, Rect)>();
			Each("OnGUI", () => GUI.matrix = Matrix4x4.identity);
			Buttons = drawing;

			foreach (Object o in doomed.ToList()) Kill(o);
			doomed.Clear();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static void Load(string level) {
			foreach (GameObject g in objects.ToList()) Kill(g);
			routines.Clear();
			touching.Clear();
			pressedOn.Clear();
			hovered.Clear();
			Buttons = new List<(string, Rect)>();
			loading = true;
			builders[level]();
			loading = false;
			Application.loadedLevelName = level;
			for (int i = 0; i < objects.Count; i++) Wake(objects[i], false);
		}

		internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

		/// Enabled behaviours on active objects that have woken.
		internal static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && m.awoken).ToList();

		static void Each(string message, Action before = null) {
			foreach (MonoBehaviour m in Behaviours()) {
				if (!m.started || m.destroyed || !m.enabled || !m.gameObject.activeInHierarchy || Method(m, message) == null) continue;
				before?.Invoke();
				Call(m, message);
			}
		}

		static void Send(List<GameObject> targets, string message, object argument = null) {
			foreach (GameObject g in targets)
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
					if (m.enabled && !m.destroyed) Call(m, message, argument);
		}

		static MethodInfo Method(MonoBehaviour m, string name) {
			if (!methods.TryGetValue((m.GetType(), name), out MethodInfo method))
				methods[(m.GetType(), name)] = method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method;
		}

		/// Calls the message by name, private ones too, if the behaviour has it.
		internal static void Call(MonoBehaviour m, string name, object argument = null) {
			MethodInfo method = Method(m, name);
			if (method == null) return;
			try {
				method.Invoke(m, method.GetParameters().Length == 1 ? new[] { argument } : null);
			} catch (TargetInvocationException e) {
				// Rethrows the script's own exception with its stack trace, so it ends the Frame
				// call; Unity logs such an exception and carries on.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator steps) {
			if (steps.MoveNext())
				routines.Add(new Routine { owner = owner, steps = steps, frame = frame + 1, time = steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0 });
		}

		/// Awake, once, for each behaviour on the active objects of this branch; a level's wait for
		/// its builder to finish.
		internal static void Wake(GameObject g, bool branch = true) {
			if (loading || !g.activeInHierarchy) return;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				if (!m.awoken) {
					m.awoken = true;
					Call(m, "Awake");
				}
			if (branch)
				foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
		}

		/// A collider not on layer 2 covers the whole screen; a GUITexture its own rectangle.
		static bool Under(GameObject g) => g.components.Any(c => c is Collider col && col.enabled && g.layer != 2 || c is GUITexture t && t.enabled && Inside(t));

		static bool Inside(GUITexture t) {
			Vector3 p = t.transform.position, m = Input.mousePosition;
			Rect r = t.pixelInset;
			return new Rect(r.x + p.x * Screen.width, r.y + p.y * Screen.height, r.width, r.height).Contains(new Vector2(m.x, m.y));
		}

		/// OnTriggerEnter on both objects in the frame when two boxes, one a trigger, begin to overlap.
		static void Triggers() {
			// Overlap is tested on axis-aligned boxes that ignore rotation, with no Rigidbody
			// needed and no OnTriggerStay or OnTriggerExit, all unlike Unity.
			List<BoxCollider> boxes = Active().SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
			var bounds = boxes.Select(c => {
				Vector3 s = Vector3.Scale(c.size, c.transform.lossyScale) / 2, p = c.transform.TransformPoint(c.center);
				s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return (min: p - s, max: p + s);
			}).ToList();
			var now = new HashSet<(Collider, Collider)>();
			var begun = new List<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					var (a, b) = (bounds[i], bounds[j]);
					if (boxes[i].gameObject == boxes[j].gameObject || !boxes[i].isTrigger && !boxes[j].isTrigger
						|| a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y || a.min.z >= b.max.z || b.min.z >= a.max.z) continue;
					now.Add((boxes[i], boxes[j]));
					if (!touching.Contains((boxes[i], boxes[j]))) begun.Add((boxes[i], boxes[j]));
				}
			touching = now;
			foreach (var (a, b) in begun) {
				Send(new List<GameObject> { a.gameObject }, "OnTriggerEnter", b);
				Send(new List<GameObject> { b.gameObject }, "OnTriggerEnter", a);
			}
		}

		/// Clones the whole GameObject with its children and every component's fields; a field that
		/// points into the clone's hierarchy points at the clone's counterpart.
		internal static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone(source, map);
			foreach (var pair in map.Where(p => p.Key is Component))
				for (Type t = pair.Key.GetType(); t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0) {
							// Private fields are copied too unless they are readonly or
							// NonSerialized, whereas Unity's Instantiate copies only serialized
							// fields.
							object value = f.GetValue(pair.Key);
							f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object counterpart) ? counterpart : value);
						}
			clone.transform.localPosition = source.transform.position;
			clone.transform.localRotation = source.transform.rotation;
			clone.transform.localScale = source.transform.lossyScale;
			Wake(clone);
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = g.Add(c.GetType());
			foreach (Transform child in source.transform.children) {
				GameObject copy = Clone(child.gameObject, map);
				copy.transform.parentTransform = g.transform;
				g.transform.children.Add(copy.transform);
			}
			return g;
		}

		static void Kill(Object o) {
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove(c);
				return;
			}
			if (o is not GameObject g) return;
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			g.transform.parentTransform?.children.Remove(g.transform);
			foreach (Component part in g.components) part.destroyed = true;
			objects.Remove(g);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): the object model. GameObjects with components, the
// Transform hierarchy, Instantiate, Destroy and the lookups that the game calls. The Host class
// runs the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Object {
		[NonSerialized] internal bool destroyed;
		public string name;

		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
		/// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => Host.Instantiate(original);
		/// Takes effect at the end of the frame, children included.
		public static void Destroy(Object obj) => Host.doomed.Add(obj);

		/// Components of the type on active objects, as an array of that type.
		public static Object[] FindObjectsOfType(Type type) {
			Component[] found = Host.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			Host.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeSelf; set => SetActive(value); }

		/// Wakes the behaviours that become active for the first time.
		public void SetActive(bool value) {
			activeSelf = value;
			Host.Wake(this);
		}

		public void SetActiveRecursively(bool value) {
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		internal Component Add(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Add(typeof(T));
			Host.Wake(this);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public Component GetComponent(string type) => owner.components.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() where T : Component => owner.components.OfType<T>().ToArray();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;

		/// Calls the method by name once delay seconds of scaled time have passed.
		public void Invoke(string methodName, float delay) => Host.routines.Add(new Host.Routine { owner = this, method = methodName, time = Time.time + delay });
		/// Runs to the first yield now; yield null waits a frame, WaitForSeconds scaled seconds.
		public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		/// Setting it keeps the world position, rotation and scale.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Matrix4x4 localToWorldMatrix => (parent == null ? Matrix4x4.identity : parent.localToWorldMatrix) * Matrix4x4.TRS(localPosition, localRotation, localScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 position {
			get => parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint(localPosition);
			set => localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint(value);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * translation : translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint(p);
	}
}

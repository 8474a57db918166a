// Stand-in for the Unity engine (UnityEngine): the built-in components and assets that the game
// uses. Nothing is drawn or played: they keep the state that the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object { }

	public class GUIStyle { }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		internal Mesh Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), uv = (Vector2[])uv.Clone(), triangles = (int[])triangles.Clone() };

		/// Joins the meshes, each under its matrix; entries without a mesh are skipped.
		public void CombineMeshes(CombineInstance[] combine) {
			var v = new List<Vector3>();
			var u = new List<Vector2>();
			var t = new List<int>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				foreach (int i in c.mesh.triangles) t.Add(v.Count + i);
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint(p));
				u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray();
			uv = u.ToArray();
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		[NonSerialized] bool own;

		/// The first read gives this filter its own copy of the shared mesh, or a new mesh if it has none.
		public Mesh mesh {
			get {
				if (sharedMesh == null) sharedMesh = new Mesh();
				else if (!own) sharedMesh = sharedMesh.Copy();
				own = true;
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class AudioSource : Component {
		float level = 1;
		public bool mute;
		public bool isPlaying { get; private set; }
		public float volume { get => level; set => level = Math.Clamp(value, 0f, 1f); }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleEmitter : Component {
		/// How many particles were emitted.
		public int particleCount { get; private set; }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) => particleCount++;
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		/// In screen pixels from the bottom left, moved by the transform's position in screen fractions.
		public Rect pixelInset;
	}

	public class TextMesh : Component {
		public string text = "";
	}
}

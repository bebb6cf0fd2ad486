// Stand-in for Unity's engine (UnityEngine), which can't be had here: only the members the scripts call,
// enough for them to run. Nothing is rendered; a Quaternion only holds the Euler angles it was made from.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class Object {
		public string name;
		public static implicit operator bool(Object o) => o is not null;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = new GameObject(original.name);
			g.transform.localPosition = position;
			g.transform.rotation = rotation;
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}
	public class Behaviour : Component {}
	public class MonoBehaviour : Behaviour {}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			scene.Add(this);
		}

		public static GameObject Find(string name) => scene.Find(g => g.name == name);

		public Component AddComponent(System.Type type) {
			Component c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(System.Type type) => components.Find(type.IsInstanceOfType);
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion rotation;
		public Vector3 localScale = Vector3.one;
		Transform p;
		List<Transform> children = new List<Transform>();

		public Transform parent {
			get => p;
			set { p?.children.Remove(this); p = value; p?.children.Add(this); }
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 one => new Vector3(1, 1, 1);
	}
	public record struct Vector2(float x, float y);

	public record struct Quaternion(Vector3 eulerAngles) {
		public Quaternion(float x, float y, float z, float w) : this(new Vector3()) {}
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
	}

	public class Mathf {
		public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
		public static int RoundToInt(float f) => (int)System.Math.Round(f);
	}
	public class Debug { public static void Log(object message) => System.Console.WriteLine(message); }

	public class TextAsset : Object { public string text; }
	public class Texture2D : Object { public int width, height; }
	public class GUIText : Behaviour { public string text; }
	public class TextMesh : Component {}

	public class Mesh : Object { public Vector3[] vertices, normals; public Vector2[] uv; public int[] triangles; }
	public class MeshFilter : Component { public Mesh mesh; }
	public class MeshRenderer : Component {}
	public class MeshCollider : Component { public Mesh mesh; }
	public class TerrainCollider : Component { public TerrainData terrainData; }
	public class SplatPrototype { public Texture2D texture; public Vector2 tileSize; }

	// Keeps the whole heightmap it is given: the scripts always pass 0,0 and the full size.
	public class TerrainData : Object {
		public int heightmapResolution;
		public Vector3 size;
		public SplatPrototype[] splatPrototypes;
		float[,] heights;
		public void SetDetailResolution(int detailResolution, int resolutionPerPatch) {}
		public float[,] GetHeights(int xBase, int yBase, int width, int height) => heights ?? new float[height, width];
		public void SetHeights(int xBase, int yBase, float[,] h) => heights = h;
	}

	// Reads the whole address when made, so a coroutine's yield finds it done.
	public class WWW {
		public byte[] bytes = new byte[0];
		public string error;

		public WWW(string url) {
			try { bytes = url.StartsWith("file://") ? File.ReadAllBytes(url.Substring(7)) : new System.Net.Http.HttpClient().GetByteArrayAsync(url).Result; }
			catch (System.Exception e) { error = e.Message; }
		}
	}

	// Loads from the Resources folder beside the program: a file of that very name is a TextAsset,
	// NAME.prefab a prefab named NAME that is not in the scene.
	public class Resources {
		public static Object Load(string name) {
			string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", name);
			if (File.Exists(path)) return new TextAsset { name = name, text = File.ReadAllText(path) };
			if (!File.Exists(path + ".prefab")) return null;
			GameObject prefab = new GameObject(name);
			GameObject.scene.Remove(prefab);
			return prefab;
		}
	}

	// The host sets the stream progress; LoadLevel records the level asked for.
	public class Application {
		public static float streamProgress;
		public static int loadedLevel;
		public static float GetStreamProgressForLevel(int level) => streamProgress;
		public static void LoadLevel(int level) => loadedLevel = level;
	}
}

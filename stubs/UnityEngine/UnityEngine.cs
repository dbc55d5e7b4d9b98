// A plain stand-in for Unity (UnityEngine), not Unity itself: only the members that src/Scripts
// and example/ call, written from those callers. Nothing is drawn: renderers only keep what they are given.
// Engine, Input.held and Resources.Add are the host's part: running a frame, the input, the prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class SerializeField : Attribute {}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance (Vector3 a, Vector3 b) { return (float)Math.Sqrt(Dot(a - b, a - b)); }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float d = Distance(current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}
		public override string ToString () { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	/// <summary>
	/// Holds no values in this stub, so rotations are stored but do nothing, unlike Unity's
	/// quaternion with its four components.
	/// </summary>
	public struct Quaternion {}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color green = new Color { g = 1, a = 1 };
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Sin (float f) { return (float)Math.Sin(f); }
	}

	public enum KeyCode { A, D, S, W, Mouse0 }

	public static class Input {
		public static Vector3 mousePosition;
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();	//set by the host.
		public static bool GetKey (KeyCode key) { return held.Contains(key); }
	}

	public static class Time {
		internal static double now;
		public static float timeScale = 1;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// A fixed 1/60 of timeScale each frame in this stub, where Unity measures the real time
		/// since the last frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60; } }
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public class Object {
		public string name;

		//taken out at the end of the frame.
		public static void Destroy (Object obj) { Engine.doomed.Add((GameObject)obj); }

		//a copy with the original's tag and its components' field values.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// The original is cast to GameObject, so passing a component throws here, where Unity
			// clones a component's whole object and returns the copied component.
			GameObject o = (GameObject)original, copy = new GameObject(o.name + "(Clone)") { tag = o.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in o.components.Skip(1))
				copy.components.Add(c.CopyTo(copy));
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool started;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject Find (string name) { return Engine.scene.Find(g => g.name == name); }

		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.scene.Where(g => g.tag == tag).ToArray(); }

		//calls a message on every script, private ones too.
		internal void Send (string message, params object[] args) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
				MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(b, args);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal Component CopyTo (GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
	}

	public class MonoBehaviour : Component {
		//runs up to the first yield.
		public void StartCoroutine (IEnumerator routine) { Engine.Resume(routine); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	//the prefabs, handed over by the host; they are not in the scene.
	public static class Resources {
		static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		/// <summary>
		/// A path that was never added throws KeyNotFoundException in this stub, where Unity's Load
		/// returns null.
		/// </summary>
		public static Object Load (string path) { return prefabs[path]; }
		public static void Add (GameObject prefab) {
			Engine.scene.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}
	}

	//an orthographic camera.
	public class Camera : Component {
		public float orthographicSize = 5;

		/// <summary>
		/// Takes the first object in the scene with a Camera and throws if there is none, where
		/// Unity picks an enabled camera tagged MainCamera and gives null when there is none.
		/// </summary>
		public static Camera main { get { return Engine.scene.Select(g => g.GetComponent<Camera>()).First(c => c != null); } }

		float Width { get { return 2 * orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			return transform.position + new Vector3((p.x / Screen.width - 0.5f) * Width, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
		}

		public Vector3 WorldToViewportPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / Width + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Gives a shader for any name in this stub, where Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Material (Shader shader) { name = shader.name; }
	}

	public class LineRenderer : Component {
		public bool enabled = true;
		public Material material;
		public Vector3[] positions;
		public void SetVertexCount (int count) { positions = new Vector3[count]; }
		/// <summary>
		/// SetWidth and SetColors keep nothing in this stub, unlike Unity, where they set the
		/// line's start and end widths and colours.
		/// </summary>
		public void SetWidth (float start, float end) {}
		public void SetColors (Color start, Color end) {}
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
	}

	public class Light : Component {
		public float intensity = 1;
	}

	public class GUIText : Component {
		public string text;
	}

	public static class GUI {
		public static List<Rect> boxes = new List<Rect>();	//those of the last OnGUI.
		public static void Box (Rect position, string text) { boxes.Add(position); }
	}

	//a sphere.
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		//the nearest collider in the ray's way, not one that holds its origin.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			direction = direction * (1 / (float)Math.Sqrt(Vector3.Dot(direction, direction)));
			foreach (Collider c in Engine.scene.Select(g => g.GetComponent<Collider>()).Where(c => c != null)) {
				Vector3 d = c.transform.position - origin;
				float along = Vector3.Dot(d, direction), r2 = c.radius * c.radius, off = Vector3.Dot(d, d) - along * along;
				float enter = along - (float)Math.Sqrt(r2 - off);
				if (off <= r2 && enter >= 0 && enter <= maxDistance) {
					maxDistance = enter;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		//OnCollisionEnter to both objects of each pair that starts to touch.
		internal static void Step (GameObject[] live) {
			Collider[] all = live.Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (Vector3.Distance(all[i].transform.position, all[j].transform.position) < all[i].radius + all[j].radius
							&& now.Add((all[i], all[j])) && !touching.Contains((all[i], all[j]))) {
						all[i].gameObject.Send("OnCollisionEnter", new Collision { gameObject = all[j].gameObject });
						all[j].gameObject.Send("OnCollisionEnter", new Collision { gameObject = all[i].gameObject });
					}
			touching = now;
		}
	}

	//the host's frame loop.
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
		static List<(IEnumerator routine, double at)> waiting = new List<(IEnumerator, double)>();

		//an empty scene at time 0, running.
		public static void Reset () {
			scene.Clear();
			doomed.Clear();
			waiting.Clear();
			Time.now = 0;
			Time.timeScale = 1;
		}

		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds w = routine.Current as WaitForSeconds;
				waiting.Add((routine, Time.now + (w == null ? 0 : w.seconds)));
			}
		}

		//one frame of 1/60 s.
		public static void Frame () {
			GameObject[] live = scene.ToArray();
			foreach (GameObject g in live)
				if (!g.started) {
					g.started = true;
					g.Send("Start");
				}
			Physics.Step(live);
			foreach (GameObject g in live)
				g.Send("Update");
			foreach (var w in waiting.Where(w => w.at <= Time.now + 1e-6).ToArray()) {
				waiting.Remove(w);
				Resume(w.routine);
			}
			GUI.boxes.Clear();
			foreach (GameObject g in live)
				g.Send("OnGUI");
			foreach (GameObject g in doomed)
				if (scene.Remove(g))
					g.Send("OnDestroy");
			doomed.Clear();
			Time.now += Time.deltaTime;
		}
	}

}

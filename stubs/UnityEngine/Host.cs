// Plain stand-in for the Unity engine: the frame loop with its simple physics, input, screen and
// GUI. Nothing is drawn and no browser opens: the host reads what a GUI pass drew and what URLs
// were opened from Host.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity = angularVelocity + torque; }
	}

	public enum ForceMode { VelocityChange }

	/// <summary>A sphere of this radius around its object.</summary>
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Material : Object { }
	public class ParticleSystem : Component { }
	public class Renderer : Behaviour { }

	public class GUIStyle {
		public int fontSize;
	}

	public enum KeyCode { Y }

	public static class Time {
		internal static int frame;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input {
		internal static KeyCode? key;
		internal static bool button;

		/// <summary>In pixels, y from the bottom of the screen.</summary>
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode code) { return key == code; }
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
	}

	public static class Screen {
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class GUI {
		public static int depth;
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { Host.drawn.Add((image, position, color)); }
	}

	public static class GUILayout {
		public static void Label(string text) { Host.labels.Add(text); }
	}

	public static class Application {
		public static void OpenURL(string url) { Host.urls.Add(url); }
	}

	/// <summary>
	/// The engine's side, not Unity's API: runs frames, takes input, and keeps what the last GUI
	/// pass drew, the URLs opened and the exceptions the scripts threw.
	/// </summary>
	public static class Host {
		public static readonly List<string> labels = new List<string>(), urls = new List<string>();
		public static readonly List<(Texture texture, Rect rect, Color color)> drawn = new List<(Texture, Rect, Color)>();
		public static readonly List<Exception> errors = new List<Exception>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		/// <summary>Destroys every object and starts the clock again, for a new scene.</summary>
		public static void NewScene() {
			foreach (GameObject go in GameObject.scene.ToArray()) Object.Destroy(go);
			Time.time = 0;
			Input.key = null;
			Input.button = false;
			contacts.Clear();
			labels.Clear();
			drawn.Clear();
			urls.Clear();
			errors.Clear();
		}

		/// <summary>The components of that kind on active objects of the scene.</summary>
		public static List<T> FindAll<T>() where T : Component {
			return GameObject.scene.FindAll(go => go.activeInHierarchy).ConvertAll(go => go.GetComponent<T>()).FindAll(c => c is not null);
		}

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>The key is down for the next frame.</summary>
		public static void Press(KeyCode key) { Input.key = key; }

		/// <summary>Moves the pointer (y from the bottom) and holds or lets go of its button.</summary>
		public static void Point(float x, float y, bool pressed) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.button = pressed;
		}

		public static void Run(float seconds, float deltaTime = 0.02f) {
			for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--) Frame(deltaTime);
		}

		/// <summary>One frame; objects made or destroyed in it are handled from the next one.</summary>
		public static void Frame(float deltaTime) {
			Time.frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			GameObject[] objects = GameObject.scene.ToArray();
			Each(objects, false, b => {
				if (b.started) return;
				b.started = true;
				b.Send("Start");
			});
			Each(objects, false, b => b.Send("FixedUpdate"));
			Each(objects, false, b => b.Send("Update"));
			Each(objects, true, b => b.RunRoutines());
			Physics(objects, deltaTime);
			labels.Clear();
			drawn.Clear();
			Each(objects, false, b => b.Send("OnGUI"));
			Input.key = null;
		}

		static void Each(GameObject[] objects, bool disabledToo, Action<MonoBehaviour> act) {
			foreach (GameObject go in objects) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour b && go.activeInHierarchy && !b.destroyed && (disabledToo || b.enabled)) act(b);
				}
			}
		}

		/// <summary>Bodies move by their velocity; colliders that begin to overlap get OnTriggerEnter.</summary>
		static void Physics(GameObject[] objects, float deltaTime) {
			var colliders = new List<Collider>();
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy) continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body is not null && !body.isKinematic) {
					if (body.useGravity) body.velocity.y -= 9.81f * deltaTime;
					go.transform.position = go.transform.position + body.velocity * deltaTime;
					go.transform.rotation = Quaternion.Euler(body.angularVelocity * (deltaTime * 180 / MathF.PI)) * go.transform.rotation;
				}
				foreach (Component c in go.components) if (c is Collider col) colliders.Add(col);
			}
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					touching.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					if (a.gameObject.activeInHierarchy) a.gameObject.Send("OnTriggerEnter", b);
					if (b.gameObject.activeInHierarchy) b.gameObject.Send("OnTriggerEnter", a);
				}
			}
			contacts = touching;
		}
	}
}

// Stand-in per il motore Unity (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.SocialPlatforms): solo i membri che gli script di src/ chiamano, più il lato host di Motore.
// Non disegna, non suona e non invia nulla: tiene gli oggetti della scena e chiama gli script per nome.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// The original is cast to GameObject, so unlike Unity, instantiating a component or
			// any other Object throws InvalidCastException.
			return (T)(Object)Motore.Copia((GameObject)(Object)original, position);
		}

		public static void Destroy(Object obj) {
			Motore.Distruggi(obj);
		}

		/// <summary>
		/// This is empty here. In Unity, DontDestroyOnLoad keeps the object alive when another
		/// scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> componenti = new List<Component>();
		internal bool asset, distrutto;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		internal GameObject(string nome) {
			name = nome;
			transform = new Transform { gameObject = this };
			componenti.Add(transform);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// OnEnable e OnDisable vanno agli script degli oggetti il cui stato nella gerarchia cambia.
		public void SetActive(bool value) {
			var albero = Motore.Albero(this).Select(g => (g, prima: g.activeInHierarchy)).ToList();
			activeSelf = value;
			foreach (var (g, prima) in albero) {
				if (prima != g.activeInHierarchy && !g.asset && !g.distrutto) {
					foreach (var s in g.componenti.OfType<MonoBehaviour>().ToList()) {
						Motore.Invia(s, prima ? "OnDisable" : "OnEnable");
					}
				}
			}
		}

		public T GetComponent<T>() {
			return componenti.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			componenti.Add(c);
			// Unlike Unity, this stub calls only Awake here, never OnEnable. A script added to an
			// inactive or asset object never gets Awake, even when SetActive later activates it,
			// whereas Unity runs Awake on first activation.
			if (c is MonoBehaviour s && !asset && activeInHierarchy) {
				Motore.Sveglia(s);
			}
			return c;
		}

		public static GameObject Find(string name) {
			return Motore.scena.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Motore.scena.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
	}

	public class MonoBehaviour : Component {
		internal bool svegliato, avviato;

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Motore.invocazioni.Add(new Motore.Invocazione { script = this, metodo = methodName, attesa = time, periodo = repeatRate });
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	public class Transform : Component {
		Transform genitore;
		internal readonly List<Transform> figli = new List<Transform>();
		/// <summary>
		/// This is a plain field holding a world position. Moving a parent does not move its
		/// children, unlike Unity's Transform.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get => genitore;
			set { genitore?.figli.Remove(this); genitore = value; value?.figli.Add(this); }
		}

		// Ruota la posizione attorno a point sull'asse axis (formula di Rodrigues).
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			var k = axis.normalized;
			var v = position - point;
			float a = angle * MathF.PI / 180, cos = MathF.Cos(a), sin = MathF.Sin(a);
			float kv = k.x * v.x + k.y * v.y + k.z * v.z;
			var kxv = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + kxv * sin + k * (kv * (1 - cos));
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		float Lunghezza => MathF.Sqrt(x * x + y * y + z * z);

		public Vector3 normalized => Lunghezza > 1e-5f ? this * (1 / Lunghezza) : new Vector3(0, 0, 0);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			var d = target - current;
			float l = d.Lunghezza;
			return l <= maxDistanceDelta || l == 0 ? target : current + d * (maxDistanceDelta / l);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x; this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r; this.g = g; this.b = b; a = 1;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class TrailRenderer : Component {
		public Color startColor, endColor;
	}

	public class ParticleSystem : Component {
		public float playbackSpeed = 1;
	}

	public class Animator : Component {
		readonly Dictionary<string, bool> valori = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => valori[name] = value;

		public bool GetBool(string name) => valori.TryGetValue(name, out var v) && v;
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Once Play is called, isPlaying stays true for good. In Unity it turns false again when
		/// the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// Collider 3D: un quad grande quanto localScale, centrato sulla posizione.
	public class Collider : Component {
	}

	// Collider 2D: un cerchio di raggio radius attorno alla posizione (z non conta).
	public class Collider2D : Component {
		public float radius = 0.5f;
	}

	public class Camera : Component {
		/// <summary>
		/// This returns the first active object with a Camera and ignores the MainCamera tag that
		/// Unity's Camera.main requires.
		/// </summary>
		public static Camera main => Motore.scena.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// Il punto dello schermo vale come x, y del mondo.
		public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = new Vector3(pos.x, pos.y, transform.position.z) };
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		/// <summary>
		/// The ray's direction and z are ignored. The hit is the first object in scene order whose
		/// rectangle contains the origin's x and y, not the nearest collider along the ray as in
		/// Unity.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			foreach (var g in Motore.scena.Where(g => g.activeInHierarchy && !g.distrutto)) {
				var c = g.GetComponent<Collider>();
				var p = g.transform.position;
				var s = g.transform.localScale;
				if (c != null && MathF.Abs(ray.origin.x - p.x) <= s.x / 2 && MathF.Abs(ray.origin.y - p.y) <= s.y / 2) {
					hitInfo = new RaycastHit { collider = c };
					return true;
				}
			}
			hitInfo = default;
			return false;
		}
	}

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		internal static readonly List<Touch> tocchi = new List<Touch>();

		public static int touchCount => tocchi.Count;

		public static Touch GetTouch(int index) => tocchi[index];
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random {
		static readonly System.Random generatore = new System.Random();

		public static int Range(int min, int max) => generatore.Next(min, max);
	}

	public enum LogType { Log }

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	// Cartella dei dati e piattaforma vengono dalle variabili d'ambiente UNITY_PERSISTENT_DATA_PATH e UNITY_PLATFORM.
	public static class Application {
		public static string persistentDataPath {
			get {
				var cartella = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(cartella)) {
					cartella = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Gioco");
				}
				Directory.CreateDirectory(cartella);
				return cartella;
			}
		}

		public static RuntimePlatform platform {
			get {
				var valore = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				return string.IsNullOrEmpty(valore) ? RuntimePlatform.LinuxPlayer : Enum.Parse<RuntimePlatform>(valore);
			}
		}

		/// <summary>
		/// This stub prints the URL to the console instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public static class GUI {
		// Le etichette dell'ultimo frame, per l'host.
		public static readonly List<string> etichette = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) => etichette.Add(text);
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {
	// Solo perché la riga using di ManagePallina trovi il namespace.
	internal class Segnaposto {
	}
}

namespace UnityEngine.SocialPlatforms {
	// Solo perché la riga using di ManageShop trovi il namespace.
	internal class Segnaposto {
	}
}

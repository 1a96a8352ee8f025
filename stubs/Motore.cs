// Stand-in per il ciclo del motore Unity, lato host: crea oggetti e asset, esegue un frame, imposta i
// tocchi del frame seguente, svuota la scena. Lo chiamano solo l'avvio e i test, non gli script di src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Motore {
		// Gli oggetti della scena; gli asset (i prefab) ne restano fuori.
		public static readonly List<GameObject> scena = new List<GameObject>();
		internal static readonly List<Invocazione> invocazioni = new List<Invocazione>();
		static readonly List<Component> componentiDaTogliere = new List<Component>();
		static HashSet<(Collider2D, Collider2D)> contatti = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> metodi = new Dictionary<(Type, string), MethodInfo>();

		internal class Invocazione {
			public MonoBehaviour script;
			public string metodo;
			public float attesa, periodo;
		}

		// Un oggetto della scena, o un asset se asset è vero o se lo è il padre.
		public static GameObject Crea(string nome, string tag = "Untagged", GameObject padre = null, bool asset = false) {
			var g = new GameObject(nome) { tag = tag, asset = asset || (padre != null && padre.asset) };
			g.transform.parent = padre?.transform;
			if (!g.asset) scena.Add(g);
			return g;
		}

		public static void Svuota() {
			scena.Clear();
			invocazioni.Clear();
			componentiDaTogliere.Clear();
			contatti.Clear();
			Input.tocchi.Clear();
			GUI.etichette.Clear();
			Time.timeScale = 1;
			AudioListener.volume = 1;
		}

		// Un tocco che comincia nel frame seguente, e solo in quello.
		public static void Tocca(Vector2 posizione) {
			Input.tocchi.Add(new Touch { phase = TouchPhase.Began, position = posizione });
		}

		public static void Frame(float durata) {
			Time.deltaTime = durata * Time.timeScale;
			var script = Script();
			foreach (var s in script) {
				if (!s.avviato && Vivo(s)) {
					s.avviato = true;
					Invia(s, "Start");
				}
			}
			foreach (var s in script) {
				if (Vivo(s)) Invia(s, "Update");
			}
			foreach (var i in invocazioni.ToList()) {
				if (i.script.gameObject.distrutto) {
					invocazioni.Remove(i);
					continue;
				}
				i.attesa -= Time.deltaTime;
				if (i.attesa <= 0) {
					i.attesa += i.periodo;
					Invia(i.script, i.metodo);
				}
			}
			Contatti();
			GUI.etichette.Clear();
			foreach (var s in Script()) {
				if (Vivo(s)) Invia(s, "OnGUI");
			}
			foreach (var g in scena.Where(g => g.distrutto).ToList()) {
				scena.Remove(g);
				g.transform.parent = null;
			}
			foreach (var c in componentiDaTogliere) c.gameObject.componenti.Remove(c);
			componentiDaTogliere.Clear();
			Input.tocchi.Clear();
		}

		static List<MonoBehaviour> Script() {
			return scena.Where(g => !g.distrutto && g.activeInHierarchy).SelectMany(g => g.componenti.OfType<MonoBehaviour>()).ToList();
		}

		static bool Vivo(Component c) {
			return !c.gameObject.distrutto && c.gameObject.activeInHierarchy && c.gameObject.componenti.Contains(c);
		}

		// OnTriggerEnter2D a tutti gli script dei due oggetti, quando due cerchi cominciano a toccarsi.
		static void Contatti() {
			var collider = scena.Select(g => g.GetComponent<Collider2D>()).Where(c => c != null).ToList();
			var ora = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < collider.Count; i++) {
				for (int j = i + 1; j < collider.Count; j++) {
					var a = collider[i];
					var b = collider[j];
					if (!Vivo(a) || !Vivo(b)) continue;
					var pa = a.transform.position;
					var pb = b.transform.position;
					float dx = pa.x - pb.x, dy = pa.y - pb.y, r = a.radius + b.radius;
					// In this stub, any two overlapping circles get OnTriggerEnter2D, with none of
					// Unity's checks for isTrigger or a Rigidbody2D. OnTriggerStay2D and
					// OnTriggerExit2D are never sent.
					if (dx * dx + dy * dy > r * r) continue;
					ora.Add((a, b));
					if (contatti.Contains((a, b))) continue;
					foreach (var s in a.gameObject.componenti.OfType<MonoBehaviour>().ToList()) Invia(s, "OnTriggerEnter2D", b);
					foreach (var s in b.gameObject.componenti.OfType<MonoBehaviour>().ToList()) Invia(s, "OnTriggerEnter2D", a);
				}
			}
			contatti = ora;
		}

		internal static void Sveglia(MonoBehaviour s) {
			if (s.svegliato) return;
			s.svegliato = true;
			Invia(s, "Awake");
		}

		// Chiama il messaggio per nome, pubblico o no; come Unity, un'eccezione va nel log e il gioco prosegue.
		internal static void Invia(MonoBehaviour s, string nome, params object[] argomenti) {
			var chiave = (s.GetType(), nome);
			if (!metodi.TryGetValue(chiave, out var m)) {
				metodi[chiave] = m = s.GetType().GetMethod(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try {
				m?.Invoke(s, argomenti);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		internal static IEnumerable<GameObject> Albero(GameObject g) {
			return new[] { g }.Concat(g.transform.figli.ToList().SelectMany(f => Albero(f.gameObject)));
		}

		internal static void Distruggi(Object obj) {
			if (obj is GameObject g) {
				foreach (var o in Albero(g)) o.distrutto = true;
			} else if (obj is Component c) {
				componentiDaTogliere.Add(c);
			}
		}

		// Copia l'oggetto con figli e componenti; i campi che puntano dentro la copia puntano alla copia.
		internal static GameObject Copia(GameObject originale, Vector3 posizione) {
			var mappa = new Dictionary<Object, Object>();
			var radice = CopiaAlbero(originale, null, mappa);
			radice.name = originale.name + "(Clone)";
			var spostamento = posizione - originale.transform.position;
			var oggetti = mappa.Values.OfType<GameObject>().ToList();
			// Positions here are world positions that do not follow their parents, so every copied
			// object is moved by the same offset. Unity moves only the root and lets the children
			// follow.
			foreach (var g in oggetti) g.transform.position += spostamento;
			foreach (var coppia in mappa.Where(c => c.Key is Component && !(c.Key is Transform))) {
				for (var t = coppia.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
					// This copies every instance field, private ones included, whereas Unity's
					// Instantiate copies only serialized fields.
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(coppia.Value, Rimappa(f.GetValue(coppia.Key), mappa));
					}
				}
			}
			scena.AddRange(oggetti);
			foreach (var g in oggetti.Where(g => g.activeInHierarchy)) {
				foreach (var s in g.componenti.OfType<MonoBehaviour>()) Sveglia(s);
			}
			return radice;
		}

		static GameObject CopiaAlbero(GameObject o, Transform padre, Dictionary<Object, Object> mappa) {
			var c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
			c.transform.position = o.transform.position;
			c.transform.localScale = o.transform.localScale;
			c.transform.parent = padre;
			mappa[o] = c;
			mappa[o.transform] = c.transform;
			foreach (var comp in o.componenti.Where(x => !(x is Transform))) {
				var nuovo = (Component)Activator.CreateInstance(comp.GetType());
				nuovo.gameObject = c;
				c.componenti.Add(nuovo);
				mappa[comp] = nuovo;
			}
			foreach (var f in o.transform.figli) CopiaAlbero(f.gameObject, c.transform, mappa);
			return c;
		}

		static object Rimappa(object valore, Dictionary<Object, Object> mappa) {
			if (valore is Object o && mappa.TryGetValue(o, out var copia)) return copia;
			if (valore is Array a) {
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Rimappa(b.GetValue(i), mappa), i);
				return b;
			}
			return valore;
		}
	}
}

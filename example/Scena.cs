/*
 * Builds a headless copy of the game scene from the src scripts, fills by hand every Inspector
 * field they read, then runs one frame so their Start methods execute. Scripts get Awake as soon
 * as they are added to an active object. Prefabs made with Asset stay outside the scene until
 * Instantiate copies them in. Esegui turns one text command into a menu, shop, ad or Game Center
 * call, a simulated tap or a ring contact, then advances one frame; Schermo reads the visible
 * state back as text. All state lives in Motore's static scene and in Salvataggio.control, so
 * building a new Scena empties the previous one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// La parte dell'host: costruisce in codice la scena del gioco con gli script di src/, imposta i campi
/// dell'Inspector, esegue i frame da 1/60 s e traduce i comandi scritti in tocchi, clic sui bottoni e contatti
/// tra anelli. La usano l'avvio e i test.
/// </summary>
public class Scena {

	/// <summary>
	/// Each command advances the engine by one frame of this length. Motore sets Time.deltaTime to
	/// this value times Time.timeScale, so it is zero while the game is paused.
	/// </summary>
	public const float durataFrame = 1 / 60f;

	/// <summary>
	/// These are kept after construction so that Esegui can call button handlers directly and
	/// Schermo can inspect the objects they manage.
	/// </summary>
	public ManageMenu menu;
	public ManageShop negozio;
	public ManageNucleo nucleo;
	public ManageWarning warning;
	public VideoAds video;
	public GamecenterGravityTris gameCenter;

	static GameObject Oggetto(string nome, GameObject padre = null, string tag = "Untagged") {
		return Motore.Crea(nome, tag, padre);
	}

	/// <summary>
	/// An asset is left out of Motore.scena. Its scripts therefore get no Awake, Start, Update or
	/// contacts until Instantiate copies it into the scene.
	/// </summary>
	static GameObject Asset(string nome, string tag = "Untagged") {
		return Motore.Crea(nome, tag, asset: true);
	}

	static Text Testo(string nome, GameObject padre) {
		return Oggetto(nome, padre).AddComponent<Text>();
	}

	/// <summary>
	/// Names count from 1, so a series of 4 called MoneteGratis gives MoneteGratis1 to
	/// MoneteGratis4.
	/// </summary>
	static GameObject[] Serie(string nome, int quanti, GameObject padre, bool attivi) {
		var oggetti = new GameObject[quanti];
		for (int k = 0; k < quanti; k++) {
			oggetti[k] = Oggetto(nome + (k + 1), padre);
			oggetti[k].SetActive(attivi);
		}
		return oggetti;
	}

	static Sprite Immagine(string nome) {
		return new Sprite { name = nome };
	}

	/// <summary>
	/// Motore.Contatti compares only these radii. For example, a ball of radius 0.1 and the nucleus
	/// of radius 1 start touching when their centres are 1.1 apart or less.
	/// </summary>
	static void Cerchio(GameObject g, float raggio) {
		g.AddComponent<Collider2D>().radius = raggio;
	}

	static void Effimero(GameObject g, float secondi) {
		g.AddComponent<DestroyByTimeTarget>().timerTarget = secondi;
	}

	public Scena() {
		Motore.Svuota();
		// Come all'avvio di un'app nuova: il primo Salvataggio che si sveglia diventa control.
		Salvataggio.control = null;
		// This must come before every other script. Scripts added below get Awake inside
		// AddComponent, and their Start, in the first frame, reads Salvataggio.control.
		Oggetto("Salvataggio").AddComponent<Salvataggio>();

		var camera = Oggetto("Main Camera", tag: "MainCamera");
		camera.transform.position = new Vector3(0, 1, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<FPSCartoon>();

		// Prefab degli effetti e del bottone del nucleo
		var kernelParticles = Asset("KernelParticles", "KernelParticles");
		Effimero(kernelParticles, 3);
		var particleTouchKernel = Asset("ParticleTouchKernel");
		particleTouchKernel.AddComponent<ParticleSystem>();
		Effimero(particleTouchKernel, 2);
		var distruttoreAnelli = Asset("DistruttoreAnelli", "Distruttore");
		distruttoreAnelli.AddComponent<DistruttoreAnelli>();
		Cerchio(distruttoreAnelli, 1);
		var bottoneKernel = Asset("BottoneKernel");
		// The kernel button is a prefab. The kernel command looks for an instance of it that has
		// been copied into the scene.
		var esplosione = bottoneKernel.AddComponent<ManageNucleoExplosion>();
		esplosione.particleTouchKernel = particleTouchKernel;
		esplosione.distruttoreAnelli = distruttoreAnelli;

		// Six explosion prefabs, each with two particle systems handed to DestroyByTime. Every
		// ring's CircleCollider receives the same array.
		var esplosioni = new GameObject[6];
		for (int k = 0; k < 6; k++) {
			esplosioni[k] = Asset("Esplosione" + (k + 1));
			var d = esplosioni[k].AddComponent<DestroyByTime>();
			d.effetto = esplosioni[k].AddComponent<ParticleSystem>();
			d.effetto2 = esplosioni[k].AddComponent<ParticleSystem>();
			d.timerTarget = 2;
			esplosioni[k].AddComponent<ParticleSystemScaler>();
		}

		// Prefab degli anelli: cerchi larghi attorno al nucleo, che il distruttore tocca da x = -4.
		GameObject Anello(string nome, string tag) {
			var anello = Asset(nome, tag);
			anello.AddComponent<ManageAnelli1>();
			Cerchio(anello, 3.5f);
			// The child holds CircleCollider but no Collider2D, so Motore.Contatti never sees it.
			// The hit command calls its OnTriggerEnter2D by hand instead.
			var figlio = Motore.Crea("CircleCollider", "Circ3", anello);
			var cc = figlio.AddComponent<CircleCollider>();
			cc.particlesExplosion = esplosioni;
			cc.kernelParticles = kernelParticles;
			cc.bottoneKernel = bottoneKernel;
			return anello;
		}

		// Nucleo
		var oggettoNucleo = Oggetto("Nucleo", tag: "Nucleo");
		// This is the same centre as the Distruttore, the background quad and the tap point (0,
		// 1).
		oggettoNucleo.transform.position = new Vector3(0, 1, 0);
		nucleo = oggettoNucleo.AddComponent<ManageNucleo>();
		nucleo.mySprite = oggettoNucleo.AddComponent<SpriteRenderer>();
		nucleo.nuclei = Enumerable.Range(0, 10).Select(k => Immagine("Nucleo" + k)).ToArray();
		nucleo.mySprite.sprite = nucleo.nuclei[0];
		// There is one blue ring prefab (tag Circ1) and one orange ring prefab (tag Circ2) for
		// each pack from 1 to 5, in pack order.
		nucleo.cerchiBlu = Enumerable.Range(1, 5).Select(p => Anello("AnelloBlu" + p, "Circ1")).ToArray();
		nucleo.cerchiArancioni = Enumerable.Range(1, 5).Select(p => Anello("AnelloArancione" + p, "Circ2")).ToArray();
		Cerchio(oggettoNucleo, 1);

		// Prefab delle sfere, uno per pack, col tag blu del pack e i suoi due sprite
		GameObject Pallina(int pack) {
			// Pack 1 gets the tag Blu, and packs 2 to 5 get Blu2 to Blu5.
			var pallina = Asset("Pallina" + pack, pack == 1 ? "Blu" : "Blu" + pack);
			var mp = pallina.AddComponent<ManagePallina>();
			mp.mySprite = pallina.AddComponent<SpriteRenderer>();
			mp.myTrail = pallina.AddComponent<TrailRenderer>();
			mp.otherSprite = new[] { Immagine("PallinaBlu" + pack), Immagine("PallinaArancione" + pack) };
			// Even indices give blue trails and odd indices give orange ones. For example, k = 3
			// gives (1, 0.3, 0) and k = 4 gives (0, 0.4, 1).
			mp.colorOfTrail = Enumerable.Range(0, 10).Select(k => k % 2 == 0 ? new Color(0, 0.1f * k, 1) : new Color(1, 0.1f * k, 0)).ToArray();
			mp.speed = 3;
			mp.radius = 0.5f;
			mp.speedRadius = 2;
			Cerchio(pallina, 0.1f);
			return pallina;
		}

		// Menu e schermate
		var oggettoMenu = Oggetto("ManageMenu", tag: "ManageMenu");
		menu = oggettoMenu.AddComponent<ManageMenu>();
		menu.canvasMenu = Oggetto("CanvasMenu");
		menu.highScore = Testo("HighScore", menu.canvasMenu);
		menu.moneteGratis = Serie("MoneteGratis", 4, menu.canvasMenu, true);
		menu.popUpIniziale = Oggetto("PopUpIniziale", menu.canvasMenu);
		menu.otherGames = Oggetto("OtherGames", menu.canvasMenu);
		menu.otherGames.SetActive(false);
		Oggetto("Decorazione", menu.canvasMenu).AddComponent<DemoReactivator>();

		menu.gameOver = Oggetto("GameOver");
		// Sulla schermata di game over, che fa anche da pausa, Continua e Riprendi si danno il cambio.
		menu.bottoneContinua = Oggetto("BottoneContinua", menu.gameOver);
		menu.bottoneRiprendi = Oggetto("BottoneRiprendi", menu.gameOver);
		// This button is a child of BottoneContinua, itself under GameOver, so it counts as on
		// screen only while both of those are active.
		menu.continueAds = Oggetto("ContinueAds", menu.bottoneContinua);
		menu.scores = new[] { Testo("Score", menu.gameOver), Testo("Best", menu.gameOver) };

		menu.distruttore = Oggetto("Distruttore", tag: "Distruttore");
		menu.distruttore.transform.position = new Vector3(0, 1, 0);
		// With radius 20 it reaches far beyond the nucleus. A ring of radius 3.5 centred on the
		// nucleus overlaps it whenever the two centres are within 23.5.
		Cerchio(menu.distruttore, 20);

		menu.backGround = Oggetto("BackGround");
		var quad = Oggetto("Quad", menu.backGround);
		quad.transform.position = new Vector3(0, 1, 0);
		// Physics.Raycast hits this quad for x in [-6, 6] and y in [-9, 11], so the tap at (0, 1)
		// always lands on it while BackGround is active.
		quad.transform.localScale = new Vector3(12, 20, 1);
		quad.AddComponent<Collider>();
		var combo = Oggetto("Combo", menu.backGround);
		combo.AddComponent<ComboTXT>().comboTXT = combo.AddComponent<Text>();

		menu.tutorial = Oggetto("Tutorial");

		menu.shop = Oggetto("Shop");
		negozio = menu.shop.AddComponent<ManageShop>();
		negozio.compra = menu.shop.AddComponent<AudioSource>();
		negozio.aggiornaDiamanti = Testo("Cristalli", menu.shop);
		// Range(2, 11) yields 2 to 12, giving buy buttons Compra2 to Compra12. The equip and check
		// series run from 1 to 12 and start hidden.
		negozio.bottoneBuy = Enumerable.Range(2, 11).Select(k => Oggetto("Compra" + k, menu.shop)).ToArray();
		negozio.bottoneEquip = Serie("Equipaggia", 12, menu.shop, false);
		negozio.checkEquip = Serie("Check", 12, menu.shop, false);

		menu.testo = new[] {
			Testo("Record", menu.canvasMenu), Testo("TitoloAltriGiochi", menu.otherGames), Testo("ScaricaAltriGiochi", menu.otherGames),
			Testo("Colori", menu.shop), Testo("Sfondi", menu.shop), Testo("Tutorial1", menu.tutorial), Testo("Tutorial2", menu.tutorial),
			Testo("Suono", menu.canvasMenu)
		};
		menu.kernelParticles = kernelParticles;
		menu.bottoneKernel = bottoneKernel;

		// VideoAds sits under CanvasMenu, so its objects are hidden whenever the menu canvas is.
		var oggettoVideo = Oggetto("VideoAds", menu.canvasMenu);
		video = oggettoVideo.AddComponent<VideoAds>();
		video.adsVideo = Oggetto("AdsVideo", oggettoVideo);
		video.wait = Testo("Wait", oggettoVideo);
		video.dataEOra = Testo("DataEOra", oggettoVideo);

		gameCenter = Oggetto("GameCenter").AddComponent<GamecenterGravityTris>();

		// Ciclo di gioco sopra il nucleo
		var oggettoWarning = Oggetto("Warning");
		warning = oggettoWarning.AddComponent<ManageWarning>();
		warning.anim = oggettoWarning.AddComponent<Animator>();
		var oggettoGamePlay = Oggetto("GamePlay");
		// Balls are instantiated here, 5 units above the nucleus.
		oggettoGamePlay.transform.position = new Vector3(0, 6, 0);
		var gamePlay = oggettoGamePlay.AddComponent<ManageGamePlay>();
		// Index 0 to 4 holds packs 1 to 5, the same index ManageGamePlay derives with LastIndexOf.
		gamePlay.pallina = Enumerable.Range(1, 5).Select(Pallina).ToArray();
		gamePlay.tempoSpawn = 3;
		// With 8 as the limit, ManageGamePlay lights the warning from 5 rings and calls game over
		// at 8.
		gamePlay.maxAnelli = 8;
		gamePlay.rifManageMenu = menu;
		gamePlay.rifWarning = warning;
		menu.rifManageGameplay = gamePlay;

		// Il primo frame: gli Start degli script.
		Motore.Frame(durataFrame);
	}

	public void Aspetta(float secondi) {
		// The frame count is seconds divided by 1/60, rounded. For example, 0.5 s gives 30 frames
		// and 0.01 s gives round(0.6) = 1 frame, while 0.005 s or any negative value gives none.
		for (int k = 0; k < Math.Round(secondi / durataFrame); k++) {
			Motore.Frame(durataFrame);
		}
	}

	static bool Attivo(GameObject g) {
		return g.activeInHierarchy;
	}

	/// <summary>
	/// Only active scene objects are searched, so assets and anything under a hidden parent are
	/// skipped. Each object yields at most its first component of type T.
	/// </summary>
	public static IEnumerable<T> InScena<T>() {
		return Motore.scena.Where(Attivo).Select(g => g.GetComponent<T>()).Where(c => c != null);
	}

	/// <summary>
	/// Esegue un comando, poi un frame. Restituisce una riga per un comando sconosciuto o incompleto, che
	/// non cambia nulla; altrimenti null.
	/// </summary>
	public string Esegui(string riga) {
		// Repeated spaces are dropped, so "wait   2" works. Words beyond those a command reads are
		// ignored.
		var parole = riga.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parole.Length == 0) return "empty command";
		string argomento = parole.Length > 1 ? parole[1] : null;
		// Only the second word is parsed, and a missing word leaves numero false.
		bool numero = int.TryParse(argomento, out int n);
		switch (parole[0]) {
			case "start": menu.StartGame(); break;
			// The touch is queued for the next frame, which is the frame run at the end of this
			// method, so the tap is handled within the same command.
			case "tap": Motore.Tocca(new Vector2(0, 1)); break;
			case "wait":
				// Parsing uses the invariant culture, so 0.5 is accepted and 0,5 is rejected.
				if (!float.TryParse(argomento, NumberStyles.Float, CultureInfo.InvariantCulture, out float secondi)) return "wait needs a number of seconds";
				Aspetta(secondi);
				// Wait returns here, so it adds no frame beyond the ones it asked for.
				return null;
			case "pause": menu.Pausa(); break;
			case "resume": menu.Riprendi(); break;
			case "home": menu.Home(); break;
			case "retry": menu.Retry(); break;
			case "continue":
				// Il bottone si spegne dopo il clic; Home lo riaccende per il prossimo game over.
				if (!Attivo(menu.continueAds)) return "the continue button is not on screen";
				menu.ContinuePlay();
				menu.continueAds.SetActive(false);
				break;
			case "shop": if (!numero) return "shop needs 0 or 1"; menu.Shop(n); break;
			case "buy": if (!numero) return "buy needs an item number"; negozio.Compra(n); break;
			case "equip": if (!numero) return "equip needs an item number"; negozio.Equipaggia(n); break;
			case "coin":
				// n - 1 picks the handler, so coin 3 calls FreeCoin3.
				if (!numero || n < 1 || n > 4) return "coin needs 1, 2, 3 or 4";
				new Action[] { menu.FreeCoin1, menu.FreeCoin2, menu.FreeCoin3, menu.FreeCoin4 }[n - 1]();
				break;
			case "eng": menu.LinguaEng(); break;
			case "ita": menu.LinguaIta(); break;
			case "sound": menu.AttivaDisattivaSuono(); break;
			case "othergames": if (!numero) return "othergames needs 1 or 2"; menu.OpenOtherGames(n); break;
			case "link":
				// Keys are case-sensitive, so only these exact lowercase words match.
				var link = new Dictionary<string, Action> {
					["snakeballs"] = menu.OpenLinkSnakeBalls, ["upsidedown"] = menu.OpenLinkUpsideDown,
					["colorball"] = menu.OpenLinkColorBall, ["globalls"] = menu.OpenLinkGloballs
				};
				if (argomento == null || !link.ContainsKey(argomento)) return "link needs snakeballs, upsidedown, colorball or globalls";
				link[argomento]();
				break;
			case "ad": video.ProntoAds(); break;
			case "watch":
				// Enum.TryParse also accepts numbers such as 2, so a purely numeric argument is
				// rejected separately. A missing argument means Finished, and the name is matched
				// without regard to case.
				if (!Enum.TryParse(argomento ?? "finished", true, out ShowResult esito) || int.TryParse(argomento, out _)) return "watch takes finished, skipped or failed";
				// The ad stub hands this result to the reward callback when ShowRewardedAd shows
				// the ad.
				Advertisement.esito = esito;
				video.DisattivaVideo();
				video.ShowRewardedAd();
				break;
			case "leaderboard": gameCenter.ShowLeaderBoards(); break;
			case "submit": gameCenter.ScoreSubmit(); break;
			case "hit":
				// Il contatto che il motore darebbe tra il collider interno (il figlio CircleCollider) dell'anello A e l'anello B.
				var anelli = InScena<ManageAnelli1>().ToList();
				if (!numero || parole.Length < 3 || !int.TryParse(parole[2], out int m)) return "hit needs two ring ids";
				if (n == m) return "hit needs two different rings";
				// Ids come from a running count, so they can repeat. For example, with rings 0, 1
				// and 2, if ring 0 is destroyed the next ring gets id 2 again. When two rings
				// share an id, the first in scene order is used.
				var primo = anelli.FirstOrDefault(a => a.idAttuale == n);
				var secondo = anelli.FirstOrDefault(a => a.idAttuale == m);
				if (primo == null || secondo == null) return "no ring with id " + (primo == null ? n : m);
				// Every ring built by Anello has a CircleCollider child, so First finds one. The
				// second ring's Collider2D is passed as the one touched.
				InScena<CircleCollider>().First(c => c.transform.parent == primo.transform).OnTriggerEnter2D(secondo.GetComponent<Collider2D>());
				break;
			case "dismiss": video.DisattivaWait(); break;
			case "kernel":
				var kernel = InScena<ManageNucleoExplosion>().FirstOrDefault();
				if (kernel == null) return "no kernel button on screen";
				kernel.Esplosione();
				break;
			default: return "unknown command: " + riga;
		}
		// Every command that changes state is followed by exactly one frame before the screen is
		// read.
		Motore.Frame(durataFrame);
		return null;
	}

	/// <summary>
	/// Quello che lo schermo mostra, in poche righe.
	/// </summary>
	public string Schermo() {
		var schermate = new List<string>();
		void Se(bool acceso, string nome) { if (acceso) schermate.Add(nome); }
		Se(Attivo(menu.canvasMenu), "menu");
		Se(Attivo(menu.backGround), "game");
		// The game over screen also serves as the pause screen; it is reported as pause while the
		// Riprendi button is active.
		Se(Attivo(menu.gameOver), Attivo(menu.bottoneRiprendi) ? "pause" : "game over");
		Se(Attivo(menu.shop), "shop");
		Se(Attivo(menu.tutorial), "tutorial");
		Se(Attivo(menu.popUpIniziale), "language popup");
		Se(Attivo(menu.otherGames), "other games");
		// The value is read from the Animator bool named Warning, which is false until something
		// sets it.
		Se(warning.anim.GetBool("Warning"), "warning");
		var bottoni = new List<string>();
		if (Attivo(menu.continueAds)) bottoni.Add("continue");
		if (Attivo(video.adsVideo)) bottoni.Add("ad");
		if (InScena<ManageNucleoExplosion>().Any()) bottoni.Add("kernel");
		// Buy buttons are numbered from 2 and the equip and check buttons from 1, matching the
		// object names built in the constructor.
		foreach (var (nome, serie, primo) in new[] { ("buy", negozio.bottoneBuy, 2), ("equip", negozio.bottoneEquip, 1), ("check", negozio.checkEquip, 1) }) {
			var accesi = Enumerable.Range(0, serie.Length).Where(k => Attivo(serie[k])).Select(k => k + primo).ToList();
			if (accesi.Count > 0) bottoni.Add(nome + " " + string.Join(",", accesi));
		}
		// Empty texts are left out, and each entry is labelled with the name of its object.
		var testi = InScena<Text>().Where(t => t.text != "").Select(t => t.name + ": " + t.text);
		return "screens: " + string.Join(", ", schermate) + "\n"
			+ "buttons: " + string.Join(", ", bottoni) + "\n"
			+ "texts: " + string.Join(" | ", testi) + "\n"
			+ "gui: " + string.Join(" | ", GUI.etichette) + "\n"
			+ "balls: " + string.Join(" ", InScena<ManagePallina>().Select(p => p.gameObject.tag)) + "\n"
			+ "rings: " + string.Join(" ", InScena<ManageAnelli1>().Select(a => a.gameObject.tag + "#" + a.idAttuale)) + "\n"
			+ "volume: " + AudioListener.volume;
	}
}

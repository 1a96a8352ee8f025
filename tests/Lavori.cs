/*
 * Drives the start-up scene end to end through its text commands, with one test per game feature.
 * Each test begins from the fresh scene and new save folder that the base class builds. It sends
 * commands with Esegui, which asserts that every command returns null, and moves time forward with
 * wait commands, Frame or scena.Aspetta. It then reads the result from the static save object S
 * and from scene objects. Riavvia saves S and rebuilds the scene, so any values written before it
 * check what survives a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Una prova per ogni lavoro del gioco, attraverso la scena e i comandi dell'avvio.
/// </summary>
public class Lavori : Prova {

	[Fact]
	public void IProgressiRestanoDopoUnRiavvio() {
		// 123 and 2 are arbitrary markers that must survive both the save and the rebuilt scene.
		S.cristalli = 123;
		S.cerchioPack2 = 2;
		Riavvia();
		Assert.Equal(123, S.cristalli);
		Assert.Equal(2, S.cerchioPack2);
	}

	[Fact]
	public void IlMenuAllAvvio() {
		// A fresh save shows only the menu canvas, a high score of zero and the first-launch
		// pop-up.
		Assert.True(scena.menu.canvasMenu.activeInHierarchy);
		Assert.False(scena.menu.gameOver.activeSelf || scena.menu.shop.activeSelf || scena.menu.backGround.activeSelf || scena.menu.distruttore.activeSelf || scena.menu.tutorial.activeSelf);
		Assert.Equal("HighScore: 0", scena.menu.highScore.text);
		Assert.True(scena.menu.popUpIniziale.activeSelf);
		// Once the first free coin has been taken and one game has been played, the first
		// free-coin button hides, the second one shows and the pop-up is skipped.
		S.freeCoins1 = 1;
		S.numeroPartite = 1;
		Riavvia();
		Assert.False(scena.menu.moneteGratis[0].activeSelf);
		Assert.True(scena.menu.moneteGratis[1].activeSelf);
		Assert.False(scena.menu.popUpIniziale.activeSelf);
	}

	[Fact]
	public void LaLingua() {
		// Choosing a language also closes the first-launch pop-up, and English is stored as
		// language index 0.
		Esegui("ita");
		Assert.Equal("altri giochi", scena.menu.testo[1].text);
		Assert.False(scena.menu.popUpIniziale.activeSelf);
		Esegui("eng");
		Assert.Equal("other games", scena.menu.testo[1].text);
		Assert.Equal(0, S.lingua);
	}

	[Fact]
	public void ICristalliGratisUnaVoltaSola() {
		// Repeating coin 1 pays only once, so the total is 200 crystals and not 400, and its
		// button hides. Coin 4 then adds another 200.
		Esegui("coin 1", "coin 1");
		Assert.Equal(200, S.cristalli);
		Assert.False(scena.menu.moneteGratis[0].activeSelf);
		Esegui("coin 4");
		Assert.Equal(400, S.cristalli);
	}

	[Fact]
	public void IniziaUnaPartitaColTutorialPerLePrimeQuattro() {
		// The first start hides the menu, shows the playfield and the tutorial, and sets playGame
		// to 1.
		Esegui("start");
		Assert.False(scena.menu.canvasMenu.activeSelf);
		Assert.True(scena.menu.backGround.activeSelf);
		Assert.True(scena.menu.tutorial.activeSelf);
		Assert.Equal(1, S.playGame);
		// The tutorial still shows after three more home and start cycles, which makes four games,
		// and the fifth start hides it.
		Esegui("home", "start", "home", "start", "home", "start");
		Assert.True(scena.menu.tutorial.activeSelf);
		Esegui("home", "start");
		Assert.False(scena.menu.tutorial.activeSelf);
	}

	[Fact]
	public void LeSfereScendonoGiranoEArrivanoAlNucleo() {
		// After 3.1 seconds the first sphere has spawned and fallen below y 6. After 1.2 more
		// seconds it enters its positioning and approach phase.
		Esegui("start", "wait 3.1");
		var pallina = Tutti<ManagePallina>().Single();
		Assert.True(pallina.transform.position.y < 6);
		Assert.False(pallina.posizionamentoEAvvicinamento);
		Esegui("wait 1.2");
		Assert.True(pallina.posizionamentoEAvvicinamento);
		// In pausa la sfera non gira.
		Esegui("pause");
		var posizione = pallina.transform.position;
		Esegui("wait 1");
		Assert.Equal(posizione, pallina.transform.position);
		// After resuming, 1.5 seconds bring the sphere to the kernel, which removes it and leaves
		// exactly one ring.
		Esegui("resume", "wait 1.5");
		Assert.DoesNotContain(pallina.gameObject, Motore.scena);
		Assert.Single(Tutti<ManageAnelli1>());
	}

	[Fact]
	public void UnToccoCambiaIlColoreDelleSfere() {
		Esegui("start", "wait 3.1");
		var pallina = Tutti<ManagePallina>().Single();
		Assert.Equal("Blu", pallina.gameObject.tag);
		// A tap switches the sphere from Blu to Arancione and takes index 1 of its own sprite and
		// trail colour arrays for both trail ends.
		Esegui("tap");
		Assert.Equal("Arancione", pallina.gameObject.tag);
		Assert.Same(pallina.otherSprite[1], pallina.mySprite.sprite);
		Assert.Equal(pallina.colorOfTrail[1], pallina.myTrail.startColor);
		Assert.Equal(pallina.colorOfTrail[1], pallina.myTrail.endColor);
	}

	[Fact]
	public void LaSferaDiventaUnAnelloDelPackEquipaggiato() {
		// With pack 1 at 1 and pack 2 at 2, the kernel sprite must be nuclei[2] or nuclei[3], and
		// rings come from the second variant's prefabs.
		S.cerchioPack1 = 1;
		S.cerchioPack2 = 2;
		Riavvia();
		Assert.Contains(scena.nucleo.mySprite.sprite, scena.nucleo.nuclei[2..4]);
		// 5.8 seconds let the first sphere reach the kernel, where it becomes ring id 0 tagged
		// Circ1 and the ring count becomes 1.
		Esegui("start", "wait 5.8");
		var anello = Tutti<ManageAnelli1>().Single();
		Assert.Equal("AnelloBlu2(Clone)", anello.name);
		Assert.Equal("Circ1", anello.gameObject.tag);
		Assert.Equal(0, anello.idAttuale);
		Assert.Equal(1, S.numeroDiAnelli);
		// Three more seconds bring the second sphere, which is orange, so the colours alternate
		// and rings are listed in creation order. No sphere is left in flight.
		Esegui("wait 3");
		Assert.Equal(new[] { "AnelloBlu2(Clone)", "AnelloArancione2(Clone)" }, Tutti<ManageAnelli1>().Select(a => a.name));
		Assert.Empty(Tutti<ManagePallina>());
	}

	[Fact]
	public void UnTrisFaPuntiECombo() {
		Esegui("start");
		// Tris(0) creates orange, blue and orange rings with ids 0, 1 and 2, and the collisions
		// clear all three. Combo goes from 0 to 1, score goes to 3 and the label reads Tris X1.
		Assert.Equal(new[] { 0, 1, 2 }, Tris(0).Select(a => a.idAttuale));
		Assert.Empty(Tutti<ManageAnelli1>());
		Assert.Equal(1, S.combo);
		Assert.Equal(0, S.numeroDiAnelli);
		Assert.Equal(3, S.score);
		Assert.Equal("Tris X1", Tutti<ComboTXT>().Single().comboTXT.text);
		// The combo 1 blast is Esplosione1, played at speed 2.5. It is still present at 1.9
		// seconds and gone by 2.1 seconds.
		var esplosione = Tutti<DestroyByTime>().Single();
		Assert.Equal("Esplosione1(Clone)", esplosione.name);
		Assert.Equal(2.5f, esplosione.effetto.playbackSpeed);
		scena.Aspetta(1.9f);
		Assert.Contains(esplosione.gameObject, Motore.scena);
		scena.Aspetta(0.2f);
		Assert.DoesNotContain(esplosione.gameObject, Motore.scena);
	}

	[Fact]
	public void PausaERipresa() {
		// Pausing sets timeScale to 0, opens the game-over panel with the resume button and sets
		// pausaAttiva. Waiting 4 seconds while paused spawns nothing.
		Esegui("start", "pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(scena.menu.gameOver.activeSelf && scena.menu.bottoneRiprendi.activeSelf);
		Assert.Equal(1, S.pausaAttiva);
		Esegui("wait 4");
		Assert.Empty(Tutti<ManagePallina>());
		Esegui("resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(scena.menu.gameOver.activeSelf || scena.menu.bottoneRiprendi.activeSelf);
		Assert.True(scena.menu.bottoneContinua.activeSelf);
		Assert.Equal(0, S.pausaAttiva);
		// Once resumed, the next sphere appears after the usual 3.1 seconds.
		Esegui("wait 3.1");
		Assert.Single(Tutti<ManagePallina>());
		// Home dalla pausa: il prossimo game over offre di nuovo continua, non riprendi.
		Esegui("pause", "home");
		Assert.True(scena.menu.bottoneContinua.activeSelf);
		Assert.False(scena.menu.bottoneRiprendi.activeSelf);
	}

	[Fact]
	public void GameOverAlLimiteConLAvvisoPrima() {
		// The ring count is checked one frame at a time. At 4 nothing happens, at 5 the Warning
		// animator flag rises without a game over, and at 8 the game ends with playGame at 0 and
		// Best shown as 0.
		Esegui("start");
		S.numeroDiAnelli = 4;
		Frame();
		Assert.False(scena.warning.anim.GetBool("Warning"));
		S.numeroDiAnelli = 5;
		Frame();
		Assert.True(scena.warning.anim.GetBool("Warning"));
		Assert.False(scena.menu.gameOver.activeSelf);
		S.numeroDiAnelli = 8;
		Frame();
		Assert.True(scena.menu.gameOver.activeSelf);
		Assert.Equal(0, S.playGame);
		Assert.Equal("Best: 0", scena.menu.scores[1].text);
	}

	[Fact]
	public void ContinuaToglieUnAnelloEFaRipartire() {
		Esegui("start");
		// Eight rings, each made with Anello and one frame, reach the game-over limit.
		for (int k = 0; k < 8; k++) Anello(true);
		Assert.True(scena.menu.gameOver.activeSelf);
		// Continue removes one ring, taking the count from 8 to 7. It sets respawnDestry, spawns
		// the kernel touch particles, leaves no kernel button or ring destroyer, and hides the
		// panel.
		Esegui("continue");
		Assert.False(scena.menu.gameOver.activeSelf);
		Assert.Equal(1, S.respawnDestry);
		Assert.NotNull(GameObject.Find("ParticleTouchKernel(Clone)"));
		Assert.Empty(Tutti<ManageNucleoExplosion>());
		Assert.Null(GameObject.FindGameObjectWithTag("KernelParticles"));
		Assert.Empty(Tutti<DistruttoreAnelli>());
		Assert.Equal(7, Tutti<ManageAnelli1>().Length);
		Assert.Equal(7, S.numeroDiAnelli);
		// A second continue is refused with a message because the button is no longer on screen.
		Assert.Equal("the continue button is not on screen", scena.Esegui("continue"));
		Esegui("start");
		Assert.Equal(1, S.playGame);
	}

	[Fact]
	public void IlBottoneDelNucleoAllaComboQuattro() {
		Esegui("start");
		// Four rings plus a tris started at combo 3 leave the count at 4 and push combo to 4,
		// which spawns the kernel button and its particles.
		for (int k = 0; k < 4; k++) Anello(true);
		Tris(3);
		Assert.Equal(4, S.numeroDiAnelli);
		Assert.Single(Tutti<ManageNucleoExplosion>());
		Assert.NotNull(GameObject.FindGameObjectWithTag("KernelParticles"));
		// The kernel command leaves one ring and a destroyer that has counted three collisions.
		Esegui("kernel");
		Assert.Single(Tutti<ManageAnelli1>());
		Assert.Equal(1, S.numeroDiAnelli);
		Assert.Equal(3, Tutti<DistruttoreAnelli>().Single().countCollision);
		// While the destroyer exists, an outside ring count of 9 is written back to 1 within a
		// second, after which the destroyer is gone.
		S.numeroDiAnelli = 9;
		Esegui("wait 1");
		Assert.Equal(1, S.numeroDiAnelli);
		Assert.Empty(Tutti<DistruttoreAnelli>());
	}

	[Fact]
	public void HomeAzzeraLaPartitaETieneIlRecord() {
		Esegui("start", "wait 3.1");
		Anello(true);
		// Going home after a 7-point game records 7 in both high-score labels and adds 7 crystals.
		// It then zeroes score, combo, ring count, playGame and the game timer, and clears rings
		// and spheres.
		S.score = 7;
		S.combo = 2;
		Esegui("home");
		Assert.Empty(Tutti<ManageAnelli1>());
		Assert.Empty(Tutti<ManagePallina>());
		Assert.Equal(7, S.highScore);
		Assert.Equal("HighScore: 7", scena.menu.highScore.text);
		Assert.Equal("highscore: 7", scena.menu.testo[0].text);
		Assert.Equal(7, S.cristalli);
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { S.score, S.combo, S.numeroDiAnelli, S.playGame });
		Assert.Equal(0, S.timerGenerale);
		Assert.True(scena.menu.canvasMenu.activeSelf);
		Assert.False(scena.menu.backGround.activeSelf);
	}

	[Fact]
	public void Riprova() {
		Esegui("start");
		Anello(true);
		S.score = 5;
		// Retry pays the 5 points as crystals, clears the rings and starts game number 2 at once,
		// keeping the menu and the destroyer hidden.
		Esegui("retry");
		Assert.Empty(Tutti<ManageAnelli1>());
		Assert.Equal(5, S.cristalli);
		Assert.Equal(1, S.playGame);
		Assert.Equal(2, S.numeroPartite);
		Assert.True(scena.menu.backGround.activeSelf);
		Assert.False(scena.menu.canvasMenu.activeSelf || scena.menu.distruttore.activeSelf);
	}

	[Fact]
	public void IlNegozio() {
		S.cerchioPack1 = 2;
		// Coins 1 to 3 give 600 crystals. Buying pack 2 costs 500, which leaves 100, swaps its buy
		// button for equip and plays the purchase effect.
		Esegui("coin 1", "coin 2", "coin 3", "shop 0");
		Assert.True(scena.menu.shop.activeSelf);
		Assert.Equal("600", scena.negozio.aggiornaDiamanti.text);
		Esegui("buy 2");
		Assert.Equal(100, S.cristalli);
		Assert.Equal("100", scena.negozio.aggiornaDiamanti.text);
		Assert.False(scena.negozio.bottoneBuy[0].activeSelf);
		Assert.True(scena.negozio.bottoneEquip[1].activeSelf);
		Assert.True(scena.negozio.compra.isPlaying);
		Assert.Equal(1, S.cerchioPack2);
		// Equipping pack 2 moves pack 1 from 2 to 1 and pack 2 to 2, and moves the check mark with
		// it.
		Esegui("equip 2");
		Assert.Equal(new[] { 1, 2 }, new[] { S.cerchioPack1, S.cerchioPack2 });
		Assert.False(scena.negozio.checkEquip[0].activeSelf);
		Assert.True(scena.negozio.checkEquip[1].activeSelf);
		Esegui("shop 1");
		Assert.False(scena.menu.shop.activeSelf);
		// Coin 4 adds 200, which shows as 300 when the shop is reopened.
		Esegui("coin 4", "shop 0");
		Assert.Equal("300", scena.negozio.aggiornaDiamanti.text);
	}

	[Fact]
	public void AltriGiochiELink() {
		// othergames 1 opens the panel and othergames 2 closes it.
		Esegui("othergames 1");
		Assert.True(scena.menu.otherGames.activeSelf);
		Esegui("othergames 2");
		Assert.False(scena.menu.otherGames.activeSelf);
		// With no platform set, a link opens nothing. With the Android and IPhonePlayer platforms
		// set, the named game's store address goes through OpenURL, which is caught here from
		// console output.
		Assert.DoesNotContain("OpenURL", Uscita(() => Esegui("link snakeballs")));
		System.Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.UpsideDown", Uscita(() => Esegui("link upsidedown")));
		System.Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
		Assert.Contains("OpenURL https://itunes.apple.com/us/app/globalls/", Uscita(() => Esegui("link globalls")));
	}

	[Fact]
	public void IlSuono() {
		// Each sound command toggles AudioListener.volume between 0 and 1 and updates the label
		// text to match.
		Esegui("sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("Sound off", scena.menu.testo[7].text);
		Esegui("sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("Sound on", scena.menu.testo[7].text);
	}

	[Fact]
	public void IlVideoConPremio() {
		// The hour is read in 12-hour format before the video so it can be compared with oraAds.
		int ora = int.Parse(System.DateTime.Now.ToString("hh"));
		Esegui("ad");
		Assert.True(scena.video.adsVideo.activeSelf);
		// A skipped video still pays 10 crystals and shows Loading..., dismiss clears that text,
		// and a failed video pays nothing.
		Esegui("watch skipped");
		Assert.Equal(10, S.cristalli);
		Assert.Equal("Loading...", scena.video.wait.text);
		Esegui("dismiss");
		Assert.Equal("", scena.video.wait.text);
		Esegui("watch failed");
		Assert.Equal(10, S.cristalli);
		// A finished video pays 30 more, taking the total from 10 to 40, records the hour and
		// closes the panel. A later ad command does not reopen the panel.
		Esegui("ad", "watch");
		Assert.Equal(40, S.cristalli);
		Assert.Equal(ora, S.oraAds);
		Assert.False(scena.video.adsVideo.activeSelf);
		Assert.Equal("", scena.video.wait.text);
		Esegui("ad");
		Assert.False(scena.video.adsVideo.activeSelf);
	}

	[Fact]
	public void GameCenterRiceveEMostraIlRecord() {
		S.highScore = 42;
		long inviato = -1;
		// The listener captures the score that comes with OnScoreSubmitted. It is removed in
		// finally, so submissions in later tests never reach this closure.
		System.Action<GK_LeaderboardResult> ascolta = r => inviato = r.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS).LongScore;
		GameCenterManager.OnScoreSubmitted += ascolta;
		try {
			Esegui("submit");
		} finally {
			GameCenterManager.OnScoreSubmitted -= ascolta;
		}
		Assert.Equal(42, inviato);
		// The leaderboard output must end with the high score.
		Assert.EndsWith(": 42", Uscita(() => Esegui("leaderboard")).Trim());
	}

	[Fact]
	public void LEtichettaFPS() {
		// The label starts at 1, and eight frames of 0.25 seconds, two seconds in all, give 4
		// frames per second.
		Assert.Equal(new[] { "FPS: 1" }, GUI.etichette);
		for (int k = 0; k < 8; k++) Motore.Frame(0.25f);
		Assert.Equal(new[] { "FPS: 4" }, GUI.etichette);
	}

	[Fact]
	public void DemoReactivatorSpegneERiaccende() {
		// Contatore counts how often the Decorazione object is switched on and off. By 2.9 seconds
		// nothing has happened, and by 3.1 seconds the object has been switched off and on once
		// and remains active.
		var contatore = GameObject.Find("Decorazione").AddComponent<Contatore>();
		scena.Aspetta(2.9f);
		Assert.Equal(0, contatore.accensioni);
		scena.Aspetta(0.2f);
		Assert.Equal(1, contatore.spegnimenti);
		Assert.Equal(1, contatore.accensioni);
		Assert.True(contatore.gameObject.activeSelf);
	}

	[Fact]
	public void DestroyByTimeTargetTogliLOggetto() {
		// Kernel particles created by hand are removed after about 3 seconds: they are present at
		// 2.9 and gone at 3.1.
		var particelle = Object.Instantiate(scena.menu.kernelParticles, new Vector3(0, 1, -0.6f), Quaternion.identity);
		scena.Aspetta(2.9f);
		Assert.Contains(particelle, Motore.scena);
		scena.Aspetta(0.2f);
		Assert.DoesNotContain(particelle, Motore.scena);
	}
}

/// <summary>
/// Counts the OnEnable and OnDisable calls of the object it is attached to.
/// </summary>
public class Contatore : MonoBehaviour {
	public int accensioni, spegnimenti;

	void OnEnable() => accensioni++;

	void OnDisable() => spegnimenti++;
}

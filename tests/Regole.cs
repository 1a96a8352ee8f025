/*
 * Checks the edge rules that the feature tests rely on, grouped by script. The areas covered are
 * save loading, shop refusals, the menu record, sphere colours and speed bands, the kernel's pack
 * filter, ring collisions, the destroyer's path and the game loop outside a match. Tests share the
 * base class's fresh scene and command helpers. Some write S directly or call component methods
 * such as CambiaColore and OnTriggerEnter2D to reach a state that commands alone cannot reach.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Le regole su cui i lavori poggiano, per script.
/// </summary>
public class Regole : Prova {

	/// <summary>
	/// A serializable type other than the save class, written into the save file to check that
	/// loading rejects it.
	/// </summary>
	[Serializable]
	public class Estraneo {
		public int score = 99;
	}

	[Fact]
	public void SalvataggioSenzaFileOConUnAltroTipo() {
		// With no file, Load keeps the current values, so 5 crystals stay. With a file holding
		// Estraneo, Load throws SerializationException and score stays 0.
		var file = Application.persistentDataPath + "/playerData.dat";
		File.Delete(file);
		S.cristalli = 5;
		S.Load();
		Assert.Equal(5, S.cristalli);
		using (var scrittura = File.Create(file)) {
#pragma warning disable SYSLIB0011
			new BinaryFormatter().Serialize(scrittura, new Estraneo());
#pragma warning restore SYSLIB0011
		}
		Assert.Throws<SerializationException>(() => S.Load());
		Assert.Equal(0, S.score);
	}

	[Fact]
	public void NegozioRifiutaQuelloCheNonSiPuoFare() {
		// 499 crystals is below the 500 price, so nothing changes. With 10000 crystals, buying the
		// pack already held and equipping pack 3, which is not owned, both leave everything
		// unchanged.
		S.cerchioPack1 = 2;
		S.cristalli = 499;
		Esegui("buy 2");
		Assert.Equal(499, S.cristalli);
		Assert.Equal(0, S.cerchioPack2);
		Assert.True(scena.negozio.bottoneBuy[0].activeSelf);
		S.cristalli = 10000;
		Esegui("buy 1", "equip 3");
		Assert.Equal(10000, S.cristalli);
		Assert.Equal(new[] { 2, 0 }, new[] { S.cerchioPack1, S.cerchioPack3 });
	}

	[Fact]
	public void MenuRecordSoloSeSuperatoEValoriIgnoti() {
		// Home replaces the high score only when the score is greater: an equal 5 keeps it and 6
		// replaces it.
		S.highScore = 5;
		S.score = 5;
		Esegui("home");
		Assert.Equal(5, S.highScore);
		S.score = 6;
		Esegui("home");
		Assert.Equal(6, S.highScore);
		// shop 2 and othergames 3 are unknown values that change no panel, and i stays 0.
		Esegui("shop 2");
		Assert.False(scena.menu.shop.activeSelf);
		Esegui("shop 0", "shop 2", "othergames 1", "othergames 3");
		Assert.True(scena.menu.shop.activeSelf && scena.menu.otherGames.activeSelf);
		Assert.Equal(0, scena.menu.i);
	}

	[Fact]
	public void SfereColoriDiPartenza() {
		// The first sphere is blue and the second orange, which leaves indicePallina at 0 and
		// coloreSpawn at 1.
		Esegui("start", "wait 3.1");
		Assert.Equal("Blu", Tutti<ManagePallina>().Single().gameObject.tag);
		Esegui("wait 3");
		Assert.Equal("Arancione", Tutti<ManagePallina>().Single().gameObject.tag);
		Assert.Equal(0, S.indicePallina);
		Assert.Equal(1, S.coloreSpawn);
	}

	[Fact]
	public void SfereNessunCambioInPausaOFuoriDalGioco() {
		// A tap during pause keeps the colour. A touch at (50, 50) after resuming falls outside
		// the touchable area and changes nothing.
		Esegui("start", "wait 3.1", "pause", "tap");
		var pallina = Tutti<ManagePallina>().Single();
		Assert.Equal("Blu", pallina.gameObject.tag);
		Esegui("resume");
		var colore = pallina.gameObject.tag;
		Motore.Tocca(new Vector2(50, 50));
		Frame();
		Assert.Equal(colore, pallina.gameObject.tag);
		Assert.False(pallina.isTouchableArea);
	}

	[Fact]
	public void SfereFasceDiTempo() {
		Esegui("start", "wait 3.1");
		var prima = Tutti<ManagePallina>().Single();
		// The first sphere has speed 3 and direction 1. After more than 20 seconds of game timer
		// the speed is 4 and the direction -1.
		Assert.Equal((3f, 1), (prima.speed, prima.randomDirection));
		Esegui("wait 18.3");
		var dopo20 = Tutti<ManagePallina>().Single();
		Assert.True(S.timerGenerale > 20);
		Assert.Equal((4f, -1), (dopo20.speed, dopo20.randomDirection));
		// At 70 seconds, CambiaColore sets the speed to 4.5 and the direction to -1 for orange
		// tags and 1 for the rest.
		S.timerGenerale = 70;
		dopo20.CambiaColore();
		Assert.Equal(4.5f, dopo20.speed);
		Assert.Equal(dopo20.gameObject.tag.StartsWith("Arancione") ? -1 : 1, dopo20.randomDirection);
	}

	[Fact]
	public void NucleoIgnoraLeSfereDiUnAltroPack() {
		Esegui("start", "wait 3.1");
		var pallina = Tutti<ManagePallina>().Single();
		// Blu2 is a tag from another pack, so the kernel trigger neither removes the sphere nor
		// makes a ring.
		pallina.gameObject.tag = "Blu2";
		scena.nucleo.OnTriggerEnter2D(pallina.GetComponent<Collider2D>());
		Frame();
		Assert.Contains(pallina.gameObject, Motore.scena);
		Assert.Empty(Tutti<ManageAnelli1>());
	}

	[Fact]
	public void CircleColliderIdDiversiNonFannoNulla() {
		Esegui("start");
		Anello(true);
		Anello(false);
		Anello(false);
		// These pairs of ids don't form a tris, so all three rings remain and combo stays 0.
		Esegui("hit 2 0", "hit 0 1");
		Assert.Equal(3, Tutti<ManageAnelli1>().Length);
		Assert.Equal(0, S.combo);
	}

	[Fact]
	public void CircleColliderOltreLaComboOttoNessunaEsplosione() {
		Esegui("start");
		// From combo 8 a tris still clears its rings and raises combo to 9, but it spawns no
		// explosion and the count ends at 3.
		Tris(8);
		Assert.Empty(Tutti<ManageAnelli1>());
		Assert.Equal(9, S.combo);
		Assert.Empty(Tutti<DestroyByTime>());
		Assert.Equal(3, S.numeroDiAnelli);
	}

	[Fact]
	public void DistruttoreAnelliPassaLoZeroAncheATrentaFrameAlSecondo() {
		Esegui("start");
		Tris(3);
		Esegui("kernel");
		var distruttore = Tutti<DistruttoreAnelli>().Single();
		// At 1/30 second per frame the destroyer must still pass zero and end at x 10 after 25
		// frames.
		for (int k = 0; k < 25; k++) Motore.Frame(1 / 30f);
		Assert.Equal(10, distruttore.transform.position.x);
	}

	[Fact]
	public void GamePlayFermoFuoriPartitaEUnSoloGameOver() {
		// Outside a match, 4 seconds spawn nothing and the timer stays 0.
		Esegui("wait 4");
		Assert.Empty(Tutti<ManagePallina>());
		Assert.Equal(0, S.timerGenerale);
		Esegui("start");
		S.numeroDiAnelli = 8;
		Frame();
		Assert.Equal("0", scena.menu.scores[0].text);
		// After the game over the score label is set only once, so a later score of 9 is not shown
		// and no sphere spawns.
		S.score = 9;
		Esegui("wait 1");
		Assert.Equal("0", scena.menu.scores[0].text);
		Assert.Empty(Tutti<ManagePallina>());
	}

	[Fact]
	public void GamePlayUnAvvioNonRiprendeLaPartitaLasciataInPausa() {
		// A paused match left in the save is not resumed at start-up. A new start then plays
		// normally: a tap changes colour and the first ring gets id 0.
		S.playGame = 1;
		S.numeroDiAnelli = 3;
		S.pausaAttiva = 1;
		Riavvia();
		Esegui("wait 4");
		Assert.Empty(Tutti<ManagePallina>());
		Esegui("start", "wait 3.1");
		var pallina = Tutti<ManagePallina>().Single();
		var colore = pallina.gameObject.tag;
		Esegui("tap");
		Assert.NotEqual(colore, pallina.gameObject.tag);
		Esegui("wait 3");
		Assert.Equal(0, Tutti<ManageAnelli1>().Single().idAttuale);
	}
}

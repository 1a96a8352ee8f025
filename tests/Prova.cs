using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Il motore, Salvataggio.control e gli stand-in sono statici: una prova alla volta.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Ogni prova costruisce la scena dell'avvio su una cartella di salvataggio nuova e la guida con i suoi comandi.
/// </summary>
public abstract class Prova {

	protected Scena scena;

	protected static Salvataggio S => Salvataggio.control;

	protected Prova() {
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Advertisement.esito = ShowResult.Finished;
		scena = new Scena();
	}

	protected void Esegui(params string[] comandi) {
		foreach (var c in comandi) Assert.Null(scena.Esegui(c));
	}

	// Un nuovo avvio sullo stesso salvataggio.
	protected void Riavvia() {
		S.Save();
		scena = new Scena();
	}

	protected static void Frame() {
		Motore.Frame(Scena.durataFrame);
	}

	protected static T[] Tutti<T>() {
		return Scena.InScena<T>().ToArray();
	}

	// Un anello istanziato come fa ManageNucleo; il frame gli da' l'id.
	protected ManageAnelli1 Anello(bool blu) {
		var prefab = blu ? scena.nucleo.cerchiBlu[0] : scena.nucleo.cerchiArancioni[0];
		var anello = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 1, 1), Quaternion.identity);
		Frame();
		return anello.GetComponent<ManageAnelli1>();
	}

	// Un tris: il terzo anello (arancione) tocca l'anello blu e poi quello arancione piu' nuovi, con la combo data.
	protected ManageAnelli1[] Tris(int combo) {
		var anelli = new[] { Anello(false), Anello(true), Anello(false) };
		S.combo = combo;
		Esegui($"hit {anelli[0].idAttuale} {anelli[1].idAttuale}", $"hit {anelli[0].idAttuale} {anelli[2].idAttuale}");
		return anelli;
	}

	protected static string Uscita(Action azione) {
		var vecchia = Console.Out;
		var scritta = new StringWriter();
		Console.SetOut(scritta);
		try {
			azione();
		} finally {
			Console.SetOut(vecchia);
		}
		return scritta.ToString();
	}
}

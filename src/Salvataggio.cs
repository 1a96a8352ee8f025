/*
 * Keeps the game's persistent state in one object that lives across scene loads and is reached
 * through the static control field. Other scripts change its public fields and call Save. Save
 * copies every field into a PlayerData snapshot and writes it with BinaryFormatter to
 * playerData.dat under Application.persistentDataPath, replacing the old file. Load reads that
 * file back, accepts only PlayerData through PlayerDataBinder, and copies each value over the live
 * fields. Save, Load and PlayerData list the same fields by hand, so a field added to one must be
 * added to all three to survive a restart.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Salvataggio : MonoBehaviour {

	/// <summary>
	/// Stays null until an instance runs Awake; after that, it points at the one instance kept
	/// across scenes.
	/// </summary>
	public static Salvataggio control;
	
	/// <summary>
	/// cristalli is the balance that ManageShop spends and VideoAds adds to.
	/// </summary>
	public int score, highScore, cristalli, numeroTocchi, sopraSotto, tutorial, numeroPartite;

	public Boolean notificaSuperamentoScore;

	public int speed;
	
	/// <summary>
	/// ManageShop treats a state of 1 or more as owned and exactly 2 as equipped, and it uses only
	/// cerchioPack1 to 5; the other fields are still saved and loaded.
	/// </summary>
	public int cerchioPack1, cerchioPack2, cerchioPack3, cerchioPack4, cerchioPack5, 
	cerchioPack6, cerchioPack7, cerchioPack8, cerchioPack9, cerchioPack10, cerchioPack11, cerchioPack12, cerchioPack13;


	/// <summary>
	/// The sfondo states follow the same 0, 1, 2 scheme as the cerchioPack fields.
	/// </summary>
	public int sfondo1, sfondo2, sfondo3, sfondo4, sfondo5, sfondo6, sfondo7;

	public int numeroPallineDaIstanziare, indicePallina;

	/// <summary>
	/// The hour, in 12-hour form, that VideoAds stores after a finished rewarded video.
	/// </summary>
	public int  oraAds;

	public int continueAds, coloreSpawn, numeroDiAnelli, valoreSpawnZ, currentBlu, currentArancione, combo, 
	playGame, autoDistruzioneSfere;

	public float timerGenerale;

	public int freeCoins1, freeCoins2, freeCoins3, freeCoins4;

	public int lingua;

	public int pausaAttiva, respawnDestry;

	public int adsTogliDischi;

	// Use this for initialization
	void Start () {
	
	}

	void Awake () {
		
		 // Sets a process-wide environment variable; every instance does this, including a
		 // duplicate that is about to be destroyed.
		 System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
	
		// The first instance keeps itself across scene loads and becomes control. Any later copy,
		// such as one in a scene loaded again, destroys its own GameObject, so only one set of
		// live fields exists.
		if(control == null) {
			DontDestroyOnLoad(gameObject);
			control = this;
		}
		
		else if(control != this) {
			Destroy(gameObject);
		}
		
	}

	

	public void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create replaces any existing file, so each Save writes a full snapshot rather than
		// appending.
		FileStream file = File.Create(Application.persistentDataPath + "/playerData.dat");
		PlayerData data = new PlayerData ();
		data.score = score;
		data.highScore = highScore;
		data.cristalli = cristalli;

		data.numeroTocchi = numeroTocchi;
		data.sopraSotto = sopraSotto;
		data.tutorial = tutorial;
		data.numeroPartite = numeroPartite;
		data.notificaSuperamentoScore = notificaSuperamentoScore;
		data.speed = speed;
		data.cerchioPack1 = cerchioPack1;
		data.cerchioPack2 = cerchioPack2;
		data.cerchioPack3 = cerchioPack3;
		data.cerchioPack4 = cerchioPack4;
		data.cerchioPack5 = cerchioPack5;
		data.cerchioPack6 = cerchioPack6;
		data.cerchioPack7 = cerchioPack7;
		data.cerchioPack8 = cerchioPack8;
		data.cerchioPack9 = cerchioPack9;
		data.cerchioPack10 = cerchioPack10;
		data.cerchioPack11 = cerchioPack11;
		data.cerchioPack12 = cerchioPack12;
		data.cerchioPack13 = cerchioPack13;
		data.numeroPallineDaIstanziare = numeroPallineDaIstanziare;
		data.indicePallina = indicePallina;
		data.oraAds = oraAds;
		data.continueAds = continueAds;
		data.coloreSpawn = coloreSpawn;
		data.numeroDiAnelli = numeroDiAnelli;	
		data.valoreSpawnZ = valoreSpawnZ;	
		data.currentBlu = currentBlu;
		data.currentArancione = currentArancione;
		data.combo = combo;	
		data.playGame = playGame;
		data.autoDistruzioneSfere = autoDistruzioneSfere;
		data.timerGenerale = timerGenerale;

		data.sfondo1 = sfondo1;
		data.sfondo2 = sfondo2;
		data.sfondo3 = sfondo3;
		data.sfondo4 = sfondo4;
		data.sfondo5 = sfondo5;
		data.sfondo6 = sfondo6;
		data.sfondo7 = sfondo7;


		data.freeCoins1 = freeCoins1;
		data.freeCoins2 = freeCoins2;
		data.freeCoins3 = freeCoins3;
		data.freeCoins4 = freeCoins4;



		data.lingua = lingua;

		data.pausaAttiva = pausaAttiva;

		data.respawnDestry = respawnDestry;

		data.adsTogliDischi = adsTogliDischi;


		bf.Serialize(file, data);
		// Closing the stream flushes the written bytes to the file.
		file.Close();
	}
	
	/// <summary>
	/// Does nothing when the file is missing, so on a first run every field keeps its current
	/// value, which is 0 or false unless something set it earlier.
	/// </summary>
	public void Load () {
		if (File.Exists(Application.persistentDataPath + "/playerData.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			// With this binder, a type name other than PlayerData's full name makes Deserialize
			// throw a SerializationException, which leaves Load before any field is copied.
			bf.Binder = new PlayerDataBinder();
			// using closes the file also when Deserialize throws.
			using FileStream file = File.Open (Application.persistentDataPath + "/playerData.dat", FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize (file);
			file.Close();

			// Every field is overwritten, so values changed in memory since the last Save are
			// replaced by the file's values.
			score = data.score;
			highScore = data.highScore;
			cristalli = data.cristalli;
			numeroTocchi = data.numeroTocchi;
			sopraSotto = data.sopraSotto;
			tutorial = data.tutorial;
			numeroPartite = data.numeroPartite;
			notificaSuperamentoScore = data.notificaSuperamentoScore;
			speed = data.speed;
			cerchioPack1 = data.cerchioPack1;
			cerchioPack2 = data.cerchioPack2;
			cerchioPack3 = data.cerchioPack3;
			cerchioPack4 = data.cerchioPack4;
			cerchioPack5 = data.cerchioPack5;
			cerchioPack6 = data.cerchioPack6;
			cerchioPack7 = data.cerchioPack7;
			cerchioPack8 = data.cerchioPack8;
			cerchioPack9 = data.cerchioPack9;
			cerchioPack10 = data.cerchioPack10;
			cerchioPack11 = data.cerchioPack11;
			cerchioPack12 = data.cerchioPack12;
			cerchioPack13 = data.cerchioPack13;
			numeroPallineDaIstanziare = data.numeroPallineDaIstanziare;
			indicePallina = data.indicePallina;
			oraAds = data.oraAds;
			continueAds = data.continueAds;
			coloreSpawn = data.coloreSpawn;
			numeroDiAnelli = data.numeroDiAnelli;
			valoreSpawnZ = data.valoreSpawnZ;
			currentBlu = data.currentBlu;
			currentArancione = data.currentArancione;
			combo = data.combo;
			playGame = data.playGame;
			autoDistruzioneSfere = data.autoDistruzioneSfere;
			timerGenerale = data.timerGenerale;

			sfondo1 = data.sfondo1;
			sfondo2 = data.sfondo2;
			sfondo3 = data.sfondo3;
			sfondo4 = data.sfondo4;
			sfondo5 = data.sfondo5;
			sfondo6 = data.sfondo6;
			sfondo7 = data.sfondo7;

			freeCoins1 = data.freeCoins1;
			freeCoins2 = data.freeCoins2;
			freeCoins3 = data.freeCoins3;
			freeCoins4 = data.freeCoins4;


			lingua = data.lingua;

			pausaAttiva = data.pausaAttiva;

			respawnDestry = data.respawnDestry;

			adsTogliDischi = data.adsTogliDischi;

		}
	}

	// Only the save data class may be read back from the file.
	sealed class PlayerDataBinder : SerializationBinder {

		/// <summary>
		/// Matches on the full type name alone and ignores assemblyName; because PlayerData is
		/// nested, its FullName carries the Salvataggio prefix.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName) {
			if (typeName == typeof(PlayerData).FullName) {
				return typeof(PlayerData);
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}

	/// <summary>
	/// A snapshot with the same field names and types as Salvataggio; Serializable lets
	/// BinaryFormatter write and read its fields.
	/// </summary>
	[Serializable]
	class PlayerData {
		
		public int score, highScore, cristalli, numeroTocchi, sopraSotto, tutorial, numeroPartite;

		public Boolean notificaSuperamentoScore;

		public int speed;
		
		public int cerchioPack1, cerchioPack2, cerchioPack3, cerchioPack4, cerchioPack5, 
		cerchioPack6, cerchioPack7, cerchioPack8, cerchioPack9, cerchioPack10, cerchioPack11, 
		cerchioPack12, cerchioPack13;

		public int numeroPallineDaIstanziare, indicePallina;

		public int  oraAds;
		
		public int continueAds, coloreSpawn, numeroDiAnelli, valoreSpawnZ, currentBlu, 
		currentArancione, combo, playGame, autoDistruzioneSfere;

		public float timerGenerale;


		public int sfondo1, sfondo2, sfondo3, sfondo4, sfondo5, sfondo6, sfondo7;

		public int freeCoins1, freeCoins2, freeCoins3, freeCoins4;

		public int lingua;


		public int pausaAttiva, respawnDestry;

		public int adsTogliDischi;
	}
}

using UnityEngine;

/// <summary>
/// Ciclo di gioco: mentre playGame e' 1 fa scendere una sfera del pack equipaggiato ogni tempoSpawn secondi,
/// porta il tempo di gioco in timerGenerale, accende l'avviso a tre anelli dal limite e chiama il game over al limite.
/// </summary>
public class ManageGamePlay : MonoBehaviour {

	public GameObject[] pallina; //Prefab delle sfere dei pack da 1 a 5
	public float tempoSpawn; //Secondi tra due sfere
	public int maxAnelli; //Anelli a cui la partita e' persa
	public ManageMenu rifManageMenu;
	public ManageWarning rifWarning;

	private float tempoDiGioco;
	private float tempoUltimaPallina;

	void Start () {
		Salvataggio.control.Load();
		//All'avvio la scena non ha partita, anelli ne' sfere: la partita rimasta nel salvataggio si azzera come fa Home
		rifManageMenu.InizializzaVariabiliSalvataggio();
		Salvataggio.control.pausaAttiva = 0;
		Salvataggio.control.respawnDestry = 0;
		Salvataggio.control.Save();
	}

	void Update () {
		//Solo mentre si gioca; in pausa il timeScale e' 0 e il tempo non passa
		if (Salvataggio.control.playGame == 1) {
			tempoDiGioco += Time.deltaTime;
			tempoUltimaPallina += Time.deltaTime;

			if (tempoUltimaPallina >= tempoSpawn) {
				tempoUltimaPallina = 0;
				// Salvato prima di istanziare: la sfera carica il salvataggio nello Start e poi legge il timer.
				Salvataggio.control.timerGenerale = tempoDiGioco;
				Salvataggio.control.Save();
				// La sfera del pack a 2 (se piu' d'uno, l'ultimo, come leggono ManagePallina e ManageNucleo); il pack 1 se nessuno.
				int[] pack = { Salvataggio.control.cerchioPack1, Salvataggio.control.cerchioPack2, Salvataggio.control.cerchioPack3, Salvataggio.control.cerchioPack4, Salvataggio.control.cerchioPack5 };
				int equipaggiato = System.Array.LastIndexOf(pack, 2);
				Instantiate(pallina[equipaggiato >= 0 ? equipaggiato : 0], transform.position, Quaternion.identity);
			}

			//A un tris dalla fine accendiamo l'avviso
			if (Salvataggio.control.numeroDiAnelli >= maxAnelli - 3) {
				rifWarning.StartWarningAnimation();
			} else {
				rifWarning.StopWarningAnimation();
			}

			// AttivaGameOver azzera playGame, e il ciclo si ferma.
			if (Salvataggio.control.numeroDiAnelli >= maxAnelli) {
				rifManageMenu.AttivaGameOver();
			}
		}
	}

	public void InizializzaVariabili() {
		tempoDiGioco = 0;
		tempoUltimaPallina = 0;
		Salvataggio.control.timerGenerale = 0;
		Salvataggio.control.Save();
		rifWarning.StopWarningAnimation();
	}
}

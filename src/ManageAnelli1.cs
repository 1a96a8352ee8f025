using UnityEngine;

/// <summary>
/// Script di ogni anello istanziato da ManageNucleo. numeroDiAnelli conta gli anelli in gioco, e l'id di
/// un anello nuovo e' il suo posto in quel conteggio: CircleCollider lo confronta con numeroDiAnelli - 2 e - 1.
/// </summary>
public class ManageAnelli1 : MonoBehaviour {

	public int idAttuale;

	void Start () {
		Salvataggio.control.Load();
		//Il nuovo anello prende l'id e fa salire il conteggio degli anelli
		idAttuale = Salvataggio.control.numeroDiAnelli;
		Salvataggio.control.numeroDiAnelli++;
		Salvataggio.control.Save();
	}

	public void OnTriggerEnter2D(Collider2D col) {
		// Il distruttore toglie l'anello dalla scena e dal conteggio, come ManagePallina fa per le sfere.
		if (col.gameObject.tag == "Distruttore") {
			Destroy(gameObject);
			Salvataggio.control.numeroDiAnelli--;
			Salvataggio.control.Save();
		}
	}
}

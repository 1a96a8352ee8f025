/*
 * Each frame shows "Tris X" plus the saved combo while it is positive, and empty text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboTXT : MonoBehaviour {

	public Text comboTXT;

	void Start () {
	
	}

	void Update () {

		if (Salvataggio.control.combo > 0) {
			comboTXT.text = "Tris X" + Salvataggio.control.combo;
		} else {
			comboTXT.text = string.Empty;
		}
	}
}

/*
 * Slides right each frame, counting hits on Circ1 and Circ2 objects. After three hits, or once it
 * is past x 0, it parks at (10, 10) and clears adsTogliDischi, which Start sets to 1. One second
 * after Start it recounts the tagged objects into numeroDiAnelli, saves and destroys itself. While
 * respawnDestry is 1 it stays still and destroys itself on its first ring hit.
 */
using UnityEngine;

public class DistruttoreAnelli : MonoBehaviour {

	public int countCollision;

	public GameObject[] anelli1;
	public GameObject[] anelli2;

	public float destroyMe;

	void Start(){
		Salvataggio.control.Load();
		Debug.Log ("Distruttore Istanziato");
		Salvataggio.control.adsTogliDischi = 1;
		Salvataggio.control.Save();
		destroyMe = 0;
	}


	void Update () {
		destroyMe = destroyMe + Time.deltaTime;

		// The recount runs at one second whatever the hit count; for example, 4 Circ1 and 2 Circ2
		// objects give numeroDiAnelli 6.
		if (destroyMe >= 1) {
			anelli1 = GameObject.FindGameObjectsWithTag ("Circ1");
			anelli2 = GameObject.FindGameObjectsWithTag ("Circ2");
			Salvataggio.control.numeroDiAnelli = anelli1.Length + anelli2.Length;
			Salvataggio.control.Save ();
			Debug.Log ("Anelli nel salvataggio: " + Salvataggio.control.numeroDiAnelli);
			Debug.Log ("Anelli trovati nella scena: " + (anelli1.Length + anelli2.Length));

			Destroy (this.gameObject);
		}

		// Moves right 0.1 units per 1/60 s frame, at any frame rate, until three rings are hit or
		// respawnDestry is nonzero.
		if (countCollision < 3 && Salvataggio.control.respawnDestry == 0) {
			gameObject.transform.position += new Vector3 (0.1f * 60 * Time.deltaTime, 0, 0);
		}
		// After parking at x 10 this stays true on every later frame, so the save repeats each
		// frame until the one-second destroy.
		if (gameObject.transform.position.x > 0) {
			Salvataggio.control.respawnDestry = 0;
			Salvataggio.control.adsTogliDischi = 0;
			Salvataggio.control.respawnDestry = 0;
			Salvataggio.control.Save ();
			gameObject.transform.position = new Vector3 (10f, 10f, 0f);
		}
	}

	public void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "Circ1" || col.gameObject.tag == "Circ2") {
			Debug.Log ("collisione con " + col.gameObject.name);
			if (Salvataggio.control.respawnDestry == 1) {
				Salvataggio.control.adsTogliDischi = 0;
				Salvataggio.control.Save ();
				Debug.Log ("Distruttore distrutto");
				Destroy (this.gameObject);
			}
				
			// The count stops at 3, so hits after the third change nothing here.
			if (countCollision < 3) {
				countCollision = countCollision + 1;
				if (Salvataggio.control.respawnDestry == 0 && countCollision >= 3) {
					Salvataggio.control.respawnDestry = 0;
					Salvataggio.control.adsTogliDischi = 0;
					Salvataggio.control.Save ();
					gameObject.transform.position = new Vector3 (10f, 10f, 0f);
				}



			}
		}
	}
}

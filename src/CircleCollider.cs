/*
 * Handles 2D trigger hits from ring objects by comparing the other object's tag and its
 * ManageAnelli1 idAttuale with the saved numeroDiAnelli. A "Circ1" hit at numeroDiAnelli-2
 * destroys only that object. A "Circ2" hit at numeroDiAnelli-1 destroys it and this object's
 * parent, raises the shared combo and spawns effects picked by the new combo value. State lives in
 * the Salvataggio.control singleton, which Start loads.
 */
using UnityEngine;

public class CircleCollider : MonoBehaviour {
	public GameObject[] particlesExplosion;

	public GameObject cerchiDaDistruggere;
	public int idAttuale;

	//RIFERIMENTI DAL PRIMO CERCHIO
	public ManageAnelli1 rifCerchio3;
	public ManageAnelli1 rifCerchio2;
	public ManageAnelli1 rifCerchio1;

	public GameObject kernelParticles;
	public GameObject bottoneKernel;

	void Start (){
		Salvataggio.control.Load();
		// GetComponentInParent checks the parent object itself first, then its ancestors.
		rifCerchio3 = transform.parent.GetComponentInParent<ManageAnelli1>();
	}

	void Update () {
	}




	//	riconoscimento dell'id di anello che ha buttato giù questo anello tramite collisione.
	//  es: se il cerchio1 si schianta, viene distrutto.

	public void OnTriggerEnter2D(Collider2D col) {

		// Example: with numeroDiAnelli 5, only a Circ1 whose idAttuale is 3 matches.
		if (col.gameObject.tag == "Circ1" && (col.GetComponent<ManageAnelli1> ().idAttuale == Salvataggio.control.numeroDiAnelli-2)) {
			Destroy (col.gameObject);
			Debug.Log("Circ1 distrutto");
			Salvataggio.control.Save();
		}
		else if(col.gameObject.tag == "Circ2" && (col.GetComponent<ManageAnelli1> ().idAttuale == Salvataggio.control.numeroDiAnelli-1)) {
			Debug.Log("Circ2 e Circ3 distrutti");
			Salvataggio.control.Save();
			Destroy (col.gameObject);
			Salvataggio.control.combo += 1;
			Salvataggio.control.Save();

			// Combos 1 to 6 use indexes 0 to 5, so particlesExplosion needs six entries; combos 7
			// and 8 reuse index 5, and higher combos spawn nothing.
			if(Salvataggio.control.combo == 1){
				Instantiate(particlesExplosion[0], new Vector3(0, 1, 0), Quaternion.identity);
			}

			if(Salvataggio.control.combo == 2){
				Instantiate(particlesExplosion[1], new Vector3(0, 1, 0), Quaternion.identity);
			}

			if(Salvataggio.control.combo == 3){
				Instantiate(particlesExplosion[2], new Vector3(0, 1, 0), Quaternion.identity);
			}

			// Combo 4 also spawns kernelParticles and bottoneKernel at z -0.6 and -1.6, apart from
			// the explosion at z 0.
			if(Salvataggio.control.combo == 4){
				Instantiate(particlesExplosion[3], new Vector3(0, 1, 0), Quaternion.identity);
				Instantiate(kernelParticles, new Vector3(0, 1, -0.6f), Quaternion.identity);
				Instantiate(bottoneKernel, new Vector3(0, 1, -1.6f), Quaternion.identity);
			}

			if(Salvataggio.control.combo == 5){
				Instantiate(particlesExplosion[4], new Vector3(0, 1, 0), Quaternion.identity);
			}

			if(Salvataggio.control.combo == 6){
				Instantiate(particlesExplosion[5], new Vector3(0, 1, 0), Quaternion.identity);
			}

			if(Salvataggio.control.combo == 7){
				Instantiate(particlesExplosion[5], new Vector3(0, 1, 0), Quaternion.identity);
			}

			if(Salvataggio.control.combo == 8){
				Instantiate(particlesExplosion[5], new Vector3(0, 1, 0), Quaternion.identity);
			}

			// Unity destroys objects at the end of the frame, so the save below still runs.
			Destroy(transform.parent.gameObject);
		}
		// Runs on every trigger, matched or not.
		Salvataggio.control.Save();
	}
}

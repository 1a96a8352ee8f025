/*
 * On spawn, takes three off the saved ring count and adds combo plus 2 to the score, so combo 3
 * adds 5. It then plays both effects at 2.5x speed and destroys itself after timerTarget seconds.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {

	public float timerGo;
	public float timerTarget;

	public ParticleSystem effetto;
	public ParticleSystem effetto2;

	void Start(){
		Salvataggio.control.Load();
		timerGo = 0;
		Salvataggio.control.numeroDiAnelli = Salvataggio.control.numeroDiAnelli - 3;
		Salvataggio.control.score = Salvataggio.control.score + Salvataggio.control.combo + 2;
		Salvataggio.control.Save();

		effetto.playbackSpeed = 2.5f;
		effetto2.playbackSpeed = 2.5f;
	}


	void Update () {
		timerGo = timerGo + Time.deltaTime;
		if (timerGo >= timerTarget) {
			Destroy (this.gameObject);
		}
	}
}

/*
 * Adds each frame's time and destroys the object once timerTarget seconds have passed since Start.
 */
using UnityEngine;

public class DestroyByTimeTarget : MonoBehaviour {

	public float timerTarget;
	public float generalTimer;

	void Start(){
		generalTimer = 0;
	}


	void Update () {
		generalTimer = generalTimer + Time.deltaTime;

		if (generalTimer >= timerTarget) {
			Destroy (this.gameObject);
		}
		
	}
}

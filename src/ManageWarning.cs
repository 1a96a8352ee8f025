using UnityEngine;

/// <summary>
/// Turns the animator's "Warning" bool on and off. The name must match the parameter in the
/// animator controller.
/// </summary>
public class ManageWarning : MonoBehaviour {

	public Animator anim;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartWarningAnimation() {
		anim.SetBool("Warning", true);
	}

	public void StopWarningAnimation() {
		anim.SetBool("Warning", false);
	}
}

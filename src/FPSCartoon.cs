/*
 * Counts frames and, each time the one-second countdown reaches zero, copies the count into fps
 * for OnGUI to draw. timeleft starts at 0, so the first frame shows 1.
 */
using UnityEngine;

public class FPSCartoon : MonoBehaviour 
{
	float timeleft;
	float fps;
	int frames;
	private readonly GUIStyle guiStyleHeader = new GUIStyle();

	void Awake ()
	{
		guiStyleHeader.fontSize = 14;
		guiStyleHeader.normal.textColor = new Color(1, 1, 1);
	}
	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, 30, 30), "FPS: " + (int) fps, guiStyleHeader);
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		frames++;

		if( timeleft <= 0.0 )
		{
			fps = frames;
			timeleft = 1f;
			frames = 0;
		}
	}
}

/*
 * Every TimeDelayToReactivate seconds, starting after one delay, switches this object off and
 * straight back on.
 */
using UnityEngine;

public class DemoReactivator : MonoBehaviour
{
	public float TimeDelayToReactivate = 3.0f;

	void Start()
	{
		InvokeRepeating("Reactivate", TimeDelayToReactivate, TimeDelayToReactivate);
	}
	
	void Reactivate()
	{
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
}

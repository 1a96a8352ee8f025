/*
 * Runs in edit mode too; Start copies particlesScale into oldScale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSystemScaler : MonoBehaviour 
{
	private float oldScale;
	public float particlesScale = 1f;

	void Start()
	{
		oldScale = particlesScale;
	}

	void Update()
	{

	}
}

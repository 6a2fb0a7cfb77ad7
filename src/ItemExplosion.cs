/*
 * Emits a single particle and stops the emitter. It places that particle toward the main camera in
 * the emitter's local space with an energy of 1, and removes its own game object once no particles
 * remain.
 */
using UnityEngine;

public class ItemExplosion : MonoBehaviour
{
	private void Start()
	{
		particleEmitter.Emit(1);
		particleEmitter.emit = false;

		var particles = (Particle[])particleEmitter.particles.Clone();
		for (int i = 0; i < particles.Length; ++i)
		{
			var axis = (Camera.mainCamera.transform.position - transform.position).normalized;
			axis = transform.InverseTransformDirection(axis);

			particles[i].position = axis;
			particles[i].energy = 1;
		}

		particleEmitter.particles = particles;
	}

	private void Update()
	{
		if (particleEmitter.particleCount == 0)
		{
			Destroy(gameObject);
		}
	}
}

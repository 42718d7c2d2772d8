/*
 * Each frame, stops feather particles that fall below a fixed floor height. They are pinned at
 * that height, lose their velocity, and get a 45 degree rotation.
 */
using UnityEngine;

public class FeathersScript : MonoBehaviour {

	ParticleSystem _feathers;

	void Start () {
		_feathers = gameObject.GetComponent<ParticleSystem>();
	}
	
	void Update () {
		updateFeathers();
	}

	void updateFeathers() {
		float trunkHeight = -4.4f; // Calculo a ojo
		if (_feathers == null) {
			return;
		}
		// The particles are copied into a new array, edited, and written back each frame.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_feathers.particleCount];
		_feathers.GetParticles(particles);
		for (int index = 0; index < particles.Length; index++) {
			if (particles[index].position.y < trunkHeight) {
				particles[index].position = new Vector3(particles[index].position.x, trunkHeight, particles[index].position.z);
				particles[index].velocity = Vector3.zero;
				particles[index].rotation = 45f;
			}
		}
		_feathers.SetParticles(particles, _feathers.particleCount);
	}
}

/*
 * Places a splash clone at each particle of the legacy emitter whose energy exceeds maxEnergy,
 * then zeroes that particle's energy and writes the array back.
 */
using UnityEngine;

[System.Serializable]
public class SplashScript_Legacy : MonoBehaviour {
    public Transform splash;

public void LateUpdate (){
        Particle[] particles = this.GetComponent<ParticleEmitter>().particles;
        // Check particle collisions
        for (int i = 0; i < this.GetComponent<ParticleEmitter>().particleCount; i++)
        {
           // The loop is bounded by particleCount rather than the array length.
           if (particles[i].energy > this.GetComponent<ParticleEmitter>().maxEnergy)
               {
                   Transform clone = (Transform)Instantiate(splash, particles[i].position, Quaternion.identity);
                   // With zero energy the particle expires, so it splashes only once.
                   particles[i].energy = 0;
                    Destroy(clone.gameObject, 0.5f);
               }
           }
        // The zeroed energies reach the emitter through this assignment.
        this.GetComponent<ParticleEmitter>().particles = particles;
	}
}

/*
 * Logs the first particle's energy from the attached legacy emitter every frame, flagging a
 * surface hit when it exceeds maxEnergy.
 */
using UnityEngine;

[System.Serializable]
public class ParticleHit : MonoBehaviour {
    public void LateUpdate() {
        Particle[] particles = this.GetComponent<ParticleEmitter>().particles;
        // Returns early because an empty emitter has no particles[0] to read.
        if (particles.Length == 0) {
            return;
        }
        print("Particle" + 1 + "energy is" + particles[0].energy);
        if (particles[0].energy > this.GetComponent<ParticleEmitter>().maxEnergy) {
            print("Hit Surface.");
        }
    }
}

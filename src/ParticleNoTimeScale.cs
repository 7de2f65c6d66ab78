/*
 * Keeps a particle system animating while the game is paused, by stepping it manually with
 * unscaled time whenever timeScale is near zero; it also draws at sorting order 1.
 */
using UnityEngine;
 
public class ParticleNoTimeScale : MonoBehaviour {
    ParticleSystem particle;
    ParticleSystemRenderer psRenderer;

    void Awake() {  
        particle = GetComponent<ParticleSystem>();
        psRenderer = GetComponent<ParticleSystemRenderer>();
        psRenderer.sortingOrder = 1;
    }

    void Update() {
        if (Time.timeScale < 0.01f)
            particle.Simulate(Time.unscaledDeltaTime, true, false);
    }
}

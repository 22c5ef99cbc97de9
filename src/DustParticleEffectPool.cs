/*
 * Plays the particle system on the scene object named "dust" at a given point, reached statically
 * through the singleton Instance. Every call finds and reuses that one emitter, so a second call
 * moves it before the first effect ends.
 */
using UnityEngine;

/// <summary>
/// Limits Particle Effect Generation
/// </summary>
public class DustParticleEffectPool : SimpleSingleton<DustParticleEffectPool> {
        const int num_size = 10;
        GameObject[] objects;
        int current_index; // current particle effect to be used.

        public static void PlayDustEffectOnce(float x, float y, float z)
        {
            Instance._PlayDustEffectOnce(x, y, z);
        }
        
        public void _PlayDustEffectOnce(float x, float y, float z)
        {
            GameObject go = GameObject.Find("dust");
            go.transform.position = new Vector3(x, y, z);
            go.GetComponent<ParticleSystem>().Play();
            current_index = (current_index + 1) % num_size;
        }
}

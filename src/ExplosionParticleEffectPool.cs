/*
 * Plays the scene object named "Explosion_Particle" at a given point: it moves the object, plays
 * its particle system and rewinds its animation. Calls go through a static Instance that Start
 * sets, so they need Start to have run.
 */
using UnityEngine;

/// <summary>
/// Limits Particle Effect Generation
/// </summary>
public class ExplosionParticleEffectPool : MonoBehaviour {
        const int num_size = 10;
        GameObject[] objects;
        int current_index; // current particle effect to be used.

        static ExplosionParticleEffectPool Instance;

	// Use this for initialization
	void Start () {
            Instance = this;
	}

        public static void PlayExplosionOnce(float x, float y, float z)
        {
            Instance._PlayExplosionOnce(x, y, z);
        }

        public void _PlayExplosionOnce(float x, float y, float z)
        {
            GameObject go = GameObject.Find("Explosion_Particle");
            go.transform.position = new Vector3(x, y, z);
            go.GetComponent<ParticleSystem>().Play();
            go.animation.Rewind();
            go.animation.Rewind();
            current_index = (current_index + 1) % num_size;
        }


}

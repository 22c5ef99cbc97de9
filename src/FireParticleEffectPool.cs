/*
 * Keeps a pool of 20 objects built from "Fire_Particle" and exposes its get and return calls
 * statically through Instance. Start must run first. A returned object is moved to x=0, y=0 with
 * its z kept.
 */
using UnityEngine;

/// <summary>
/// Limits Particle Effect Generation
/// </summary>
public class FireParticleEffectPool : MonoBehaviour {
        GameObjectPool pool;
        static FireParticleEffectPool Instance;
	void Start () {
            pool = new GameObjectPool();
            pool.CreatePool(GameObject.Find("Fire_Particle"), 20);
            Instance = this;
        }
        
        public static GameObject GetUnusedEntry() {
                return Instance.pool.GetUnusedEntry ();
        }
        public static GameObject ReturnObjectToPool(GameObject obj) {
                obj.transform.position = new Vector3 (0, 0, obj.transform.position.z);
                return Instance.pool.ReturnObjectToPool (obj);
        }
}

/*
 * Damps this rigidbody's velocity each physics step. Example: (2, 1) becomes (1.8, 0.8) from the
 * upward rule, then (1.44, 0.8) because |1.8| exceeds 1.
 */
using UnityEngine;

public class MagneticController : MonoBehaviour {
        
	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
            Vector3 v = rigidbody.velocity;
            if (v.y > 0)
            {
                rigidbody.velocity = new Vector3( rigidbody.velocity.x * 0.9f, rigidbody.velocity.y * 0.8f, rigidbody.velocity.z );
            }
            if (Mathf.Abs(rigidbody.velocity.x) > 1f)
            {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x * 0.8f, rigidbody.velocity.y, rigidbody.velocity.z);
            }
	}
}

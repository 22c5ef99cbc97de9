/*
 * Tracks up to 20 MagneticController bodies inside this trigger and, in ApplyMagnetForces, pushes
 * each along its offset to the magnet. The offset is scaled per axis, by MagnetForce, the physics
 * step and mass, and by a height factor that fades the force to zero across a fixed y band. Pickup
 * and drop only set the active flag that IsActive reports.
 */
using UnityEngine;

public class MagneticTriggerController : MonoBehaviour {
        const int max_num_controller = 20;

        /// <summary>
        /// Fixed slots; null marks a free slot. Enter takes the first free one and is ignored when
        /// all 20 are full. Duplicates are not checked, and exit clears only the first matching
        /// slot.
        /// </summary>
        MagneticController[] m_current_controller_in_range;

        bool magnet_active;
        public float Range = 6f;
        public float MagnetForce = 600f;
        public Vector3 MagnetForceMultiplier = new Vector3(0.5f, 2f, 0.0f);

        public bool IsActive()
        {
            return magnet_active;
        }
        
	// Use this for initialization
	void Start () {
            m_current_controller_in_range = new MagneticController[max_num_controller];
	}
	
	void FixedUpdate () {
	}

        public void OnDropMagnet()
        {
            for (int i = 0; i < m_current_controller_in_range.Length; i++)
            {
                if(m_current_controller_in_range[i] == null) {
                    continue;
                }
            }
            magnet_active = false;
        }

        public void OnPickupMagnet()
        {
            for (int i = 0; i < m_current_controller_in_range.Length; i++)
            {
                if (m_current_controller_in_range[i] == null)
                {
                    continue;
                }
            }
            magnet_active = true;
        }

        public void ApplyMagnetForces()
        {
            for (int i = 0; i < m_current_controller_in_range.Length; i++)
            {
                if (m_current_controller_in_range[i] == null)
                {
                    continue;
                }
                // Points from the body to the magnet in x and y. Example: magnet at (0, 0) and
                // body at (3, -4) give (-3, 4).
                Vector3 pos_diff = transform.position - m_current_controller_in_range[i].transform.position;
                pos_diff.z = 0;
                float distance = Mathf.Abs(pos_diff.magnitude);
                Vector3 vec_distance = pos_diff.normalized;
                
                if (distance > Range)
                {
                    distance = Range;
                }
                float multi = (Range - distance) / Range;
                if (multi > 0.7f)
                {
                    multi = 0.7f;
                }
                if (multi < 0)
                {
                    multi = 0;
                }
                float mass = m_current_controller_in_range[i].rigidbody.mass;

                // no magnetic forces going up.
                if (vec_distance.y < 0)
                {
                    vec_distance.y = 0;
                    // pos_diff is scaled to unit length here, and its negative y is kept. For a
                    // body above the magnet, the pull's size therefore stops growing with
                    // distance.
                    pos_diff.Normalize();
                }

                float max_height = 25.97904f;
                float starting_height = 24.29315f;

                float height_mult = 1.0f;
                // Example: a body at y 25.136, halfway through the band, gets t ≈ 0.5 and half
                // force; at or above 25.97904 it gets none.
                if (m_current_controller_in_range[i].rigidbody.position.y > starting_height)
                {
                    float t = (m_current_controller_in_range[i].rigidbody.position.y - starting_height) / (max_height - starting_height);
                    if (t < 0.0f)
                    {
                        t = 0.0f;
                    }
                    if (t > 1.0f)
                    {
                        t = 1.0f;
                    }
                    height_mult = 1.0f - t;
                }
                // Continuing the example: (-3, 4) scaled by (0.5, 2, 0) is (-1.5, 8, 0). With
                // MagnetForce 600, step 0.02, mass 1 and no height damping, that adds a force of
                // (-18, 96, 0).
                Vector3 new_vec_d = new Vector3(pos_diff.x * MagnetForceMultiplier.x, pos_diff.y * MagnetForceMultiplier.y, pos_diff.z * MagnetForceMultiplier.z);
                m_current_controller_in_range[i].rigidbody.AddForce((new_vec_d) * MagnetForce * Time.fixedDeltaTime * mass * height_mult);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<MagneticController>() == null)
            {
                return;
            }
            for (int i = 0; i < max_num_controller; i++)
            {
                if (m_current_controller_in_range[i] == null)
                {
                    m_current_controller_in_range[i] = other.GetComponent<MagneticController>();
                    DebugSystem.Log(DebugSystemName.MagneticSystem, "new magnetic controller in the area");
                    if(magnet_active) {
                    }
                    return;
                }
            }
        }


        void OnTriggerExit(Collider other)
        {
            MagneticController mc = other.GetComponent<MagneticController>();
            if (mc == null)
            {
                return;
            }
            for (int i = 0; i < max_num_controller; i++)
            {
                if (m_current_controller_in_range[i] == mc)
                {
                    m_current_controller_in_range[i] = null;
                    DebugSystem.Log(DebugSystemName.MagneticSystem, "magnetic controller out of the area");
                    return;
                }
            }
        }
}

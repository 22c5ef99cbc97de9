/*
 * Counts contacts for a trigger above the character in the same way as CharacterFeet. Colliders
 * whose rigidbody has a mass below 0.95 are not counted.
 */
using UnityEngine;

public class CharacterTop : MonoBehaviour {

    GameCharacter character;
    int on_ground_count;
    // Use this for initialization	
    void Start()
    {
        character = transform.parent.GetComponent<GameCharacter>();
        on_ground_count = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
    }

    void OnTriggerEnter(Collider other)
    {

    }


    void OnTriggerStay(Collider other)
    {
        if (other.transform == transform.parent)
        {
            return;
        }
        if (CharacterCollisionIgnore.IgnoreCollision(other))
            return;

        if(other.GetComponent<Rigidbody>() != null)
        { 
            // E.g. a body of mass 0.5 is skipped, while one of mass 1.0 or a collider without a
            // rigidbody is counted.
            float masslimit = 0.95f;
            if(other.GetComponent<Rigidbody>().mass < masslimit)
                return;
        }

        on_ground_count++;
        
    }

    public bool IsOnGround()
    {
        return on_ground_count > 0;
    }

    public void ResetOnGroundState()
    {
        on_ground_count = 0;
    }

    internal void OnMovingPlatform()
    {
        on_ground_count++;
    }
}

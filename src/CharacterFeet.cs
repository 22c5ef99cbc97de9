/*
 * Counts contacts beneath the character: on every physics step, each overlapping collider adds one
 * unless it is the parent or CharacterCollisionIgnore filters it. The count only grows until
 * ResetOnGroundState is called, so the owner has to reset it each step for IsOnGround to reflect
 * current contact.
 */
using UnityEngine;

public class CharacterFeet : MonoBehaviour
{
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

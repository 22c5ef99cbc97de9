using UnityEngine;

public class LeftCollider : MonoBehaviour
{
    // use this for initialization
    void Start()
    { }

    // update self
    void Update()
    { }
    
    /// <summary>
    /// Marks the player as blocked on the left while a solid object touches this trigger.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // make some things invisible to the character
        if (CharacterCollisionIgnore.IgnoreCollision(other) == true)
        {
            return;
        }


        // don't filter if we didn't collive with a rigidbody
        if ((other.GetComponent<Rigidbody>() != null) && 
            (other.GetComponent<Rigidbody>().mass < 0.95f))
        {
            return;
        }

        this.transform.parent.GetComponent<GameCharacter>().EnterCollisionLeft();
    }

    void OnTriggerStay(Collider other)
    {
        // Re-reports every physics tick, because the flag on the character is cleared each
        // FixedUpdate.
        this.OnTriggerEnter(other);
    }
}

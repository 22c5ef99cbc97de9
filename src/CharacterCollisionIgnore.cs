using UnityEngine;

public static class CharacterCollisionIgnore
{
	
	
    /// <summary>
    /// Decides which colliders do not count as ground or ceiling contacts for the character's feet
    /// and top triggers.
    /// </summary>
    public static bool IgnoreCollision(Collider other)
    {
        // hack code to not hit an invisible collider for the flame..
        BoxCollider collider = other.gameObject.GetComponent<BoxCollider>();
        // Every trigger BoxCollider is ignored, not only the flame's.
        if (collider && collider.isTrigger == true)
            return true;

        // ignor ALL ladder 
        if (other.gameObject.GetComponent<LadderController>() != null)
            return true;

        // ignore ALL checkpoints
        if (other.gameObject.GetComponent<CheckpointController>() != null)
            return true;

        // ignore ALL MagneticTriggers
        if (other.gameObject.GetComponent<MagneticTriggerController>() != null)
            return true;

        // ignore ALL pressur plates
        if (other.gameObject.GetComponent<PressurePlateController>() != null)
            return true;

        // ignore invisable elevator hitbox
        if (other.gameObject.name == "Elevator")
            return true;

        // Everything else counts as contact. The elevator check matches the exact GameObject name.
        return false;
    }

}

/*
 * Keeps the object named "2DPlayer" informed of this ladder. Enter and every stay step set it as
 * the active ladder, so an overlap still registers it after another ladder is left, and exit
 * releases it.
 */
using UnityEngine;

public class LadderController : MonoBehaviour {
        public void OnTriggerEnter(Collider other)
        {
            if (other.name == "2DPlayer")
            {
                DebugSystem.Log(DebugSystemName.Ladder, "player at ladder");
                other.GetComponent<GameCharacter>().SetActiveLadder(gameObject);
            }
        }

        public void OnTriggerStay(Collider other)
        {
            if (other.name == "2DPlayer")
            {
                other.GetComponent<GameCharacter>().SetActiveLadder(gameObject);
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (other.name == "2DPlayer")
            {
                DebugSystem.Log(DebugSystemName.Ladder, "player away from ladder");
                other.GetComponent<GameCharacter>().LeaveActiveLadder(gameObject);
            }
        }
    }

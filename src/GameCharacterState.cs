/// <summary>
/// Members take implicit values in declaration order, so inserting or reordering shifts any stored
/// or serialized state numbers.
/// </summary>
public enum GameCharacterState
{
   IDLE,
   START_RUNNING,
   RUNNING,
   TURNING,
   STOP_RUNNING,
   START_JUMP,
   JUMPING,
   LANDING,
   GETTING_ON_LADDER,
   LADDER_IDLE,
   CLIMBING_LADDER,
   START_CAUGHT,
   END_CAUGHT,
   GETTING_OFF_LADDER,
   CREDITS
};

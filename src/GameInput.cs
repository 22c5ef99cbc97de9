/*
 * Reads input through Unity's Jump button and its Horizontal and Vertical axes; IsJumpKeyDown is
 * true on every frame the button is held.
 */
using UnityEngine;

public class GameInput
{
    public static bool IsJumpKeyDown()
    {
        return Input.GetButton("Jump");
    }

    public static float GetHorizontalMovement()
    {
        return Input.GetAxis("Horizontal");
    }

    public static float GetVerticalMovement()
    {
        return Input.GetAxis("Vertical");
    }
}

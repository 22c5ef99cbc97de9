/*
 * Forwards a click or release on a GameObject to its MovingPlatformController or
 * AnimationController, whichever it has.
 */
using UnityEngine;

public class ClickHandler 
{
    public static void OnClickHandler(GameObject Target)
    {
        MovingPlatformController platControl =
            Target.GetComponent<MovingPlatformController>();
        if (platControl)
        {
            platControl.OnClick();
            // Stopping here means an object with both components only has its platform clicked.
            return;
        }

        AnimationController animControl =
            Target.GetComponent<AnimationController>();
        if (animControl)
        {
            animControl.OnClick();
            return;
        }

    }

    internal static void OnUnclickHandler(GameObject _Target)
    {
        MovingPlatformController platControl =
            _Target.GetComponent<MovingPlatformController>();
        if (platControl)
        {
            platControl.OnUnClick();
        }

        // Unlike the click path, release has no early return, so an object with both components
        // releases both.
        AnimationController animControl =
            _Target.GetComponent<AnimationController>();
        if (animControl)
        {
            animControl.OnUnClick();
        }
    }
}

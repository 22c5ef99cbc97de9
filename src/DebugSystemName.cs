/*
 * Names the subsystems that debug log calls tag their messages with, as the security camera does.
 */
using UnityEngine;




public enum DebugSystemName
{
	ScreenInteractionSystem,
	PlatformerCamera,
	PlatformerPlayer,
	Ladder,
	MovingPlatform,
	MagneticSystem,
	AnimationSystem,
	SecurityCamera,
	PlatformerPlayerAnimation,
}

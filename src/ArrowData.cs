using UnityEngine;

/// <summary>
/// What a TutoArrowForTouch points at: where its tip goes, which way it points, the button the
/// player has to press (null when no press is awaited) and an optional object the arrow keeps
/// following when it moves (a slot in a scrolling list, a panel sliding in).
/// </summary>
public class ArrowData
{
	/// <summary>World position of the arrow's tip.</summary>
	public Vector3 Position;
	/// <summary>Direction in degrees, clockwise: 0 points down, 90 left, 180 up, 270 right.</summary>
	public float Angle;
	public UIButton TargetButton;
	public GameObject FollowTarget;

	public ArrowData(Vector3 position, float angle, UIButton targetButton, GameObject followTarget = null)
	{
		Position = position;
		Angle = angle;
		TargetButton = targetButton;
		FollowTarget = followTarget;
	}

	public ArrowData(ArrowData other)
	{
		Position = other.Position;
		Angle = other.Angle;
		TargetButton = other.TargetButton;
		FollowTarget = other.FollowTarget;
	}
}

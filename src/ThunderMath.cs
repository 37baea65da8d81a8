using UnityEngine;

/// <summary>
/// Small maths helpers: the easing curves that the UI animations run their 0..1 time through, and
/// the line/plane intersection used to aim at a plane.
/// </summary>
public static class ThunderMath
{
	private const float BackOvershoot = 1.70158f;

	/// <summary>
	/// Maps a time rate t (0 at the start, 1 at the end) to an animation rate through the given
	/// curve. t is clamped to 0..1, every curve gives 0 at t = 0 and 1 at t = 1; the Back curves
	/// go a little outside 0..1 in between (easeInBack dips below 0, easeOutBack overshoots 1).
	/// </summary>
	public static float GetAnimRate(float t, ThunderEaseType easeType)
	{
		if (t < 0f) t = 0f;
		if (t > 1f) t = 1f;

		float inv = 1f - t;		// time left, for the ease-out curves

		switch (easeType)
		{
		case ThunderEaseType.easeInQuad:
			return t * t;
		case ThunderEaseType.easeInCubic:
			return t * t * t;
		case ThunderEaseType.easeInQuart:
			return t * t * t * t;
		case ThunderEaseType.easeInQuint:
			return t * t * t * t * t;
		case ThunderEaseType.easeInBack:
			return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
		case ThunderEaseType.easeOutQuart:
			return 1f - inv * inv * inv * inv;
		case ThunderEaseType.easeInExpo:
			// 2^(10(t-1)) is about 0.001 at t = 0, so 0 is returned there exactly.
			if (t <= 0f) return 0f;
			return (float)System.Math.Pow(2.0, 10.0 * (t - 1.0));
		case ThunderEaseType.easeInCirc:
			return 1f - (float)System.Math.Sqrt(1.0 - t * t);
		case ThunderEaseType.easeOutBack:
			return 1f - (BackOvershoot + 1f) * inv * inv * inv + BackOvershoot * inv * inv;
		case ThunderEaseType.easeOutCirc:
			return (float)System.Math.Sqrt(1.0 - inv * inv);
		case ThunderEaseType.easeOutCubic:
			return 1f - inv * inv * inv;
		case ThunderEaseType.linear:
		default:
			return t;
		}
	}

	/// <summary>
	/// Intersection of the line through linePoint along lineDirection with the plane through
	/// planePoint with normal planeNormal. lineDirection need not be normalised; the point may lie
	/// behind linePoint. Returns false, with intersection = Vector3.zero, when the line is parallel
	/// to the plane.
	/// </summary>
	public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineDirection, Vector3 planeNormal, Vector3 planePoint)
	{
		// Distance along the line: dot(planePoint - linePoint, n) / dot(lineDirection, n).
		float numerator = (planePoint.x - linePoint.x) * planeNormal.x
						+ (planePoint.y - linePoint.y) * planeNormal.y
						+ (planePoint.z - linePoint.z) * planeNormal.z;
		float denominator = lineDirection.x * planeNormal.x
						+ lineDirection.y * planeNormal.y
						+ lineDirection.z * planeNormal.z;

		if (denominator == 0f)
		{
			intersection = Vector3.zero;
			return false;
		}

		float length = numerator / denominator;
		intersection = new Vector3(linePoint.x + lineDirection.x * length,
								   linePoint.y + lineDirection.y * length,
								   linePoint.z + lineDirection.z * length);
		return true;
	}
}

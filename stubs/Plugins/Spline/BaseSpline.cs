// Stand-in for the spline module's BaseSpline (points, wrap modes and an iterator that walks the curve by distance).
using System;
using UnityEngine;

/// <summary>
/// A curve through m_points, walked by arc length. Subclasses build the curve from the points
/// (Build) and answer positions by distance from the start.
/// </summary>
[Serializable]
public abstract class BaseSpline
{
	public enum SplineWrapMode
	{
		Once,
		Repeat,
		Loop,
		PingPong,
	}

	[Serializable]
	public class SplinePoint
	{
		public Vector3 m_point;

		public SplinePoint()
		{
		}

		public SplinePoint(Vector3 point)
		{
			m_point = point;
		}
	}

	public SplinePoint[] m_points = new SplinePoint[0];
	public SplineWrapMode m_wrapMode = SplineWrapMode.Once;

	public abstract float Length
	{
		get;
	}

	/// <summary>
	/// The point at the given distance along the curve, in the spline's own space.
	/// </summary>
	public abstract Vector3 GetPositionAtDistance(float distance);

	public SplineIterator GetIterator()
	{
		return new SplineIterator(this);
	}

	/// <summary>
	/// Walks the spline by distance. The offset is kept inside the curve by the spline's wrap mode
	/// (Once clamps at both ends). Positions go through the transform set with SetTransform, when
	/// one is set.
	/// </summary>
	public class SplineIterator
	{
		readonly BaseSpline spline;
		Transform transform;
		float offset;

		public SplineIterator(BaseSpline spline)
		{
			this.spline = spline;
		}

		public void SetTransform(Transform transform)
		{
			this.transform = transform;
		}

		public void SetOffset(float offset)
		{
			this.offset = Wrap(offset);
		}

		public void Iterate(float distance)
		{
			offset = Wrap(offset + distance);
		}

		public Vector3 GetPosition()
		{
			Vector3 point = spline.GetPositionAtDistance(offset);
			return transform != null ? transform.TransformPoint(point) : point;
		}

		/// <summary>
		/// The offset as a fraction of the length: 0 at the start, 1 at the end.
		/// </summary>
		public float GetOffsetPercent()
		{
			float length = spline.Length;
			return length > 0f ? offset / length : 0f;
		}

		float Wrap(float position)
		{
			float length = spline.Length;
			if(length <= 0f)
			{
				return 0f;
			}
			return SplineUtil.WrapPosition(spline.m_wrapMode, position, length);
		}
	}
}

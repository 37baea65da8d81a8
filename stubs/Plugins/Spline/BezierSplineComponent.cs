// Stand-in for the spline module's BezierSplineComponent: a MonoBehaviour that holds a BezierSpline.
using UnityEngine;

/// <summary>
/// A fresh component holds three points at the origin (start, turn, end), the shape the
/// helicopter path fills in before calling Build().
/// </summary>
public class BezierSplineComponent : MonoBehaviour
{
	public BezierSpline Spline = NewSpline();

	static BezierSpline NewSpline()
	{
		BezierSpline spline = new BezierSpline();
		spline.m_points = new BaseSpline.SplinePoint[]
		{
			new BaseSpline.SplinePoint(),
			new BaseSpline.SplinePoint(),
			new BaseSpline.SplinePoint(),
		};
		return spline;
	}
}

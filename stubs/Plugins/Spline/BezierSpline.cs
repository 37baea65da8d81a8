// Stand-in for the spline module's BezierSpline: piecewise cubic Bezier curve through its points, with arc-length tables built by Build().
using System;
using UnityEngine;

/// <summary>
/// The curve passes through every point. Each span between two points is a cubic Bezier whose
/// inner control points follow the Catmull-Rom tangents (one-sided at the two ends), so the curve
/// is smooth at the points. Build() must run after the points move; Length and positions use the
/// last build.
/// </summary>
[Serializable]
public class BezierSpline : BaseSpline
{
	const int SamplesPerSpan = 32;

	Vector3[] controls = new Vector3[0];
	float[] sampleDistances = new float[0];
	float length;

	public override float Length
	{
		get { return length; }
	}

	public void Build()
	{
		int count = m_points != null ? m_points.Length : 0;
		if(count < 2)
		{
			controls = count == 1 ? new Vector3[] { m_points[0].m_point } : new Vector3[0];
			sampleDistances = new float[] { 0f };
			length = 0f;
			return;
		}

		int spans = count - 1;
		controls = new Vector3[spans * 3 + 1];
		for(int i = 0; i < spans; i++)
		{
			Vector3 p0 = m_points[i].m_point;
			Vector3 p1 = m_points[i + 1].m_point;
			controls[i * 3] = p0;
			controls[i * 3 + 1] = p0 + Tangent(i) / 3f;
			controls[i * 3 + 2] = p1 - Tangent(i + 1) / 3f;
		}
		controls[spans * 3] = m_points[count - 1].m_point;

		// Cumulative chord lengths over evenly spaced parameter samples stand for the arc length.
		sampleDistances = new float[spans * SamplesPerSpan + 1];
		Vector3 previous = controls[0];
		float total = 0f;
		for(int i = 1; i < sampleDistances.Length; i++)
		{
			Vector3 current = Evaluate((float)i / SamplesPerSpan);
			total += Vector3.Distance(previous, current);
			sampleDistances[i] = total;
			previous = current;
		}
		length = total;
	}

	public override Vector3 GetPositionAtDistance(float distance)
	{
		if(controls.Length == 0)
		{
			return Vector3.zero;
		}
		if(controls.Length == 1 || length <= 0f)
		{
			return controls[0];
		}
		if(distance <= 0f)
		{
			return controls[0];
		}
		if(distance >= length)
		{
			return controls[controls.Length - 1];
		}

		int index = Array.BinarySearch(sampleDistances, distance);
		if(index < 0)
		{
			index = ~index - 1;
		}
		index = Math.Max(0, Math.Min(index, sampleDistances.Length - 2));
		float span = sampleDistances[index + 1] - sampleDistances[index];
		float fraction = span > 0f ? (distance - sampleDistances[index]) / span : 0f;
		return Evaluate((index + fraction) / SamplesPerSpan);
	}

	Vector3 Tangent(int i)
	{
		int last = m_points.Length - 1;
		if(i == 0)
		{
			return m_points[1].m_point - m_points[0].m_point;
		}
		if(i == last)
		{
			return m_points[last].m_point - m_points[last - 1].m_point;
		}
		return (m_points[i + 1].m_point - m_points[i - 1].m_point) * 0.5f;
	}

	/// <summary>
	/// t runs from 0 to the number of spans; its whole part picks the span.
	/// </summary>
	Vector3 Evaluate(float t)
	{
		int spans = (controls.Length - 1) / 3;
		int span = Math.Max(0, Math.Min((int)t, spans - 1));
		float u = Mathf.Clamp(t - span, 0f, 1f);
		float v = 1f - u;
		Vector3 b0 = controls[span * 3];
		Vector3 b1 = controls[span * 3 + 1];
		Vector3 b2 = controls[span * 3 + 2];
		Vector3 b3 = controls[span * 3 + 3];
		return b0 * (v * v * v) + b1 * (3f * v * v * u) + b2 * (3f * v * u * u) + b3 * (u * u * u);
	}
}

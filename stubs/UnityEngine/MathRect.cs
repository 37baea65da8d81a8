// Stand-in for Unity's UnityEngine.Rect: an axis-aligned 2D rectangle (x, y, width, height) with Contains.
using System;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public float x
		{
			get { return m_XMin; }
			set { m_XMin = value; }
		}

		public float y
		{
			get { return m_YMin; }
			set { m_YMin = value; }
		}

		public float width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>
		/// With a negative width this stub gives the smaller of x and x + width, unlike Unity,
		/// where xMin is x itself; xMax, yMin and yMax likewise give the true edges, so Contains
		/// here also accepts points in a rect of negative size.
		/// </summary>
		public float xMin
		{
			get { return Math.Min(m_XMin, m_XMin + m_Width); }
		}

		public float xMax
		{
			get { return Math.Max(m_XMin, m_XMin + m_Width); }
		}

		public float yMin
		{
			get { return Math.Min(m_YMin, m_YMin + m_Height); }
		}

		public float yMax
		{
			get { return Math.Max(m_YMin, m_YMin + m_Height); }
		}

		// True when the point lies inside; the minimum edges are inclusive, the maximum edges exclusive.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return Contains(new Vector2(point.x, point.y));
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.m_XMin == rhs.m_XMin && lhs.m_YMin == rhs.m_YMin && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
		}

		public static bool operator !=(Rect lhs, Rect rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Rect))
			{
				return false;
			}
			return Equals((Rect)other);
		}

		public bool Equals(Rect other)
		{
			return this == other;
		}

		public override int GetHashCode()
		{
			return m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}

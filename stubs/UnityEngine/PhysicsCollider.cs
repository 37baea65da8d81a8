// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider: shapes placed by their transform, answering ray and sphere queries and their world bounds for Physics (no simulation).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		// Distance along the ray (direction normalised) where it enters the shape, with the surface normal there.
		// False when the ray misses or starts inside the shape, as Unity's raycasts report.
		internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}

		// True when the shape and the sphere overlap.
		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			return false;
		}

		// The shape's world axis-aligned bounds; false for a shape without one.
		internal virtual bool WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}

		// The rigidbody on the collider's object or on the nearest of its parents, as Unity attaches it.
		internal Rigidbody AttachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody[] bodies = t.gameObject.GetComponents<Rigidbody>();
					if (bodies.Length > 0)
						return bodies[0];
				}
				return null;
			}
		}

		// World placement of a local point and the world lengths of the local unit axes.
		internal Matrix4x4 WorldMatrix
		{
			get
			{
				Transform t = transform;
				return t != null ? t.localToWorldMatrix : Matrix4x4.identity;
			}
		}

		internal static Vector3 Column(Matrix4x4 m, int i)
		{
			return new Vector3(m[0, i], m[1, i], m[2, i]);
		}

		// Ray against a sphere; the ray's direction is normalised.
		internal static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 oc = origin - center;
			float c = Vector3.Dot(oc, oc) - radius * radius;
			if (c <= 0f)
			{
				return false;
			}
			float b = Vector3.Dot(oc, direction);
			float disc = b * b - c;
			if (b > 0f || disc < 0f)
			{
				return false;
			}
			distance = -b - (float)Math.Sqrt(disc);
			normal = (origin + direction * distance - center).normalized;
			return true;
		}

		// Closest point to p on the segment a-b.
		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len2 = Vector3.Dot(ab, ab);
			if (len2 < 1E-12f)
			{
				return a;
			}
			float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
			return a + ab * t;
		}
	}

	public class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		// The box in world space: centre, unit axes and half extents along them (an oriented box).
		private void GetWorldBox(out Vector3 worldCenter, Vector3[] axes, float[] extents)
		{
			Matrix4x4 m = WorldMatrix;
			worldCenter = m.MultiplyPoint3x4(m_Center);
			for (int i = 0; i < 3; i++)
			{
				Vector3 col = Column(m, i);
				float len = col.magnitude;
				axes[i] = len > 1E-12f ? col / len : Vector3.zero;
				extents[i] = Math.Abs(m_Size[i]) * 0.5f * len;
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c;
			Vector3[] axes = new Vector3[3];
			float[] ext = new float[3];
			GetWorldBox(out c, axes, ext);
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			Vector3 nMin = Vector3.zero;
			Vector3 p = c - origin;
			for (int i = 0; i < 3; i++)
			{
				if (axes[i] == Vector3.zero)
				{
					return false;
				}
				float e = Vector3.Dot(axes[i], p);
				float f = Vector3.Dot(axes[i], direction);
				if (Math.Abs(f) > 1E-9f)
				{
					float t1 = (e + ext[i]) / f;
					float t2 = (e - ext[i]) / f;
					// Entering through the face whose normal points against the ray.
					Vector3 n1 = -axes[i] * Math.Sign(f);
					if (t1 > t2)
					{
						float tmp = t1;
						t1 = t2;
						t2 = tmp;
					}
					if (t1 > tMin)
					{
						tMin = t1;
						nMin = n1;
					}
					if (t2 < tMax)
					{
						tMax = t2;
					}
					if (tMin > tMax)
					{
						return false;
					}
				}
				else if (-e - ext[i] > 0f || -e + ext[i] < 0f)
				{
					return false;
				}
			}
			if (tMin < 0f)
			{
				// Starts inside the box, or the box lies behind.
				return false;
			}
			distance = tMin;
			normal = nMin;
			return true;
		}

		internal override bool WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c;
			Vector3[] axes = new Vector3[3];
			float[] ext = new float[3];
			GetWorldBox(out c, axes, ext);
			Vector3 half = Vector3.zero;
			for (int i = 0; i < 3; i++)
				half += new Vector3(Math.Abs(axes[i].x), Math.Abs(axes[i].y), Math.Abs(axes[i].z)) * ext[i];
			min = c - half;
			max = c + half;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 center, float radius)
		{
			Vector3 c;
			Vector3[] axes = new Vector3[3];
			float[] ext = new float[3];
			GetWorldBox(out c, axes, ext);
			Vector3 closest = c;
			Vector3 d = center - c;
			for (int i = 0; i < 3; i++)
			{
				float dist = Mathf.Clamp(Vector3.Dot(d, axes[i]), -ext[i], ext[i]);
				closest += axes[i] * dist;
			}
			return (closest - center).sqrMagnitude <= radius * radius;
		}
	}

	public class SphereCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		// The radius grows with the largest scale of the transform, as in Unity.
		private void GetWorldSphere(out Vector3 worldCenter, out float worldRadius)
		{
			Matrix4x4 m = WorldMatrix;
			worldCenter = m.MultiplyPoint3x4(m_Center);
			float s = Math.Max(Column(m, 0).magnitude, Math.Max(Column(m, 1).magnitude, Column(m, 2).magnitude));
			worldRadius = Math.Abs(m_Radius) * s;
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Vector3 c;
			float r;
			GetWorldSphere(out c, out r);
			return RaySphere(origin, direction, c, r, out distance, out normal);
		}

		internal override bool OverlapsSphere(Vector3 center, float radius)
		{
			Vector3 c;
			float r;
			GetWorldSphere(out c, out r);
			return (center - c).sqrMagnitude <= (r + radius) * (r + radius);
		}

		internal override bool WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c;
			float r;
			GetWorldSphere(out c, out r);
			min = c - Vector3.one * r;
			max = c + Vector3.one * r;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;
		private int m_Direction = 1;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		// The local axis of the capsule: 0 = X, 1 = Y, 2 = Z.
		public int direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		// The capsule in world space: the segment between the centres of its end spheres, and its radius.
		private void GetWorldCapsule(out Vector3 a, out Vector3 b, out float worldRadius)
		{
			Matrix4x4 m = WorldMatrix;
			Vector3 c = m.MultiplyPoint3x4(m_Center);
			int axis = Mathf.Clamp(m_Direction, 0, 2);
			Vector3 axisCol = Column(m, axis);
			float axisScale = axisCol.magnitude;
			float radiusScale = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (i != axis)
				{
					radiusScale = Math.Max(radiusScale, Column(m, i).magnitude);
				}
			}
			worldRadius = Math.Abs(m_Radius) * radiusScale;
			float half = Math.Max(0f, Math.Abs(m_Height) * 0.5f * axisScale - worldRadius);
			Vector3 dir = axisScale > 1E-12f ? axisCol / axisScale : Vector3.zero;
			a = c - dir * half;
			b = c + dir * half;
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 a, b;
			float r;
			GetWorldCapsule(out a, out b, out r);
			if ((ClosestOnSegment(a, b, origin) - origin).sqrMagnitude <= r * r)
			{
				return false;
			}
			bool hit = false;
			float best = float.PositiveInfinity;
			Vector3 bestNormal = Vector3.zero;
			float t;
			Vector3 n;
			// The two end spheres.
			if (RaySphere(origin, direction, a, r, out t, out n) && t < best)
			{
				best = t;
				bestNormal = n;
				hit = true;
			}
			if (RaySphere(origin, direction, b, r, out t, out n) && t < best)
			{
				best = t;
				bestNormal = n;
				hit = true;
			}
			// The cylinder between them.
			Vector3 ab = b - a;
			float len = ab.magnitude;
			if (len > 1E-9f)
			{
				Vector3 axis = ab / len;
				Vector3 ao = origin - a;
				Vector3 dPerp = direction - axis * Vector3.Dot(direction, axis);
				Vector3 oPerp = ao - axis * Vector3.Dot(ao, axis);
				float qa = Vector3.Dot(dPerp, dPerp);
				float qb = 2f * Vector3.Dot(dPerp, oPerp);
				float qc = Vector3.Dot(oPerp, oPerp) - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1E-12f && disc >= 0f)
				{
					float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
					if (tc >= 0f && tc < best)
					{
						Vector3 p = origin + direction * tc;
						float along = Vector3.Dot(p - a, axis);
						if (along >= 0f && along <= len)
						{
							best = tc;
							bestNormal = (p - (a + axis * along)).normalized;
							hit = true;
						}
					}
				}
			}
			if (hit)
			{
				distance = best;
				normal = bestNormal;
			}
			return hit;
		}

		internal override bool OverlapsSphere(Vector3 center, float radius)
		{
			Vector3 a, b;
			float r;
			GetWorldCapsule(out a, out b, out r);
			return (ClosestOnSegment(a, b, center) - center).sqrMagnitude <= (r + radius) * (r + radius);
		}

		internal override bool WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 a, b;
			float r;
			GetWorldCapsule(out a, out b, out r);
			min = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - Vector3.one * r;
			max = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + Vector3.one * r;
			return true;
		}
	}
}

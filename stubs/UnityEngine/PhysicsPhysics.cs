// Stand-in for Unity's UnityEngine.Physics: Raycast, RaycastAll and CheckSphere answered from the placed colliders of active objects (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// The nearest hit of an enabled collider on an active object whose layer is in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in CastRay(origin, direction, maxDistance, layerMask))
			{
				if (!found || hit.m_Distance < hitInfo.m_Distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// Every hit along the ray, nearest first.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>(CastRay(origin, direction, maxDistance, layerMask));
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			return CheckSphere(position, radius, DefaultRaycastLayers);
		}

		// True when any enabled collider on an active object of the masked layers overlaps the sphere.
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in ActiveColliders(layerMask))
			{
				if (c.OverlapsSphere(position, radius))
				{
					return true;
				}
			}
			return false;
		}

		private static List<RaycastHit> CastRay(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude < 0.5f)
			{
				return hits;
			}
			foreach (Collider c in ActiveColliders(layerMask))
			{
				float distance;
				Vector3 normal;
				if (c.IntersectRay(origin, dir, out distance, out normal) && distance <= maxDistance)
				{
					RaycastHit hit = new RaycastHit();
					hit.m_Point = origin + dir * distance;
					hit.m_Normal = normal;
					hit.m_Distance = distance;
					hit.m_Collider = c;
					hits.Add(hit);
				}
			}
			return hits;
		}

		private static IEnumerable<Collider> ActiveColliders(int layerMask)
		{
			Object[] all = Object.FindObjectsOfType(typeof(Collider));
			for (int i = 0; i < all.Length; i++)
			{
				Collider c = all[i] as Collider;
				if (c == null || !c.enabled)
				{
					continue;
				}
				GameObject go = c.gameObject;
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}
				if (((1 << go.layer) & layerMask) == 0)
				{
					continue;
				}
				yield return c;
			}
		}
	}
}

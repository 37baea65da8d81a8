// Stand-in for Unity's UnityEngine.Physics: Raycast, RaycastAll and CheckSphere answered from the placed colliders of active objects, and
// OnTriggerEnter sent when a trigger starts to overlap another collider (bounds of the placed colliders; no simulation).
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

		// The trigger pairs overlapping at the last physics step.
		private static HashSet<KeyValuePair<Collider, Collider>> overlapping = new HashSet<KeyValuePair<Collider, Collider>>();

		// After each FixedUpdate: OnTriggerEnter, once, to the scripts of both objects (and of their rigidbodies' objects) of
		// a trigger and a collider whose world bounds start to overlap, when one of the two has a rigidbody and not the same.
		internal static void SendTriggerEnters()
		{
			List<Collider> all = new List<Collider>(ActiveColliders(AllLayers));
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			foreach (Collider trigger in all)
			{
				Vector3 tMin, tMax;
				if (!trigger.isTrigger || !trigger.WorldBounds(out tMin, out tMax))
					continue;
				Rigidbody tBody = trigger.AttachedRigidbody;
				foreach (Collider other in all)
				{
					Vector3 oMin, oMax;
					if (other == trigger || (other.isTrigger && other.GetInstanceID() < trigger.GetInstanceID()) || !other.WorldBounds(out oMin, out oMax))
						continue;
					Rigidbody oBody = other.AttachedRigidbody;
					if ((tBody == null && oBody == null) || tBody == oBody)
						continue;
					if (tMin.x > oMax.x || oMin.x > tMax.x || tMin.y > oMax.y || oMin.y > tMax.y || tMin.z > oMax.z || oMin.z > tMax.z)
						continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, other);
					now.Add(pair);
					if (!overlapping.Contains(pair))
						entered.Add(pair);
				}
			}
			overlapping = now;
			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				SendTriggerEnter(pair.Key, pair.Value);
				SendTriggerEnter(pair.Value, pair.Key);
			}
		}

		private static void SendTriggerEnter(Collider to, Collider other)
		{
			if (to == null || other == null)
				return;
			Rigidbody body = to.AttachedRigidbody;
			EngineMessages.Send(to.gameObject, "OnTriggerEnter", other, true, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != to.gameObject)
				EngineMessages.Send(body.gameObject, "OnTriggerEnter", other, true, SendMessageOptions.DontRequireReceiver);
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

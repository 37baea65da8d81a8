// Stand-in for Unity's UnityEngine.Object: name, instance id, Destroy (deferred), Instantiate (serialised copy), Find, and the "destroyed object equals null" rule.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceID = 0;
		internal int instanceID;
		internal bool destroyed;
		private string objName = "";

		public Object()
		{
			// Instance IDs here count up from 1 for every object, while Unity gives objects made
			// at run time negative IDs.
			instanceID = Interlocked.Increment(ref nextInstanceID);
		}

		internal void EnsureInstanceID()
		{
			if (instanceID == 0)
				instanceID = Interlocked.Increment(ref nextInstanceID);
		}

		// A plain asset copy (TextAsset, Material...): same values, new identity.
		internal Object CloneForInstantiate()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceID = Interlocked.Increment(ref nextInstanceID);
			copy.destroyed = false;
			copy.name = name + "(Clone)";
			return copy;
		}

		public virtual string name
		{
			get { return objName; }
			set { objName = value ?? ""; }
		}

		public int GetInstanceID()
		{
			return instanceID;
		}

		public override string ToString()
		{
			if (destroyed)
				return "null";
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object otherObject = other as Object;
			if ((object)otherObject == null && other != null)
				return false;
			return CompareBaseObjects(this, otherObject);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		private static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull && bNull) return true;
			if (aNull || bNull) return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.destroyed;
		}

		// Destroy: the object goes at the end of the frame (or t seconds of game time later).
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			EngineRuntime.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			EngineRuntime.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			// allowDestroyingAssets is ignored in this stub, so assets are destroyed either way,
			// unlike Unity, which refuses to destroy an asset unless the flag is true.
			DestroyImmediate(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if ((object)target == null || target.destroyed)
				return;
			GameObject go = target as GameObject;
			if ((object)go == null)
			{
				Component c = target as Component;
				if ((object)c != null)
					go = c.gameObject;
			}
			if ((object)go == null || go.isAsset)
				return;
			// A child object moves its whole root tree here with no message, whereas Unity logs a
			// warning that DontDestroyOnLoad only works for root GameObjects.
			Transform root = go.transform.root;
			EngineRuntime.MoveToScene(root.gameObject, SceneManagement.SceneManager.DontDestroyScene);
		}

		// Instantiate: copies the object (a GameObject with its whole tree and components, as Unity's serialisation does).
		public static Object Instantiate(Object original)
		{
			return EngineCloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineCloner.Instantiate(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineCloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)EngineCloner.Instantiate(original, true, position, rotation);
		}

		// FindObjectOfType(s): components (or GameObjects) of the type on active objects in the loaded scenes.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineRuntime.FindObjects(type, false))
				return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(EngineRuntime.FindObjects(type, false));
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
	}
}

// Stand-in for Unity's serialisation as Instantiate and the scene use it: copying an object tree with its components' field values,
// and filling a scene's inspector references (EngineLoop.Wire) with the scene's components or blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class EngineSerialization
	{
		private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static readonly object NoCopy = new object();

		// The instance fields a script (or a stand-in component) keeps: its own classes' fields, not the engine base classes'.
		internal static FieldInfo[] DataFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(RectTransform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(DeclaredFields))
				{
					if (f.IsStatic || f.IsLiteral || f.IsInitOnly)
						continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static bool IsListType(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static bool IsUnityValueType(Type t)
		{
			return t.IsValueType && t.Assembly == typeof(Object).Assembly;
		}

		// A plain [Serializable] class or struct that Unity stores by value.
		internal static bool IsSerializableClass(Type t)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsArray || t.IsPrimitive || t.IsEnum || t == typeof(string))
				return false;
			if (t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t))
				return false;
#pragma warning disable SYSLIB0050
			if ((t.Attributes & TypeAttributes.Serializable) == 0)
#pragma warning restore SYSLIB0050
				return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			return true;
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (IsUnityValueType(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsListType(t.GetElementType()) && IsSerializableType(t.GetElementType());
			if (IsListType(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !IsListType(e) && IsSerializableType(e);
			}
			return IsSerializableClass(t);
		}

		internal static object CreatePlain(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
			catch (TargetInvocationException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// The value a copy gets for a field: Objects inside the copied tree map to their copies, others stay;
		// strings and numbers as they are; arrays, lists and [Serializable] classes copied deeply; anything Unity does not
		// serialise (dictionaries, delegates...) is left as the new object's constructor made it (NoCopy).
		internal static object CloneValue(object value, Type declared, Dictionary<object, object> map, int depth)
		{
			if (value == null)
				return null;
			Object uo = value as Object;
			if ((object)uo != null)
			{
				object mapped;
				if (map.TryGetValue(uo, out mapped))
					return mapped;
				return value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
				return value;
			if (depth > 10)
				return NoCopy;
			if (t.IsArray)
			{
				if (!IsSerializableType(t))
					return NoCopy;
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					object v = CloneValue(src.GetValue(i), t.GetElementType(), map, depth + 1);
					if (!ReferenceEquals(v, NoCopy))
						dst.SetValue(v, i);
				}
				return dst;
			}
			if (IsListType(t))
			{
				if (!IsSerializableType(t))
					return NoCopy;
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				Type e = t.GetGenericArguments()[0];
				for (int i = 0; i < src.Count; i++)
				{
					object v = CloneValue(src[i], e, map, depth + 1);
					dst.Add(ReferenceEquals(v, NoCopy) ? null : v);
				}
				return dst;
			}
			if (IsUnityValueType(t))
				return value;
			if (IsSerializableClass(t))
			{
				object copy = t.IsValueType ? RuntimeHelpers.GetObjectValue(value) : CreatePlain(t);
				CopyFields(value, copy, t, map, depth + 1);
				return copy;
			}
			if (t.IsValueType)
				return value;
			return NoCopy;
		}

		internal static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in DataFields(type))
			{
				object v = CloneValue(f.GetValue(src), f.FieldType, map, depth);
				if (ReferenceEquals(v, NoCopy))
					continue;
				if (v == null && f.FieldType.IsValueType)
					continue;
				try
				{
					f.SetValue(dst, v);
				}
				catch (ArgumentException)
				{
				}
			}
		}
	}

	internal static class EngineCloner
	{
		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject rootSource = original as GameObject;
			Component comp = original as Component;
			if ((object)rootSource == null && (object)comp != null)
				rootSource = comp.owner;
			if ((object)rootSource == null)
				return original.CloneForInstantiate();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			long mark = EngineRuntime.gameObjectSerial;
			GameObject clone;
			EngineRuntime.suspendLifecycle++;
			try
			{
				clone = CloneTree(rootSource, null, map, pairs);
				clone.name = rootSource.name + "(Clone)";
				Transform st = rootSource.transformComponent;
				Transform ct = clone.transformComponent;
				if (place)
				{
					ct.localPos = position;
					ct.localRot = rotation;
				}
				else
				{
					ct.localPos = st.position;
					ct.localRot = st.rotation;
				}
				foreach (KeyValuePair<Component, Component> pair in pairs)
				{
					Behaviour sb = pair.Key as Behaviour;
					if ((object)sb != null)
						((Behaviour)pair.Value).isEnabled = sb.isEnabled;
					EngineSerialization.CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				}
				if (rootSource.isPlaceholder)
				{
					foreach (KeyValuePair<Component, Component> pair in pairs)
						EngineWiring.Wire(pair.Value);
				}
			}
			finally
			{
				EngineRuntime.suspendLifecycle--;
			}
			EngineRuntime.RefreshCreatedSince(mark);
			return (Object)map[original];
		}

		private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.tagName = src.tagName;
			dst.layerIndex = src.layerIndex;
			dst.isPlaceholder = src.isPlaceholder;
			map[src] = dst;
			Transform st = src.transformComponent;
			RectTransform srt = st as RectTransform;
			if ((object)srt != null)
			{
				RectTransform drt = RectTransform.Ensure(dst);
				drt.size = srt.size;
				drt.pivotPoint = srt.pivotPoint;
			}
			Transform dt = dst.transformComponent;
			dt.localPos = st.localPos;
			dt.localRot = st.localRot;
			dt.localScl = st.localScl;
			map[st] = dt;
			if ((object)parent != null)
			{
				dt.parentTransform = parent.transformComponent;
				parent.transformComponent.children.Add(dt);
				dst.sceneData = parent.sceneData;
			}
			foreach (Component c in src.components.ToArray())
			{
				if (c.destroyed || c is Transform)
					continue;
				Component copy = EngineRuntime.CreateComponentInstance(c.GetType());
				EngineRuntime.Attach(dst, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed)
					CloneTree(child.owner, dst, map, pairs);
			return dst;
		}
	}

	internal static class EngineWiring
	{
		internal static void Wire(Component c)
		{
			if ((object)c == null || c.destroyed || (object)c.owner == null)
				return;
			WireObject(c, c.GetType(), c.owner.isAsset ? null : c.owner, 0);
		}

		// owner: the object whose component is wired (null for an asset: its references are left for its copies).
		private static void WireObject(object obj, Type type, GameObject owner, int depth)
		{
			if (depth > 7)
				return;
			foreach (FieldInfo f in EngineSerialization.DataFields(type))
			{
				if (!EngineSerialization.IsSerializedField(f))
					continue;
				Type ft = f.FieldType;
				if (!EngineSerialization.IsSerializableType(ft))
					continue;
				object value = f.GetValue(obj);
				Object uo = value as Object;
				if (value == null || ((object)uo != null && uo.destroyed))
				{
					object filled = Fill(f, ft, owner);
					if (filled != null)
					{
						f.SetValue(obj, filled);
						value = filled;
					}
				}
				if (value == null)
					continue;
				if (EngineSerialization.IsSerializableClass(ft) && !ft.IsValueType)
				{
					WireObject(value, value.GetType(), owner, depth + 1);
				}
				else if (ft.IsArray && EngineSerialization.IsSerializableClass(ft.GetElementType()) && !ft.GetElementType().IsValueType)
				{
					Array a = (Array)value;
					for (int i = 0; i < a.Length; i++)
					{
						object e = a.GetValue(i);
						if (e == null)
						{
							e = EngineSerialization.CreatePlain(ft.GetElementType());
							a.SetValue(e, i);
						}
						WireObject(e, e.GetType(), owner, depth + 1);
					}
				}
				else if (EngineSerialization.IsListType(ft) && EngineSerialization.IsSerializableClass(ft.GetGenericArguments()[0]) && !ft.GetGenericArguments()[0].IsValueType)
				{
					IList l = (IList)value;
					for (int i = 0; i < l.Count; i++)
					{
						object e = l[i];
						if (e == null)
						{
							e = EngineSerialization.CreatePlain(ft.GetGenericArguments()[0]);
							l[i] = e;
						}
						WireObject(e, e.GetType(), owner, depth + 1);
					}
				}
			}
		}

		private static object Fill(FieldInfo f, Type ft, GameObject owner)
		{
			if (ft == typeof(string))
				return "";
			if (ft.IsArray)
			{
				// A list of clips (or other assets) the code picks from: one blank one.
				object one = BlankAsset(f, ft.GetElementType());
				Array a = Array.CreateInstance(ft.GetElementType(), one != null ? 1 : 0);
				if (one != null)
					a.SetValue(one, 0);
				return a;
			}
			if (EngineSerialization.IsListType(ft))
				return Activator.CreateInstance(ft);
			if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
			{
				// A reference the inspector would set: only for objects in a scene, and not for fields hidden from the inspector.
				if ((object)owner == null || f.IsDefined(typeof(HideInInspector), false))
					return null;
				if (EngineLoop.LeftUnwired != null && EngineLoop.LeftUnwired(ft))
					return null;
				// Each reference (a panel, a button, a label, a list, a mark, a point) is an object of its own, under the
				// wired object (a row copied from a prefab copies its own): showing, hiding, moving or filling one touches no
				// other. Only a manager or popup that the scene holds is shared; a field of a base type is left unset.
				if (ft == typeof(MonoBehaviour) || ft == typeof(Behaviour) || ft == typeof(Component))
					return null;
				if (ft == typeof(GameObject))
					return NewPlaceholderObject(f.Name, owner);
				if (ft == typeof(Transform))
					return NewPlaceholderObject(f.Name, owner).transformComponent;
				Component held = FindSceneComponent(ft, owner.sceneData);
				if ((object)held != null)
					return held;
				return NewPlaceholder(ft, f.Name, owner);
			}
			if (typeof(Object).IsAssignableFrom(ft))
				return BlankAsset(f, ft);
			if (EngineSerialization.IsSerializableClass(ft) && !ft.IsValueType)
			{
				if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
					return null;
				return EngineSerialization.CreatePlain(ft);
			}
			return null;
		}

		// An asset the inspector would set (clip, texture, material...): a blank one named like the field; null for objects
		// of a scene, for bundles (loaded, not set) and for types without a parameterless constructor.
		private static Object BlankAsset(FieldInfo f, Type t)
		{
			if (!typeof(Object).IsAssignableFrom(t) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(AssetBundle) || t.IsAbstract)
				return null;
			if (f.IsDefined(typeof(HideInInspector), false) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			Object asset = (Object)Activator.CreateInstance(t, true);
			asset.name = f.Name;
			return asset;
		}

		// A component of the type held by an object of the scene table (a manager or popup) in the scene or in the
		// DontDestroyOnLoad group; the DontDestroyOnLoad one first, as that is the one that lasts.
		internal static Component FindSceneComponent(Type type, SceneData scene)
		{
			SceneData ddol = SceneManagement.SceneManager.DontDestroyScene;
			Component inScene = null;
			foreach (GameObject go in EngineRuntime.gameObjects.ToArray())
			{
				if (go.destroyed || !go.isSceneObject)
					continue;
				if (go.sceneData != scene && go.sceneData != ddol)
					continue;
				foreach (Component c in go.components)
				{
					if (c.destroyed || !type.IsInstanceOfType(c))
						continue;
					if (go.sceneData == ddol)
						return c;
					if ((object)inScene == null)
						inScene = c;
				}
			}
			return inScene;
		}

		// A blank object for one GameObject reference, under the wired object.
		private static GameObject NewPlaceholderObject(string field, GameObject owner)
		{
			GameObject go = SceneManagement.SceneManager.CreateInScene(field + " (placeholder)", owner.sceneData);
			go.isPlaceholder = true;
			go.transformComponent.SetParent(owner.transformComponent, false);
			return go;
		}

		// A blank placeholder holding a component of the type for one reference (its own references filled in turn).
		private static Object NewPlaceholder(Type type, string field, GameObject owner)
		{
			if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
				return null;
			GameObject go = NewPlaceholderObject(field, owner);
			if (type == typeof(RectTransform))
				return RectTransform.Ensure(go);
			Component c = EngineRuntime.CreateComponentInstance(type);
			EngineRuntime.Attach(go, c);
			Wire(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
				EngineRuntime.RefreshBehaviour(mb);
			return c;
		}
	}
}

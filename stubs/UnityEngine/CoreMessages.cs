// Stand-in for Unity's script messaging: finds a script's methods by name (public or not, also in base classes) for lifecycle calls, SendMessage, Invoke and StartCoroutine(string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineMessages
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static Dictionary<Type, Dictionary<string, MethodInfo>> noArgCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// A method with no parameters, by name, from the script's class or its bases (not the engine's own classes).
		internal static MethodInfo FindNoArg(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!noArgCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				noArgCache[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found))
				return found;
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			byName[name] = found;
			return found;
		}

		// A method by name for SendMessage / Invoke / StartCoroutine(string): with a value, one taking that value (or none);
		// without, one taking no parameters.
		internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue, Type returnType)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			MethodInfo noArg = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					if (returnType != null && !returnType.IsAssignableFrom(m.ReturnType))
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						if (noArg == null)
							noArg = m;
						if (!hasValue)
							return m;
					}
					else if (ps.Length == 1 && hasValue)
					{
						Type pt = ps[0].ParameterType;
						if (value == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(value))
							return m;
					}
				}
			}
			return noArg;
		}

		internal static object Call(object target, MethodInfo m, object value)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// Calls a lifecycle message (Awake, Start, Update...) if the script has it. Start may be a coroutine.
		internal static bool CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindNoArg(mb.GetType(), name);
			if (m == null)
				return false;
			object result = Call(mb, m, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !mb.destroyed && (object)mb.owner != null && mb.owner.activeInHierarchy)
				EngineCoroutines.Start(mb, routine, name);
			return true;
		}

		// A message with one argument (OnApplicationPause(bool), OnLevelWasLoaded(int)...).
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value, true, null);
			if (m == null)
				return false;
			object result = Call(mb, m, value);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !mb.destroyed && (object)mb.owner != null && mb.owner.activeInHierarchy)
				EngineCoroutines.Start(mb, routine, name);
			return true;
		}

		private static bool SendTo(GameObject go, string methodName, object value, bool hasValue)
		{
			if (go.destroyed || !(go.activeInHierarchy || go.isAsset))
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), methodName, value, hasValue, null);
				if (m == null)
					continue;
				received = true;
				object result = Call(mb, m, value);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !mb.destroyed && mb.owner.activeInHierarchy)
					EngineCoroutines.Start(mb, routine, methodName);
			}
			return received;
		}

		internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = SendTo(go, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = BroadcastTree(go, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		private static bool BroadcastTree(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = SendTo(go, methodName, value, hasValue);
			foreach (Transform child in go.transformComponent.children.ToArray())
				if (BroadcastTree(child.owner, methodName, value, hasValue))
					received = true;
			return received;
		}

		internal static void Upwards(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			Transform t = go.transformComponent;
			while ((object)t != null)
			{
				if (SendTo(t.owner, methodName, value, hasValue))
					received = true;
				t = t.parentTransform;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}

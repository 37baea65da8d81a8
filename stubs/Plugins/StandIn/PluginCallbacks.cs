// Shared by the SDK stand-ins in stubs/Plugins (no vendor counterpart): log lines, and callbacks delivered the way Unity delivers a native plugin's messages (an exception in a handler is logged, not thrown into the caller).
using System;
using UnityEngine;

internal static class PluginCallbacks
{
	internal static void Log(string plugin, string text)
	{
		Debug.Log("[" + plugin + " stand-in] " + text);
	}

	/// <summary>
	/// Runs one callback. A handler that throws is logged, as Unity logs an exception raised in a
	/// message from a native plugin, and the stand-in goes on.
	/// </summary>
	internal static void Invoke(string plugin, Action call)
	{
		if(call == null)
		{
			return;
		}
		try
		{
			call();
		}
		catch(Exception e)
		{
			Log(plugin, "a callback threw: " + e);
		}
	}

	/// <summary>
	/// UnitySendMessage: calls method(argument) on the active GameObject with that name, as a native
	/// plugin does. Nothing happens when no such object is active.
	/// </summary>
	internal static void SendToObject(string plugin, string objectName, string method, string argument)
	{
		GameObject target = FindActiveObject(objectName);
		if(target == null)
		{
			Log(plugin, "no active object named \"" + objectName + "\" for " + method + "(" + argument + ")");
			return;
		}
		Invoke(plugin, delegate { target.SendMessage(method, argument); });
	}

	static GameObject FindActiveObject(string objectName)
	{
		if(string.IsNullOrEmpty(objectName))
		{
			return null;
		}
		UnityEngine.Object[] behaviours = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour));
		for(int i = 0; i < behaviours.Length; i++)
		{
			MonoBehaviour behaviour = behaviours[i] as MonoBehaviour;
			if(behaviour != null && behaviour.gameObject.name == objectName)
			{
				return behaviour.gameObject;
			}
		}
		return null;
	}
}

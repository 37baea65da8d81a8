// Stand-in for Unity's UnityEngine.MonoBehaviour: script components that get the engine's messages (Awake, OnEnable, Start, Update...), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the frame loop.
		internal bool awoken;
		internal bool onEnableCalled;
		internal bool started;
		internal bool destroyMessageSent;
		internal int creationOrder;

		// Coroutines.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			return EngineCoroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		private Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo method = EngineMessages.FindMethod(GetType(), methodName, value, hasValue, typeof(IEnumerator));
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			if (routine == null)
				return null;
			return EngineCoroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineCoroutines.Stop(this, routine, null, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineCoroutines.Stop(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			EngineCoroutines.Stop(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineCoroutines.StopAll(this);
		}

		// Invoke: calls a method of this script by name after a delay in game time.
		public void Invoke(string methodName, float time)
		{
			EngineInvokes.Add(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineInvokes.Add(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineInvokes.Cancel(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineInvokes.Cancel(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineInvokes.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineInvokes.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}

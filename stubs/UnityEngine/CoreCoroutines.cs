// Stand-in for Unity's coroutine scheduler and yield instructions (Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame), and MonoBehaviour.Invoke timing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each coroutine is a stack of enumerators: a yielded enumerator is pushed and run in place,
	/// and one that ends is popped. Any other yield sets a wait, which the frame loop checks after
	/// Update, after each fixed step and at the end of the frame. A coroutine ends when its stack
	/// empties, when its enumerator throws, or when its owner is destroyed or inactive. Invoke
	/// entries fire by Time.time until they are cancelled or their target is destroyed.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal List<IEnumerator> stack = new List<IEnumerator>();
		internal bool finished;
		internal EngineCoroutines.Wait wait;
		internal float resumeTime;
		internal object waitObject;
		internal int waitFrame;
		internal long waitFixedStep;
		internal bool running;

		internal Coroutine()
		{
		}
	}

	internal static class EngineCoroutines
	{
		internal enum Wait
		{
			None,
			NextFrame,
			Seconds,
			FixedUpdate,
			EndOfFrame,
			Done,       // a WWW or AsyncOperation until isDone
			Coroutine   // another coroutine until it ends
		}

		internal static List<Coroutine> active = new List<Coroutine>();

		internal static void Clear()
		{
			foreach (Coroutine c in active)
				c.finished = true;
			active.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.destroyed || (object)owner.owner == null)
				return null;
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			c.stack.Add(routine);
			active.Add(c);
			// The first step runs now, inside StartCoroutine.
			Step(c);
			return c;
		}

		private static bool OwnerAlive(Coroutine c)
		{
			return !c.owner.destroyed && (object)c.owner.owner != null && c.owner.owner.activeInHierarchy;
		}

		internal static void Step(Coroutine c)
		{
			if (c.finished || c.running)
				return;
			if (!OwnerAlive(c))
			{
				Finish(c);
				return;
			}
			c.running = true;
			c.wait = Wait.None;
			c.waitObject = null;
			try
			{
				while (true)
				{
					if (c.finished)
						return;
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					IEnumerator e = c.stack[c.stack.Count - 1];
					bool moved;
					try
					{
						moved = e.MoveNext();
					}
					catch (Exception ex)
					{
						Debug.LogException(ex);
						Finish(c);
						return;
					}
					if (c.finished)
						return;
					if (!moved)
					{
						c.stack.RemoveAt(c.stack.Count - 1);
						continue;
					}
					object y = e.Current;
					IEnumerator nested = y as IEnumerator;
					if (nested != null)
					{
						c.stack.Add(nested);
						continue;
					}
					SetWait(c, y);
					return;
				}
			}
			finally
			{
				c.running = false;
			}
		}

		private static void SetWait(Coroutine c, object y)
		{
			c.waitFrame = EngineRuntime.frameCount;
			c.waitFixedStep = EngineRuntime.fixedStepCount;
			if (y == null)
			{
				c.wait = Wait.NextFrame;
				return;
			}
			WaitForSeconds ws = y as WaitForSeconds;
			if (ws != null)
			{
				c.wait = Wait.Seconds;
				c.resumeTime = Time.time + ws.seconds;
				return;
			}
			if (y is WaitForFixedUpdate)
			{
				c.wait = Wait.FixedUpdate;
				return;
			}
			if (y is WaitForEndOfFrame)
			{
				c.wait = Wait.EndOfFrame;
				return;
			}
			if (y is WWW || y is AsyncOperation)
			{
				c.wait = Wait.Done;
				c.waitObject = y;
				return;
			}
			Coroutine other = y as Coroutine;
			if (other != null)
			{
				if (other.finished)
				{
					c.wait = Wait.NextFrame;
					return;
				}
				c.wait = Wait.Coroutine;
				c.waitObject = other;
				return;
			}
			// Anything else waits one frame.
			c.wait = Wait.NextFrame;
		}

		private static void Finish(Coroutine c)
		{
			if (c.finished)
				return;
			c.finished = true;
			c.stack.Clear();
			active.Remove(c);
			// Coroutines waiting for this one go on at once.
			Coroutine[] waiting = active.FindAll(w => w.wait == Wait.Coroutine && ReferenceEquals(w.waitObject, c)).ToArray();
			foreach (Coroutine w in waiting)
				Step(w);
		}

		private static bool IsDone(object o)
		{
			WWW www = o as WWW;
			if (www != null)
				return www.isDone;
			AsyncOperation op = o as AsyncOperation;
			if (op != null)
				return op.isDone;
			return true;
		}

		// After the Update calls: yield null, WaitForSeconds, WWW, AsyncOperation.
		internal static void ResumeAfterUpdate()
		{
			int frame = EngineRuntime.frameCount;
			foreach (Coroutine c in active.ToArray())
			{
				if (c.finished || c.running)
					continue;
				if (!OwnerAlive(c))
				{
					Finish(c);
					continue;
				}
				if (c.waitFrame >= frame)
					continue;
				bool go = false;
				switch (c.wait)
				{
					case Wait.NextFrame: go = true; break;
					case Wait.Seconds: go = Time.time >= c.resumeTime; break;
					case Wait.Done: go = IsDone(c.waitObject); break;
				}
				if (go)
					Step(c);
			}
		}

		internal static void ResumeAfterFixedUpdate()
		{
			long step = EngineRuntime.fixedStepCount;
			foreach (Coroutine c in active.ToArray())
			{
				if (c.finished || c.running || c.wait != Wait.FixedUpdate)
					continue;
				if (c.waitFixedStep >= step)
					continue;
				if (!OwnerAlive(c))
				{
					Finish(c);
					continue;
				}
				Step(c);
			}
		}

		internal static void ResumeEndOfFrame()
		{
			foreach (Coroutine c in active.ToArray())
			{
				if (c.finished || c.running || c.wait != Wait.EndOfFrame)
					continue;
				if (!OwnerAlive(c))
				{
					Finish(c);
					continue;
				}
				Step(c);
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine c in active.ToArray())
			{
				if (!ReferenceEquals(c.owner, owner))
					continue;
				if ((routine != null && ReferenceEquals(c.routine, routine))
					|| ((object)coroutine != null && ReferenceEquals(c, coroutine))
					|| (methodName != null && c.methodName == methodName))
					Finish(c);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in active.ToArray())
				if (ReferenceEquals(c.owner, owner))
					Finish(c);
		}
	}

	internal static class EngineInvokes
	{
		private class Entry
		{
			public MonoBehaviour target;
			public string methodName;
			public float time;
			public float repeatRate;
			public bool cancelled;
		}

		private static List<Entry> entries = new List<Entry>();

		internal static void Clear()
		{
			entries.Clear();
		}

		internal static void Add(MonoBehaviour target, string methodName, float delay, float repeatRate)
		{
			Entry e = new Entry();
			e.target = target;
			e.methodName = methodName;
			e.time = Time.time + delay;
			e.repeatRate = repeatRate;
			entries.Add(e);
		}

		internal static void Cancel(MonoBehaviour target, string methodName)
		{
			foreach (Entry e in entries)
				if (ReferenceEquals(e.target, target) && (methodName == null || e.methodName == methodName))
					e.cancelled = true;
			entries.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour target, string methodName)
		{
			foreach (Entry e in entries)
				if (!e.cancelled && ReferenceEquals(e.target, target) && (methodName == null || e.methodName == methodName))
					return true;
			return false;
		}

		internal static void Run()
		{
			float now = Time.time;
			foreach (Entry e in entries.ToArray())
			{
				if (e.cancelled)
					continue;
				if (e.target.destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (e.time > now)
					continue;
				if (e.repeatRate > 0f)
					e.time += e.repeatRate;
				else
					e.cancelled = true;
				MethodInfo m = EngineMessages.FindMethod(e.target.GetType(), e.methodName, null, false, null);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.methodName + " couldn't be called.");
					continue;
				}
				EngineMessages.Call(e.target, m, null);
			}
			entries.RemoveAll(e => e.cancelled);
		}
	}
}

// Stand-in for the Unity engine's object registry and script lifecycle: which objects exist, in which scene, activation (Awake/OnEnable/OnDisable), Destroy at the end of the frame, and the frame clock.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// A loaded scene (or the DontDestroyOnLoad group).
	internal sealed class SceneData
	{
		private static int nextHandle = 1;
		internal string name;
		internal int buildIndex;
		internal int handle;
		internal bool isLoaded = true;

		internal SceneData(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
			handle = nextHandle++;
		}
	}

	internal static class EngineRuntime
	{
		internal static List<GameObject> gameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static long gameObjectSerial;
		private static int creationCounter;
		// While above zero, new objects get no Awake/OnEnable (a scene or a copy is being built); they get them when it ends.
		internal static int suspendLifecycle;

		// Frame clock.
		internal static int frameCount;
		internal static long fixedStepCount;
		internal static double time;
		internal static double unscaledTime;
		internal static double fixedTime;
		internal static double realtime;
		internal static float deltaTime;
		internal static float unscaledDeltaTime;
		internal static float timeScale = 1f;
		internal static float fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;

		private class PendingDestroy
		{
			public Object obj;
			public double time;
		}

		private static List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

		internal static void ResetAll()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && (object)go.transformComponent.parentTransform == null)
				{
					try { DestroyGameObject(go); }
					catch (Exception e) { Debug.LogException(e); }
				}
			}
			foreach (GameObject go in gameObjects)
				go.destroyed = true;
			gameObjects.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
			EngineCoroutines.Clear();
			EngineInvokes.Clear();
			suspendLifecycle = 0;
			frameCount = 0;
			fixedStepCount = 0;
			time = unscaledTime = fixedTime = realtime = 0;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}

		internal static void RegisterGameObject(GameObject go)
		{
			go.serial = ++gameObjectSerial;
			if (!go.isAsset)
				go.sceneData = SceneManagement.SceneManager.SceneForNewObjects();
			gameObjects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneGameObjects()
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && !go.isAsset)
					yield return go;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			bool wantGameObject = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || go.isAsset)
					continue;
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				if (wantGameObject)
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		// Components.
		internal static Component CreateComponentInstance(Type type)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				c = (Component)RuntimeHelpers.GetUninitializedObject(type);
				c.EnsureInstanceID();
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				c = (Component)RuntimeHelpers.GetUninitializedObject(type);
				c.EnsureInstanceID();
			}
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type, bool wire)
		{
			if (type == null || go.destroyed)
				return null;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: '" + type.Name + "' is not a component type that can be added");
				return null;
			}
			if (type == typeof(RectTransform))
				return RectTransform.Ensure(go);
			if (type == typeof(Transform))
				return go.transformComponent;
			Component c = CreateComponentInstance(type);
			Attach(go, c);
			if (wire)
				EngineWiring.Wire(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
				RefreshBehaviour(mb);
			return c;
		}

		// Puts a new component on an object (no messages).
		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				mb.creationOrder = ++creationCounter;
				behaviours.Add(mb);
			}
		}

		// A placeholder gives the component asked of it: it adds it.
		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
				return null;
			if (type == typeof(RectTransform))
				return RectTransform.Ensure(go);
			if (type.GetConstructor(Type.EmptyTypes) == null && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			return AddComponent(go, type, true);
		}

		// Lifecycle: brings one script's Awake/OnEnable/OnDisable in line with its object's state.
		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (suspendLifecycle > 0 || mb.destroyed || (object)mb.owner == null || mb.owner.isAsset)
				return;
			bool live = mb.owner.activeInHierarchy;
			if (live && !mb.awoken)
			{
				mb.awoken = true;
				EngineMessages.CallMessage(mb, "Awake");
				if (mb.destroyed || (object)mb.owner == null)
					return;
				live = mb.owner.activeInHierarchy;
			}
			if (live && mb.isEnabled)
			{
				if (!mb.onEnableCalled)
				{
					mb.onEnableCalled = true;
					EngineMessages.CallMessage(mb, "OnEnable");
				}
			}
			else if (mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				EngineMessages.CallMessage(mb, "OnDisable");
			}
			if (!mb.destroyed && (object)mb.owner != null && !mb.owner.activeInHierarchy)
				EngineCoroutines.StopAll(mb);
		}

		internal static void RefreshActivation(GameObject root)
		{
			if (suspendLifecycle > 0)
				return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
			{
				if (go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null)
						RefreshBehaviour(mb);
				}
			}
		}

		// Objects made since a mark (by serial) get their messages now.
		internal static void RefreshCreatedSince(long serialMark)
		{
			if (suspendLifecycle > 0)
				return;
			List<GameObject> made = new List<GameObject>();
			foreach (GameObject go in gameObjects.ToArray())
				if (go.serial > serialMark && !go.destroyed)
					made.Add(go);
			foreach (GameObject go in made)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null)
						RefreshBehaviour(mb);
				}
			}
		}

		internal static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transformComponent.children.ToArray())
				CollectTree(child.owner, into);
		}

		internal static void OnParentChanged(Transform t)
		{
			Transform p = t.parentTransform;
			if ((object)p != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(t.owner, tree);
				foreach (GameObject go in tree)
				{
					go.sceneData = p.owner.sceneData;
					go.isAsset = p.owner.isAsset;
				}
			}
			RefreshActivation(t.owner);
		}

		internal static void MoveToScene(GameObject root, SceneData scene)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
				go.sceneData = scene;
		}

		// Destroy.
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			PendingDestroy p = new PendingDestroy();
			p.obj = obj;
			p.time = time + Math.Max(0f, delay);
			pendingDestroys.Add(p);
		}

		internal static void ProcessDestroys()
		{
			if (pendingDestroys.Count == 0)
				return;
			List<PendingDestroy> due = pendingDestroys.FindAll(p => p.time <= time);
			pendingDestroys.RemoveAll(p => p.time <= time);
			foreach (PendingDestroy p in due)
				if (!p.obj.destroyed)
					DestroyNow(p.obj);
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if ((object)c != null)
			{
				DestroyComponent(c);
				return;
			}
			AssetBundle bundle = obj as AssetBundle;
			if ((object)bundle != null)
			{
				bundle.Unload(false);
				return;
			}
			obj.destroyed = true;
		}

		internal static void DestroyGameObject(GameObject root)
		{
			if (root.destroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.onEnableCalled && !mb.destroyed)
					{
						mb.onEnableCalled = false;
						EngineMessages.CallMessage(mb, "OnDisable");
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.awoken && !mb.destroyMessageSent && !mb.destroyed)
					{
						mb.destroyMessageSent = true;
						EngineMessages.CallMessage(mb, "OnDestroy");
					}
				}
			}
			if (root.destroyed)
				return;
			Transform parent = root.transformComponent.parentTransform;
			if ((object)parent != null)
				parent.children.Remove(root.transformComponent);
			foreach (GameObject go in tree)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null)
					{
						EngineCoroutines.StopAll(mb);
						EngineInvokes.Cancel(mb, null);
					}
				}
			}
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.onEnableCalled)
				{
					mb.onEnableCalled = false;
					EngineMessages.CallMessage(mb, "OnDisable");
				}
				if (mb.awoken && !mb.destroyMessageSent)
				{
					mb.destroyMessageSent = true;
					EngineMessages.CallMessage(mb, "OnDestroy");
				}
				EngineCoroutines.StopAll(mb);
				EngineInvokes.Cancel(mb, null);
			}
			if ((object)c.owner != null)
				c.owner.components.Remove(c);
			c.destroyed = true;
		}

		internal static void Compact()
		{
			gameObjects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// Frame phases.
		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || mb.started || !mb.onEnableCalled)
					continue;
				mb.started = true;
				EngineMessages.CallMessage(mb, "Start");
			}
		}

		internal static void RunPhase(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.started || !mb.onEnableCalled)
					continue;
				System.Reflection.MethodInfo m = EngineMessages.FindNoArg(mb.GetType(), message);
				if (m != null)
					EngineMessages.Call(mb, m, null);
			}
		}

		// Sends a message to every live script (OnApplicationPause, OnLevelWasLoaded...).
		internal static void SendToAll(string message, object value, bool hasValue)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || (object)mb.owner == null || !mb.owner.activeInHierarchy)
					continue;
				if (hasValue)
					EngineMessages.CallMessage(mb, message, value);
				else
					EngineMessages.CallMessage(mb, message);
			}
		}

		internal static void Frame(float frameTime)
		{
			frameCount++;
			unscaledDeltaTime = frameTime;
			// Neither deltaTime nor the fixed-step loop below is capped as Unity's
			// Time.maximumDeltaTime caps them, so one long frame runs every fixed step it covers.
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			unscaledTime += frameTime;
			realtime += frameTime;

			Input.BeginFrame(frameCount);
			SceneManagement.SceneManager.ProcessPending();

			// Fixed steps at fixedDeltaTime of game time, as many as the frame's time covers.
			while (fixedDeltaTime > 0f && fixedTime + fixedDeltaTime <= time + 1e-7)
			{
				fixedTime += fixedDeltaTime;
				fixedStepCount++;
				inFixedStep = true;
				try
				{
					RunStarts();
					RunPhase("FixedUpdate");
					Physics.SendTriggerEnters();
					EngineCoroutines.ResumeAfterFixedUpdate();
				}
				finally
				{
					inFixedStep = false;
				}
			}

			RunStarts();
			RunPhase("Update");
			EngineInvokes.Run();
			EngineCoroutines.ResumeAfterUpdate();
			RunStarts();
			RunPhase("LateUpdate");
			// OnGUI runs for the layout and the repaint event of each frame, as Unity's does.
			RunPhase("OnGUI");
			RunPhase("OnGUI");
			ProcessDestroys();
			EngineCoroutines.ResumeEndOfFrame();
			Compact();
		}
	}
}

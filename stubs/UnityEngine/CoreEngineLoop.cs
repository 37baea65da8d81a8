// The stand-in engine's own host API (not a Unity API): what Unity's player loop does, driven by the host example and tests:
// the scene table, frames, typed input, application messages, wiring and reset.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Game time each Frame() adds (before Time.timeScale).
		public static float FrameTime = 1f / 30f;

		// Folder Resources.Load reads (files as in bundles: <path>.<ext>).
		public static string ResourcesPath;

		// Set by Application.Quit.
		public static bool QuitRequested;

		// The PlayerPrefs file; setting it loads the prefs from that file.
		public static string PlayerPrefsPath
		{
			get { return PlayerPrefs.FilePath; }
			set { PlayerPrefs.SetFilePath(value); }
		}

		// A scene of the table: loading it makes, for each type, a GameObject named like the type holding that component.
		public static void RegisterScene(string sceneName, params Type[] behaviours)
		{
			SceneManager.table[sceneName] = behaviours ?? new Type[0];
			if (!SceneManager.buildOrder.Contains(sceneName))
				SceneManager.buildOrder.Add(sceneName);
		}

		// Called when a scene's objects are made (one per type of the table, in the table's order), before their references
		// are filled and before Awake: the host arranges them as the scene file would (parents, arrays of the scene's objects).
		public static Action<string, Component[]> SceneMade;

		// Called when a blank asset object is made for a prefab that no bundle or Resources file holds (a GameObject, or the
		// object of a component asked for), before the component asked is taken from it: the host gives it what the prefab
		// holds (its scripts, children, colliders), by the asset's name.
		public static Action<string, GameObject> PrefabMade;

		// Component types the scenes never wire: references to them are left null for the code to set at run time (e.g.
		// targets), rather than filled with the scene's object or a placeholder.
		public static Func<Type, bool> LeftUnwired;

		// Loads a scene at once, as the engine loads scene 0 at start.
		public static void LoadFirstScene(string sceneName)
		{
			SceneManager.Load(sceneName, LoadSceneMode.Single);
		}

		// One frame: pending scene loads, Start, FixedUpdate and OnTriggerEnter (at fixedDeltaTime steps), Update, Invoke, coroutines, LateUpdate,
		// OnGUI, destroys, end-of-frame yields.
		public static void Frame()
		{
			EngineRuntime.Frame(FrameTime);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static int FrameCount
		{
			get { return EngineRuntime.frameCount; }
		}

		// WWW requests sent and not yet answered (the host waits on them so a frame sees the answer of a request
		// sent in the frame before).
		public static int RequestsInFlight
		{
			get { return System.Threading.Volatile.Read(ref WWW.inFlight); }
		}

		// A touch (TouchPhase.Began) on the next frame, Ended the frame after; also mouse button 0.
		public static void Touch(Vector2 position)
		{
			Input.QueueTouch(position);
		}

		// A moved touch by delta on the next frame.
		public static void Drag(Vector2 delta)
		{
			Input.QueueDrag(delta);
		}

		// The key is down for the next frame (GetKeyDown, GetKey), up the frame after (GetKeyUp).
		public static void Key(KeyCode key)
		{
			Input.QueueKey(key);
		}

		public static void SendApplicationPause(bool paused)
		{
			EngineRuntime.SendToAll("OnApplicationPause", paused, true);
		}

		public static void SendApplicationFocus(bool focus)
		{
			EngineRuntime.SendToAll("OnApplicationFocus", focus, true);
		}

		public static void SendApplicationQuit()
		{
			EngineRuntime.SendToAll("OnApplicationQuit", null, false);
		}

		// The first component of the type on any object of the loaded scenes (DontDestroyOnLoad included), active or not.
		public static T FindInScene<T>() where T : Component
		{
			foreach (Object o in EngineRuntime.FindObjects(typeof(T), true))
				return (T)o;
			return null;
		}

		public static T[] FindAllInScene<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineRuntime.FindObjects(typeof(T), true))
				list.Add((T)o);
			return list.ToArray();
		}

		// What the inspector would set: null strings/arrays/lists/[Serializable] classes become empty ones, and null
		// GameObject/Component references become the scene's component of that type or a blank placeholder.
		public static void Wire(Component c)
		{
			EngineWiring.Wire(c);
		}

		// Tests: destroys every object, forgets the scenes (loaded and registered), time back to 0, input cleared, the random
		// sequence started anew, QuitRequested false.
		public static void Reset()
		{
			EngineRuntime.ResetAll();
			SceneManager.ResetAll();
			AssetBundle.ResetAll();
			Input.ResetAll();
			Screen.ResetAll();
			Random.ResetAll();
			QuitRequested = false;
		}
	}
}

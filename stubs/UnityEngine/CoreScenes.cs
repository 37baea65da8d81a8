// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and UnityEngine.AsyncOperation:
// scenes are built from the host's scene table (EngineLoop.RegisterScene); loads happen between frames, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's AsyncOperation also has a completed event and a priority, which this stub lacks.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;
		internal bool allowActivation = true;
		internal bool begun;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return progressValue; }
		}

		public bool allowSceneActivation
		{
			get { return allowActivation; }
			set { allowActivation = value; }
		}

		internal void Complete()
		{
			done = true;
			progressValue = 1f;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data == null ? null : data.name; }
		}

		public bool isLoaded
		{
			get { return data != null && data.isLoaded; }
		}

		public int buildIndex
		{
			get { return data == null ? -1 : data.buildIndex; }
		}

		public int handle
		{
			get { return data == null ? 0 : data.handle; }
		}

		public bool IsValid()
		{
			return data != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineRuntime.SceneGameObjects())
				if (go.sceneData == data && (object)go.transformComponent.parentTransform == null)
					roots.Add(go);
			return roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.data == b.data;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.data != b.data;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).data == data;
		}

		public override int GetHashCode()
		{
			return data == null ? 0 : data.handle;
		}
	}

	public static class SceneManager
	{
		// The host's scene table: scene name -> the MonoBehaviours the scene holds; build index = order of registration.
		internal static Dictionary<string, Type[]> table = new Dictionary<string, Type[]>();
		internal static List<string> buildOrder = new List<string>();
		// Scenes listed by the bundles that were loaded (scenes.txt), and by those loaded now.
		internal static HashSet<string> bundleScenesSeen = new HashSet<string>();

		internal static List<SceneData> loaded = new List<SceneData>();
		internal static SceneData active;
		internal static SceneData buildTarget;
		internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);

		private class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation op;
			public bool unload;
		}

		private static List<PendingLoad> pending = new List<PendingLoad>();

		internal static void ResetAll()
		{
			foreach (SceneData s in loaded)
				s.isLoaded = false;
			loaded.Clear();
			active = null;
			buildTarget = null;
			pending.Clear();
			table.Clear();
			buildOrder.Clear();
			bundleScenesSeen.Clear();
			DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
		}

		internal static SceneData SceneForNewObjects()
		{
			if (buildTarget != null)
				return buildTarget;
			if (active == null)
			{
				active = new SceneData("Untitled", -1);
				loaded.Add(active);
			}
			return active;
		}

		internal static GameObject CreateInScene(string name, SceneData scene)
		{
			SceneData saved = buildTarget;
			buildTarget = scene;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				buildTarget = saved;
			}
		}

		public static int sceneCount
		{
			get { return loaded.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(active);
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData s in loaded)
				if (s.name == name)
					return new Scene(s);
			return new Scene(null);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			pending.Add(p);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(NameOfIndex(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			// The stub returns an operation even for a scene that can't be loaded and logs the
			// error only when the load is processed, unlike Unity, which returns null and logs the
			// error at once.
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			p.op = new AsyncOperation();
			pending.Add(p);
			return p.op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.unload = true;
			p.op = new AsyncOperation();
			pending.Add(p);
			return p.op;
		}

		private static string NameOfIndex(int index)
		{
			return index >= 0 && index < buildOrder.Count ? buildOrder[index] : "#" + index;
		}

		// Between frames: runs the loads asked for. An async load reports 0.9 and waits there while allowSceneActivation is
		// false; the loads asked after it wait behind it.
		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				PendingLoad p = pending[0];
				if (p.op != null && !p.unload)
				{
					if (!p.op.begun)
					{
						p.op.begun = true;
						p.op.progressValue = 0.9f;
					}
					if (!p.op.allowActivation)
						return;
				}
				pending.RemoveAt(0);
				if (p.unload)
					Unload(p.name);
				else
					Load(p.name, p.mode);
				if (p.op != null)
					p.op.Complete();
			}
		}

		internal static bool IsLoadable(string name)
		{
			if (name == null)
				return false;
			if (BundleSceneLoaded(name))
				return true;
			if (bundleScenesSeen.Contains(name))
				return false;
			return table.ContainsKey(name);
		}

		private static bool BundleSceneLoaded(string name)
		{
			foreach (AssetBundle b in AssetBundle.loadedBundles)
				if (!b.destroyed && b.sceneNames.Contains(name))
					return true;
			return false;
		}

		internal static bool Load(string name, LoadSceneMode mode)
		{
			if (!IsLoadable(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in EngineRuntime.gameObjects.ToArray())
				{
					if (go.destroyed || go.isAsset || go.sceneData == DontDestroyScene)
						continue;
					if ((object)go.transformComponent.parentTransform != null)
						continue;
					EngineRuntime.DestroyGameObject(go);
				}
				foreach (SceneData s in loaded)
					s.isLoaded = false;
				loaded.Clear();
			}
			int index = buildOrder.IndexOf(name);
			SceneData scene = new SceneData(name, index);
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single || active == null || !active.isLoaded)
				active = scene;

			Type[] types;
			if (!table.TryGetValue(name, out types))
				types = new Type[0];
			long mark = EngineRuntime.gameObjectSerial;
			List<Component> made = new List<Component>();
			SceneData saved = buildTarget;
			EngineRuntime.suspendLifecycle++;
			try
			{
				buildTarget = scene;
				foreach (Type t in types)
				{
					GameObject go = new GameObject(t.Name);
					go.isSceneObject = true;
					Component c = EngineRuntime.AddComponent(go, t, false);
					if ((object)c != null)
						made.Add(c);
				}
				// The host arranges them as the scene file would (hierarchy, arrays) before the references are filled.
				if (EngineLoop.SceneMade != null)
					EngineLoop.SceneMade(name, made.ToArray());
				foreach (Component c in made)
					EngineWiring.Wire(c);
			}
			finally
			{
				buildTarget = saved;
				EngineRuntime.suspendLifecycle--;
			}
			EngineRuntime.RefreshCreatedSince(mark);
			EngineRuntime.SendToAll("OnLevelWasLoaded", index, true);
			return true;
		}

		private static void Unload(string name)
		{
			SceneData scene = null;
			foreach (SceneData s in loaded)
				if (s.name == name)
					scene = s;
			if (scene == null)
				return;
			foreach (GameObject go in EngineRuntime.gameObjects.ToArray())
				if (!go.destroyed && go.sceneData == scene && (object)go.transformComponent.parentTransform == null)
					EngineRuntime.DestroyGameObject(go);
			// Unloading the only loaded scene goes through here and leaves no active scene,
			// whereas Unity refuses to unload the last loaded scene.
			scene.isLoaded = false;
			loaded.Remove(scene);
			if (active == scene)
				active = loaded.Count > 0 ? loaded[0] : null;
		}
	}
}

// Stand-in for Unity's UnityEngine.AssetBundle, TextAsset and Resources: a bundle's bytes are a ZIP archive of bundles/<name>/,
// Resources read EngineLoop.ResourcesPath; an entry <asset>.<ext> is a TextAsset named <asset>; a prefab (GameObject or
// component), clip, texture or other asset asked for is a blank placeholder; a missing TextAsset is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loaded assets are cached by name and type and reused until destroyed, with a bundle's key
	/// lower-cased and a Resources key kept as given. A name missing from a bundle or the folder
	/// still gives a fresh blank asset for a non-text type, where Unity gives null.
	/// </summary>
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];

		public TextAsset()
		{
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			data = bytes ?? new byte[0];
		}

		public string text
		{
			get
			{
				using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
					return reader.ReadToEnd();
			}
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public sealed class AssetBundle : Object
	{
		internal static List<AssetBundle> loadedBundles = new List<AssetBundle>();

		// Entry path (lower case, '/' separated) -> bytes.
		private Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
		private Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();
		internal HashSet<string> sceneNames = new HashSet<string>();

		private AssetBundle()
		{
		}

		internal static void ResetAll()
		{
			loadedBundles.Clear();
			EngineAssets.ResetAll();
		}

		internal static string NameFromUrl(string url)
		{
			if (string.IsNullOrEmpty(url))
				return "bundle";
			string u = url;
			int q = u.IndexOfAny(new char[] { '?', '#' });
			if (q >= 0)
				u = u.Substring(0, q);
			u = u.TrimEnd('/');
			int slash = u.LastIndexOf('/');
			string n = slash >= 0 ? u.Substring(slash + 1) : u;
			return n.Length == 0 ? "bundle" : n;
		}

		internal static bool IsBundleData(byte[] data)
		{
			if (data == null || data.Length < 4)
				return false;
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					int n = zip.Entries.Count;
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			AssetBundle bundle = new AssetBundle();
			bundle.name = name;
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/"))
							continue;
						using (Stream s = e.Open())
						{
							MemoryStream ms = new MemoryStream();
							s.CopyTo(ms);
							bundle.entries[e.FullName.Replace('\\', '/').ToLowerInvariant()] = ms.ToArray();
						}
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
			byte[] scenes;
			// Unlike Unity's bundle format, scene names come from a scenes.txt entry, one per
			// line, with blank lines and a leading byte-order mark dropped.
			if (bundle.entries.TryGetValue("scenes.txt", out scenes))
			{
				foreach (string line in Encoding.UTF8.GetString(scenes).Split('\n'))
				{
					string s = line.Trim().TrimStart('\uFEFF');
					if (s.Length > 0)
					{
						bundle.sceneNames.Add(s);
						SceneManagement.SceneManager.bundleScenesSeen.Add(s);
					}
				}
			}
			loadedBundles.Add(bundle);
			return bundle;
		}

		// The entry for an asset name: "<name>.<ext>" anywhere in the bundle, or the path itself.
		private byte[] FindEntry(string assetName, out string foundName)
		{
			foundName = null;
			if (string.IsNullOrEmpty(assetName))
				return null;
			string want = assetName.Replace('\\', '/').ToLowerInvariant();
			byte[] exact;
			if (entries.TryGetValue(want, out exact))
			{
				foundName = Path.GetFileNameWithoutExtension(want);
				return exact;
			}
			foreach (KeyValuePair<string, byte[]> kv in entries)
			{
				string path = kv.Key;
				int dot = path.LastIndexOf('.');
				string noExt = dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
				string baseName = noExt.Substring(noExt.LastIndexOf('/') + 1);
				if (noExt == want || baseName == want)
				{
					foundName = baseName;
					return kv.Value;
				}
			}
			return null;
		}

		public Object LoadAsset(string name, Type type)
		{
			if (destroyed)
			{
				Debug.LogError("AssetBundle has been unloaded");
				return null;
			}
			if (name == null || type == null)
				return null;
			string key = name.ToLowerInvariant() + "|" + type.FullName;
			Object cached;
			if (loadedAssets.TryGetValue(key, out cached) && !cached.destroyed)
				return cached;
			string found;
			byte[] bytes = FindEntry(name, out found);
			Object asset = EngineAssets.MakeAsset(name, type, bytes);
			if ((object)asset != null)
				loadedAssets[key] = asset;
			return asset;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public bool Contains(string name)
		{
			string found;
			return FindEntry(name, out found) != null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (destroyed)
				return;
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loadedAssets.Values)
					if (!o.destroyed)
						EngineRuntime.DestroyNow(o is Component ? ((Component)o).gameObject : o);
			}
			loadedAssets.Clear();
			entries.Clear();
			loadedBundles.Remove(this);
			destroyed = true;
		}
	}

	public sealed class Resources
	{
		private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static void ResetAll()
		{
			loaded.Clear();
		}

		// The file <path>.<ext> under EngineLoop.ResourcesPath, or null.
		private static byte[] FindFile(string path, out string assetName)
		{
			assetName = path;
			int slash = path.LastIndexOf('/');
			if (slash >= 0)
				assetName = path.Substring(slash + 1);
			string root = EngineLoop.ResourcesPath;
			if (string.IsNullOrEmpty(root))
				root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
			if (string.IsNullOrEmpty(root))
				return null;
			try
			{
				string dir = Path.Combine(root, slash >= 0 ? path.Substring(0, slash) : "");
				if (!Directory.Exists(dir))
					return null;
				// A path that names the file with its extension also loads here, while Unity
				// expects the extension left out.
				string exact = Path.Combine(root, path);
				if (File.Exists(exact))
					return File.ReadAllBytes(exact);
				foreach (string file in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileNameWithoutExtension(file), assetName, StringComparison.OrdinalIgnoreCase))
						return File.ReadAllBytes(file);
			}
			catch (Exception)
			{
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null || systemTypeInstance == null)
				return null;
			string key = path.Replace('\\', '/') + "|" + systemTypeInstance.FullName;
			Object cached;
			if (loaded.TryGetValue(key, out cached) && !cached.destroyed)
				return cached;
			string assetName;
			byte[] bytes = FindFile(path.Replace('\\', '/'), out assetName);
			Object asset = EngineAssets.MakeAsset(assetName, systemTypeInstance, bytes);
			if ((object)asset != null)
				loaded[key] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>
		/// Nothing is unloaded and the operation is already complete on return, whereas Unity frees
		/// unused assets and finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	internal static class EngineAssets
	{
		internal static void ResetAll()
		{
			Resources.ResetAll();
		}

		// The asset for a name and type: a TextAsset from the file's bytes (null without a file), a texture of the image, or a
		// blank placeholder.
		internal static Object MakeAsset(string name, Type type, byte[] bytes)
		{
			string assetName = name;
			int slash = assetName.LastIndexOf('/');
			if (slash >= 0)
				assetName = assetName.Substring(slash + 1);
			// Asking for Object gives only a TextAsset, or null without bytes, unlike Unity, which
			// returns whatever asset is at the path.
			if (type == typeof(TextAsset) || type == typeof(Object))
				return bytes == null ? null : new TextAsset(assetName, bytes);
			if (typeof(TextAsset).IsAssignableFrom(type))
				return null;
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				Texture2D tex = new Texture2D(8, 8);
				tex.name = assetName;
				if (bytes != null)
					tex.LoadImage(bytes);
				return tex;
			}
			return Placeholder(type, assetName);
		}

		// A blank placeholder asset: a GameObject (not in any scene) that adds any component asked of it, that object's
		// component of the type asked, or an empty asset of the type.
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject))
			{
				GameObject go = new GameObject(name, true);
				go.isPlaceholder = true;
				if (EngineLoop.PrefabMade != null)
					EngineLoop.PrefabMade(name, go);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
					return null;
				GameObject go = new GameObject(name, true);
				go.isPlaceholder = true;
				if (EngineLoop.PrefabMade != null)
					EngineLoop.PrefabMade(name, go);
				return go.GetComponent(type);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
				return null;
			Object asset;
			try
			{
				asset = (Object)Activator.CreateInstance(type, true);
			}
			catch (Exception)
			{
				asset = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				asset.EnsureInstanceID();
			}
			asset.name = name;
			return asset;
		}
	}
}

// Stand-in for Unity's UnityEngine.Application, RuntimePlatform, SystemLanguage, NetworkReachability, SystemInfo, QualitySettings and Handheld:
// an Android player without a Pro licence, on a local network; Quit ends the host's frame loop; OpenURL prints the address.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The language is always English and the device model is a fixed string; persistentDataPath
	/// and dataPath are folders under UNITY_DATA_PATH or the temp folder, which each read tries to
	/// create; targetFrameRate and the quality settings are only stored, unlike Unity, which
	/// applies them.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
		Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
		Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
		Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
		Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
		Unknown = 42, Hungarian = 18
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		private static string rootFolder;

		// The stand-in's data folder: UNITY_DATA_PATH, else <temp>/unity_standin.
		private static string Root
		{
			get
			{
				if (rootFolder == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
					rootFolder = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity_standin") : env;
					rootFolder = rootFolder.Replace('\\', '/').TrimEnd('/');
				}
				return rootFolder;
			}
		}

		private static string Folder(string sub)
		{
			string path = Root + "/" + sub;
			try { Directory.CreateDirectory(path); } catch (Exception) { }
			return path;
		}

		// No licence here: always false.
		public static bool HasProLicense()
		{
			return false;
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get { return Folder("files"); }
		}

		public static string dataPath
		{
			get { return Folder("Data"); }
		}

		public static int targetFrameRate { get; set; }

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Stand-in Device"; }
		}
	}

	public sealed class QualitySettings
	{
		private static int level = 2;

		public static int masterTextureLimit { get; set; }

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}
	}

	public sealed class Handheld
	{
		/// <summary>
		/// Does nothing here, unlike Unity, which vibrates the device.
		/// </summary>
		public static void Vibrate()
		{
		}
	}
}

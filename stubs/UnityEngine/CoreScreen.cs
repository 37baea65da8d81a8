// Stand-in for Unity's UnityEngine.Screen and SleepTimeout: a 1280x720 screen (SetResolution changes it).
using System;

namespace UnityEngine
{
	public static class Screen
	{
		private static int screenWidth = 1280;
		private static int screenHeight = 720;
		private static int sleep = SleepTimeout.SystemSetting;

		internal static void ResetAll()
		{
			screenWidth = 1280;
			screenHeight = 720;
			sleep = SleepTimeout.SystemSetting;
		}

		public static int width
		{
			get { return screenWidth; }
		}

		public static int height
		{
			get { return screenHeight; }
		}

		/// <summary>
		/// The fullscreen argument is ignored here, whereas Unity also switches the fullscreen
		/// mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			screenWidth = width;
			screenHeight = height;
		}

		public static int sleepTimeout
		{
			get { return sleep; }
			set { sleep = value; }
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}

// Stand-in for Unity's UnityEngine.Time: read from the stand-in's frame clock (each frame adds EngineLoop.FrameTime), not wall time.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return (float)(EngineRuntime.inFixedStep ? EngineRuntime.fixedTime : EngineRuntime.time); }
		}

		public static float deltaTime
		{
			get { return EngineRuntime.inFixedStep ? EngineRuntime.fixedDeltaTime : EngineRuntime.deltaTime; }
		}

		public static float smoothDeltaTime
		{
			// Unlike Unity, nothing is smoothed here, so this gives the same value as deltaTime.
			get { return deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineRuntime.unscaledDeltaTime; }
		}

		public static float unscaledTime
		{
			get { return (float)EngineRuntime.unscaledTime; }
		}

		public static float fixedTime
		{
			get { return (float)EngineRuntime.fixedTime; }
		}

		public static float fixedDeltaTime
		{
			get { return EngineRuntime.fixedDeltaTime; }
			set { EngineRuntime.fixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return EngineRuntime.timeScale; }
			set
			{
				// Only negative values are refused here, while Unity also refuses values above
				// 100.
				if (value < 0f)
				{
					Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				EngineRuntime.timeScale = value;
			}
		}

		public static float realtimeSinceStartup
		{
			get { return (float)EngineRuntime.realtime; }
		}

		public static int frameCount
		{
			get { return EngineRuntime.frameCount; }
		}
	}
}

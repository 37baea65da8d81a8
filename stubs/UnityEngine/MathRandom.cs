// Stand-in for Unity's UnityEngine.Random: one shared System.Random behind Range (int: max exclusive; float: max inclusive), value and the unit-shape samplers.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		// EngineLoop.Reset starts the sequence anew, so a test run plays out the same way each time.
		internal static void ResetAll()
		{
			generator = new System.Random(0);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int in [min, max); min when the range is empty. With max < min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + (int)(generator.NextDouble() * ((long)max - min));
			}
			if (max < min)
			{
				return min - (int)(generator.NextDouble() * ((long)min - max));
			}
			return min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
					{
						return p;
					}
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
					{
						return p;
					}
				}
			}
		}
	}
}

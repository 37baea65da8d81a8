// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): camera effects that keep their settings; nothing is drawn.
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : MonoBehaviour
	{
	}

	public class BlurOptimized : MonoBehaviour
	{
		public float blurSize = 3.0f;
	}
}

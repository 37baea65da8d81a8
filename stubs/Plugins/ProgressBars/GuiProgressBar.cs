// Stand-in for the Progress Bar asset's Assets.ProgressBars.Scripts.GuiProgressBar: a bar whose Value (0 to 1) is kept, clamped.
using UnityEngine;

namespace Assets.ProgressBars.Scripts
{
	/// <summary>
	/// Value is the filled fraction. Values outside 0 to 1 are clamped, so a reload time past its
	/// maximum reads as an empty bar rather than a negative one.
	/// </summary>
	public class GuiProgressBar : MonoBehaviour
	{
		[SerializeField]
		float value;

		public float Value
		{
			get { return value; }
			set { this.value = Mathf.Clamp(value, 0f, 1f); }
		}
	}
}

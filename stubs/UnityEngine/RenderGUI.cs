// Stand-in for Unity's immediate-mode UnityEngine.GUI and the editor-only UnityEngine.Gizmos: nothing is drawn, no button is ever pressed.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool RepeatButton(Rect position, string text)
		{
			return false;
		}

		// Nothing is typed into it, so the text comes back unchanged.
		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}

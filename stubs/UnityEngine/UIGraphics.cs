// Stand-in for Unity's UnityEngine.UI (uGUI) pieces src uses: Graphic, MaskableGraphic, Text, Image, InputField, Shadow and Outline.
// They keep their values; Text estimates its preferred size from the characters and the font size; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		private Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		// A UI object's transform is a RectTransform.
		public RectTransform rectTransform
		{
			get { return gameObject != null ? RectTransform.Ensure(gameObject) : null; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		private Rect m_ClipRect;
		private bool m_ValidClipRect;

		public virtual void SetClipRect(Rect clipRect, bool validRect)
		{
			m_ClipRect = clipRect;
			m_ValidClipRect = validRect;
		}
	}

	public class Text : MaskableGraphic
	{
		// Width of an average character and height of a line, as fractions of the font size.
		private const float CharWidth = 0.5f;
		private const float LineHeight = 1.15f;

		private string m_Text = "";
		private int m_FontSize = 14;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		// Width of the longest line, unwrapped.
		public virtual float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Lines())
				{
					longest = Math.Max(longest, line.Length);
				}
				return longest * m_FontSize * CharWidth;
			}
		}

		// Height of the text wrapped to the width of its rectangle.
		public virtual float preferredHeight
		{
			get
			{
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				int perLine = width > 0f ? Math.Max(1, (int)(width / (m_FontSize * CharWidth))) : int.MaxValue;
				int count = 0;
				foreach (string line in Lines())
				{
					count += Math.Max(1, (line.Length + perLine - 1) / perLine);
				}
				return count * m_FontSize * LineHeight;
			}
		}

		private string[] Lines()
		{
			if (m_Text.Length == 0)
			{
				return new string[0];
			}
			return m_Text.Replace("\r\n", "\n").Split('\n');
		}
	}

	public class Image : MaskableGraphic
	{
		private Sprite m_Sprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}
	}

	public class InputField : MonoBehaviour
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		private string m_Text = "";
		private bool m_ReadOnly;
		private float m_CaretBlinkRate = 0.85f;
		private int m_CaretWidth = 1;
		private OnChangeEvent m_OnValueChanged;

		// Setting a different text tells the onValueChanged listeners.
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (v == m_Text)
				{
					return;
				}
				m_Text = v;
				onValueChanged.Invoke(m_Text);
			}
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged ?? (m_OnValueChanged = new OnChangeEvent()); }
			set { m_OnValueChanged = value; }
		}

		public bool readOnly
		{
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; }
		}

		public float caretBlinkRate
		{
			get { return m_CaretBlinkRate; }
			set { m_CaretBlinkRate = value; }
		}

		public int caretWidth
		{
			get { return m_CaretWidth; }
			set { m_CaretWidth = value; }
		}
	}

	public class Shadow : MonoBehaviour
	{
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		public Color effectColor
		{
			get { return m_EffectColor; }
			set { m_EffectColor = value; }
		}
	}

	public class Outline : Shadow
	{
	}
}

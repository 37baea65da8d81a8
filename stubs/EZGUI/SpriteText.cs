// Stand-in for EZ GUI's SpriteText: a text label that keeps its text and colour (nothing is drawn).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

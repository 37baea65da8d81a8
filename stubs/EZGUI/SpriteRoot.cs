// Stand-in for EZ GUI's SpriteRoot: the base of every sprite. It keeps colour, size, UVs, clipping rect and the texture (on its renderer's material); no mesh is built and nothing is drawn.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_CENTER,
		MIDDLE_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
		TEXTURE_OFFSET
	}

	public float width;
	public float height;
	public Color color = Color.white;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Vector2 pixelDimensions;

	// This project's own addition: the sprite's renderer, public so callers reach its material.
	public Renderer _renderer;

	protected Rect3D clippingRect;

	public bool Started { get; protected set; }

	public virtual void Awake()
	{
		GetRenderer();
	}

	public virtual void Start()
	{
		Started = true;
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetUVs(Rect uv)
	{
		uvRect = uv;
	}

	// The texture goes on the renderer's material, where callers read it back.
	public void SetTexture(Texture2D tex)
	{
		Renderer r = GetRenderer();
		if (r != null && r.material != null)
			r.material.mainTexture = tex;
	}

	public Rect3D ClippingRect
	{
		get { return clippingRect; }
		set { clippingRect = value; }
	}

	// A sprite always has a renderer: the one on its object, or one added here.
	protected Renderer GetRenderer()
	{
		if (_renderer == null)
			_renderer = GetComponent<Renderer>();
		if (_renderer == null && gameObject != null)
			_renderer = gameObject.AddComponent<Renderer>();
		return _renderer;
	}
}

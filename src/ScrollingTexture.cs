/*
 * Scrolls the renderer's main texture horizontally at ScrollingSpeed per second from a random
 * start offset, and wraps the offset by 1 once it passes ±1.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour {
	public float ScrollingSpeed;
	public float Offset;

	Material Mt;

	void Awake()
	{
		Offset= Random.Range(0f, 1f);
		// Renderer.material gives this renderer its own material instance, so each object scrolls
		// with its own offset.
		Mt = GetComponent<Renderer> ().material;
		if (Mt != null) {
			Mt.SetTextureOffset ("_MainTex", new Vector2(Offset, 0f));
		}
	}

	void Update () {
		if (Mt != null) {
			Offset += Time.deltaTime * ScrollingSpeed;

			Mt.SetTextureOffset ("_MainTex", new Vector2(Offset, 0f));

			// For example, at speed 0.5 the offset grows 0.5 per second, and 1.02 wraps to 0.02.
			if (ScrollingSpeed > 0f) {
				if (Offset >= 1f) {
					--Offset;
				}
			} else {
				if (Offset <= -1f) {
					++Offset;
				}
			}
		}
	}
}

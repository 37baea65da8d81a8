/*
 * Applies BlockColor to a UIButton on the same GameObject at start, then removes only this
 * component.
 */
using UnityEngine;

public class BlockController : MonoBehaviour {
    public Color BlockColor;

    void Start() {
        UIButton TmpUIButton = gameObject.GetComponent<UIButton>();

        if(TmpUIButton != null) {
            TmpUIButton.SetColor(BlockColor);
        }

        Destroy(this);
    }
}

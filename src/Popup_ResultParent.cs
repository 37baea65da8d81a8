/*
 * Base for the result popups: Hide destroys the whole GameObject, so a hidden popup cannot be
 * shown again.
 */
using UnityEngine;

public class Popup_ResultParent : MonoBehaviour
{
    public void Hide()
    {
        Destroy(gameObject);
    }
}

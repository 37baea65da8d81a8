/*
 * Shows an arrow that tracks its target through PlayUI only while shown. Hide stops the tracking
 * and deactivates the arrow; Show reactivates it and snaps it into place at once.
 */
using UnityEngine;

public class ArrowTag : PlayUI
{
    public PackedSprite PS_Arrow;

    private bool OnShow = false;

    public void SetAnim(int AnimIndex)
    {
        PS_Arrow.PlayAnim(AnimIndex);
    }

    void Update()
    {
        if (OnShow)
        {
            SetSize();
            GoToTargetPos();
        }        
    }

    public void Hide()
    {
        OnShow = false;

        PS_Arrow.gameObject.SetActive(false);
    }

    public void Show()
    {
        OnShow = true;

        PS_Arrow.gameObject.SetActive(true);
        SetSize();
        GoToTargetPos();
    }
}

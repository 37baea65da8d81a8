/*
 * Drives a circular progress bar and a time label that follow a target on screen. InitListener
 * leaves it hidden. The first Renew after that places it and then shows it, and Update keeps it
 * sized and placed each frame.
 */
using UnityEngine;
using Assets.ProgressBars.Scripts;

public class PrgCircleEnemy : PlayUI
{
    public GuiProgressBar Prg_Circle;
    public UnityText UT_Time;

    protected override void InitListener()
    {
        Renew(0, 10f);
        gameObject.SetActive(false);
    }

    public void Renew( float Value, float TmpTime )
    {
        if( gameObject.activeInHierarchy == false )
        {
            Refresh();
            gameObject.SetActive(true);
        }

        Prg_Circle.Value = Value;
        // N1 formats with one decimal, so 3.456 shows as 3.5.
        UT_Time.Text = TmpTime.ToString("N1");
    }


    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        SetSize();
        GoToTargetPos();
    }
}

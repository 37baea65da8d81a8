/*
 * Health bar that tracks a target on screen. InitListener fills it to 1 and hides it, the next
 * Renew places and shows it, and Update keeps it positioned while active.
 */
using UnityEngine;

public class Prg_HealthAI : PlayUI
{
    public UIProgressBar Prg_Health;

    protected override void InitListener()
    {
        Renew(1);
        gameObject.SetActive(false);
    }

    public void Renew( float Value )
    {
        if( gameObject.activeInHierarchy == false )
        {
            Refresh();
            gameObject.SetActive(true);
        }

        Prg_Health.Value = Value;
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

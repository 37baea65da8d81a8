/*
 * Fills a pooled profile slot for one AI. It stores the AI's index and side, shows only the
 * portrait that matches the profile type and plays the requested animation on it, and enables the
 * ally or the enemy health bar. Renew then drives that chosen bar and a death marker from a health
 * rate, so Init must run before Renew.
 */
using UnityEngine;

public class ProfileAI : PoolingObject
{
    public PackedSprite PS_ImageTeamCharacter;
    public PackedSprite PS_ImageTeamSniper;
    public PackedSprite PS_ImageMiddleBoss;
    public PackedSprite PS_ImageBoss;
    public UIProgressBar Prg_Health_MyTeam;
    public UIProgressBar Prg_Health_Enemy;
    public GameObject PS_Die;
    public SInt AIIndex;
    public SBool IsEnemy;

    public void Init(int TmpAIIndex, bool TmpIsEnemy, ProfileType TmpProfileType, int TmpAnimIndex)
    {
        AIIndex.set(TmpAIIndex);
        IsEnemy.set(TmpIsEnemy);

        // All four portraits are hidden first so a reused slot does not keep the image from its
        // previous profile.
        PS_ImageTeamCharacter.gameObject.SetActive(false);
        PS_ImageTeamSniper.gameObject.SetActive(false);
        PS_ImageMiddleBoss.gameObject.SetActive(false);
        PS_ImageBoss.gameObject.SetActive(false);

        PackedSprite ActiveSprite = null;
        // A profile type with no case here leaves ActiveSprite null, so every portrait stays
        // hidden.
        switch( TmpProfileType )
        {
            case ProfileType.TeamCharacter:
                ActiveSprite = PS_ImageTeamCharacter;
                break;
            case ProfileType.TeamSniper:
                ActiveSprite = PS_ImageTeamSniper;
                break;
            case ProfileType.MiddileBoss:
                ActiveSprite = PS_ImageMiddleBoss;
                break;
            case ProfileType.Boss:
                ActiveSprite = PS_ImageBoss;
                break;
        }

        if( ActiveSprite != null )
        {
            // An out-of-range index hides the portrait instead of playing it; for example, index 3
            // on a sprite with three animations is rejected.
            if( TmpAnimIndex >= 0 && TmpAnimIndex < ActiveSprite.animations.Length )
            {
                ActiveSprite.gameObject.SetActive(true);
                ActiveSprite.PlayAnim(TmpAnimIndex);
            }
            else
            {
                ActiveSprite.gameObject.SetActive(false);
            }
        }
        if( IsEnemy.get() == false )
        {
            Prg_Health_MyTeam.gameObject.SetActive(true);
            Prg_Health_Enemy.gameObject.SetActive(false);
        }
        else
        {
            Prg_Health_Enemy.gameObject.SetActive(true);
            Prg_Health_MyTeam.gameObject.SetActive(false);
        }
        // Starts at full health, which also hides the death marker.
        Renew(1.0f);
    }

    /// <summary>
    /// Writes the rate to whichever bar Init chose from IsEnemy; a rate of zero or below shows the
    /// death marker and anything above zero hides it.
    /// </summary>
    public void Renew( float TmpRate )
    {
        if( IsEnemy.get() == false )
        {
            Prg_Health_MyTeam.Value = TmpRate;
        }
        else
        {
            Prg_Health_Enemy.Value = TmpRate;
        }

        if( TmpRate > 0 )
        {
            PS_Die.SetActive(false);
        }
        else
        {
            PS_Die.SetActive(true);
        }
    }
}

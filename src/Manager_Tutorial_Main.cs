/*
 * Tracks at most one active tutorial as a type plus a step counter. StartTutorial starts a
 * tutorial only when none is running, CanTutorial finds its saved repeat count in
 * GameData.tutorial at zero or below, and its game-state condition holds. It then records the type
 * and increments the step. Callers then use CheckTutorial with the step they expect, and a match
 * advances the step by one. ResetTutorial returns to Off and step 0. GetDialogueInPlay hands out
 * two dialogues, one big and one small, fetched from Mng_MessageBox on first use and cached.
 */
using UnityEngine;

public class Manager_Tutorial_Main : MonoBehaviour
{
    static Manager_Tutorial_Main s_Instance = null;
    /// <summary>
    /// Finds the scene instance on first access and caches it; returns null if the scene has none.
    /// </summary>
    public static Manager_Tutorial_Main instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_Tutorial_Main)) as Manager_Tutorial_Main;
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Cached after the first GetDialogueInPlay call for each size, so Mng_MessageBox is asked at
    /// most once per size unless the cached one is destroyed.
    /// </summary>
    DialogueInPlay dialogueBig;
    DialogueInPlay dialogueSmall;

    public TutorialType tutorialType;
    public SInt TutorialStep;

    public DialogueInPlay GetDialogueInPlay(bool IsBig = false)
    {
        if (IsBig)
        {
            if (dialogueBig == null)
            {
                dialogueBig = Mng_MessageBox.instance.GetDialogue(true);
            }

            return dialogueBig;
        }
        else
        {
            if (dialogueSmall == null)
            {
                dialogueSmall = Mng_MessageBox.instance.GetDialogue(false);
            }

            return dialogueSmall;
        }
    }

    public void ResetTutorial()
    {
        tutorialType = TutorialType.Off;
        TutorialStep.set(0);
    }

    /// <summary>
    /// Returns true only when this call started the tutorial; it returns false while another
    /// tutorial is running, when the tutorial was already done, or when its condition fails.
    /// </summary>
    public bool StartTutorial(TutorialType TmpTutorialType)
    {
        bool IsRun = false;
        if (tutorialType == TutorialType.Off)
        {
            if (CanTutorial(TmpTutorialType))
            {
                int idx = 0;
                // Types without a case here, such as PlayLeague, leave IsRun false and so can
                // never be started by this method.
                switch (TmpTutorialType)
                {
                    case TutorialType.GoToMission:
                        {
                            // Runs only before any stage has been reached, i.e. next episode 0 and
                            // next stage 0.
                            if (GameData.user.NextEpisode.get() == 0 && GameData.user.NextStage.get() == 0)
                            {
                                IsRun = true;
                            }
                        }
                        break;
                    case TutorialType.UpgradeWeapon:
                        {
                            // A negative index means the equipped weapon type has no entry in
                            // GameData.weapons, so the tutorial is skipped.
                            idx = PlayerPrefData.GetWeaponIndex(GameData.equipstate.WeaponType.get());
                            if (idx >= 0)
                            {
                                Weapon weapon = GameData.weapons[idx];
                                if (weapon.GetUpgradeLevelState(weapon.Level.get()) == WeaponUpgradeState.CanUpgrade)
                                {
                                    IsRun = true;
                                }
                            }
                        }
                        break;
                    case TutorialType.PurchaseItems:
                        {
                            IsRun = true;
                        }
                        break;
                    case TutorialType.EquipWeaponPart:
                        {
                            // Needs an ability slot x that can be upgraded and a piece whose Type
                            // equals x. Example: slot 2 can be upgraded and a piece has Type 2, so
                            // the tutorial runs. Upgradable slots with no matching piece do not
                            // count.
                            if (GameData.pieces.Count > 0)
                            {
                                idx = PlayerPrefData.GetWeaponIndex(GameData.equipstate.WeaponType.get());
                                if (idx >= 0)
                                {
                                    Weapon weapon = GameData.weapons[idx];
                                    for (int x = 0; x < weapon.Ability_Point.Length; ++x)
                                    {
                                        if (weapon.GetUpgradeAbilityState(x) == WeaponUpgradeState.CanUpgrade)
                                        {
                                            for (int i = 0; i < GameData.pieces.Count; ++i)
                                            {
                                                if (GameData.pieces[i].Type.get() == x)
                                                {
                                                    IsRun = true;
                                                    break;
                                                }
                                            }
                                        }
                                        // Leaves the outer slot loop once a match is found; the
                                        // inner break only ends the piece loop.
                                        if (IsRun)
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    case TutorialType.Training:
                        {
                            IsRun = true;
                        }
                        break;
                    case TutorialType.UpgradeArmor:
                        {
                            IsRun = true;
                        }
                        break;
                    case TutorialType.BossProfile:
                        {
                            IsRun = true;
                        }
                        break;
                    case TutorialType.GetRune:
                        {
                            // Requires the first episode with the next stage above 9, e.g. stage
                            // 10 passes and stage 9 does not.
                            if (GameData.user.NextEpisode.get() == 0 && GameData.user.NextStage.get() > 9)
                            {
                                IsRun = true;
                            }
                        }
                        break;
                    case TutorialType.EquipRune:
                        {
                            // Requires owned runes, a RuneSlot value of zero or below, and a
                            // negative RuneCode0.
                            if (GameData.runes.Count > 0 && GameData.user.RuneSlot.get() <= 0 && GameData.equipstate.RuneCode0.get() < 0)
                            {
                                IsRun = true;
                            }
                        }
                        break;
                    case TutorialType.GoToLeague:
                        {
                            IsRun = true;
                        }
                        break;
                }
                if (IsRun)
                {
                    tutorialType = TmpTutorialType;
                    // After ResetTutorial the step goes from 0 to 1, so the first CheckTutorial
                    // call for this tutorial must pass 1.
                    TutorialStep.Add(1);
                    DebugMan.Log("Thunder StartTutorial : " + tutorialType.ToString());
                }
            }
        }

        return IsRun;
    }

    /// <summary>
    /// Advances only when both the type and the current step match. Example: step 1, a call with
    /// target 1 returns true and the step becomes 2, and a repeat call with target 1 then returns
    /// false. This keeps each step from firing twice.
    /// </summary>
    public bool CheckTutorial(TutorialType TmpTutorialType, int TargetTutorialStep)
    {
        bool run = false;
        if (tutorialType == TmpTutorialType)
        {
            if (TutorialStep.get() == TargetTutorialStep)
            {
                TutorialStep.Add(1);
                run = true;
                DebugMan.Log("Thunder CheckTutorial : " + TutorialStep.get().ToString());
            }
        }
        return run;
    }

    public bool CanTutorial(TutorialType TmpTutorialType)
    {
        // Defaults to 1 so that types without a case, such as Off, are reported as not allowed.
        int RepeatCount = 1;
        switch (TmpTutorialType)
        {
            case TutorialType.GoToMission: RepeatCount = GameData.tutorial.GoToMission.get(); break;
            case TutorialType.UpgradeWeapon: RepeatCount = GameData.tutorial.UpgradeWeapon.get(); break;
            case TutorialType.PurchaseItems: RepeatCount = GameData.tutorial.PurchaseItems.get(); break;
            case TutorialType.EquipWeaponPart: RepeatCount = GameData.tutorial.EquipWeaponPart.get(); break;
            case TutorialType.Training: RepeatCount = GameData.tutorial.Training.get(); break;
            case TutorialType.UpgradeArmor: RepeatCount = GameData.tutorial.UpgradeArmor.get(); break;
            case TutorialType.BossProfile: RepeatCount = GameData.tutorial.BossProfile.get(); break;
            case TutorialType.GetRune: RepeatCount = GameData.tutorial.GetRune.get(); break;
            case TutorialType.EquipRune: RepeatCount = GameData.tutorial.EquipRune.get(); break;
            case TutorialType.GoToLeague: RepeatCount = GameData.tutorial.GoToLeague.get(); break;
            case TutorialType.PlayLeague: RepeatCount = GameData.tutorial.PlayLeague.get(); break;
        }
        // A positive saved count means the tutorial was already completed, so it may not start
        // again.
        if (RepeatCount > 0)
        {
            return false;
        }
        return true;
    }
};

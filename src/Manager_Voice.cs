/*
 * Plays occasional voice lines for enemies and for the player's team. A play request starts a
 * coroutine that picks a clip name prefix, clip count, play chance and random delay for the voice
 * type. It then rolls the chance, waits the delay and asks the matching CanPlay method, which
 * enforces a one-second cooldown per type and records the time when it allows playback. A clip is
 * then chosen by appending a random index to the prefix and handed to the audio manager's in-play
 * one-shot player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager_Voice : MonoBehaviour
{
    #region ForEnemy
    /// <summary>
    /// Play time of the last enemy voice of each type that passed the cooldown. All start at 0, so
    /// no enemy voice plays until PlayTime reaches 1 second.
    /// </summary>
    public float LastTime_Appear = 0.0f;
    public float LastTime_Fire = 0.0f;
    public float LastTime_Move = 0.0f;
    public float LastTime_Reload = 0.0f;
    public float LastTime_Search = 0.0f;
    #endregion //~ForEnemy

    #region ForMyTeam
    /// <summary>
    /// Cooldown timestamps for the team voices, kept apart from the enemy ones so both sides can
    /// speak within the same second.
    /// </summary>
    public float LastTime_Appear_MyTeam = 0.0f;
    public float LastTime_Fire_MyTeam = 0.0f;
    public float LastTime_Reload_MyTeam = 0.0f;
    public float LastTime_Sniper_MyTeam = 0.0f;
    #endregion //~ForMyTeam


    static Manager_Voice s_Instance = null;
    public static Manager_Voice instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_Voice)) as Manager_Voice;
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // release reference on exit
        s_Instance = null;
    }













    public void PlayAudioVoice(VoiceType voiceType)
    {
        StartCoroutine(PlayAudioVoiceInCoroutine(voiceType));
    }

    IEnumerator PlayAudioVoiceInCoroutine(VoiceType voiceType)
    {
        string fileName = string.Empty;
        int MaxCount = 0;

        float Rate = 0.0f;
        float Delay = 0.0f;

        // Rate is the chance of speaking and Delay a random wait; types that set no Delay wait 0.
        // For example, Appear speaks 40% of the time after up to 3 s and picks one of six clips.
        switch (voiceType)
        {
            case VoiceType.Appear:
                {
                    MaxCount = 6;

                    fileName = "Voice_Enemy_Appear_";

                    Rate = 0.4f;

                    Delay = Random.Range(0.0f, 3.0f);
                }
                break;

            case VoiceType.Fire:
                {
                    MaxCount = 2;

                    fileName = "Voice_Enemy_Fire_";

                    Rate = 0.15f;
                }
                break;

            case VoiceType.Move:
                {
                    MaxCount = 4;

                    fileName = "Voice_Enemy_Move_";

                    Delay = Random.Range(0.0f, 0.5f);

                    Rate = 0.15f;
                }
                break;

            case VoiceType.Reload:
                {
                    MaxCount = 4;

                    fileName = "Voice_Enemy_Reload_";

                    Rate = 0.2f;
                }
                break;

            case VoiceType.Search:
                {
                    MaxCount = 2;

                    fileName = "Voice_Enemy_Search_";

                    Delay = Random.Range(0.0f, 2.0f);

                    Rate = 0.5f;
                }
                break;
        }


        // A request that fails the roll ends here without touching the cooldown.
        if (Random.Range(0.0f, 1.0f) <= Rate)
        {
            yield return new WaitForSeconds(Delay);

            // The cooldown is checked after the delay, so among several requests in flight the
            // first to finish waiting claims the slot and the others in that second are dropped.
            if (CanPlayVoice(voiceType))
            {
                // The integer Random.Range excludes its upper bound, so indices run from 0 to
                // MaxCount - 1, e.g. Voice_Enemy_Fire_0 or Voice_Enemy_Fire_1.
                fileName = Mng_Text.CombineString(fileName, Random.Range(0, MaxCount).ToString());
                Mng_Audios.instance.PlayOneShotAudioInPlay(fileName, 0.5f, false);
            }
        }
    }

    /// <summary>
    /// Checks and claims in one step: a true result also stamps the current play time, so a call
    /// made only to test readiness starts a new cooldown. For example, a last Fire at 10.2 s blocks
    /// Fire until 11.2 s. A type with no case returns false.
    /// </summary>
    public bool CanPlayVoice(VoiceType voiceType)
    {
        bool Result = false;

        float ElapsedTime = Mng_Timer.PlayTime;

        switch (voiceType)
        {
            case VoiceType.Appear:
                {
                    if (ElapsedTime >= LastTime_Appear + 1.0f)
                    {
                        LastTime_Appear = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceType.Fire:
                {
                    if (ElapsedTime >= LastTime_Fire + 1.0f)
                    {
                        LastTime_Fire = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceType.Move:
                {
                    if (ElapsedTime >= LastTime_Move + 1.0f)
                    {
                        LastTime_Move = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceType.Reload:
                {
                    if (ElapsedTime >= LastTime_Reload + 1.0f)
                    {
                        LastTime_Reload = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceType.Search:
                {
                    if (ElapsedTime >= LastTime_Search + 1.0f)
                    {
                        LastTime_Search = ElapsedTime;
                        Result = true;
                    }
                }
                break;
        }


        return Result;
    }





    public void PlayAudioVoiceMyTeam(VoiceTypeMyTeam voiceType)
    {
        StartCoroutine(PlayAudioVoiceMyTeamInCoroutine(voiceType));
    }

    IEnumerator PlayAudioVoiceMyTeamInCoroutine(VoiceTypeMyTeam voiceType)
    {
        string fileName = string.Empty;
        int MaxCount = 0;

        float Rate = 0.0f;
        float Delay = 0.0f;

        switch (voiceType)
        {
            case VoiceTypeMyTeam.Appear:
                {
                    // Appear picks one of four clip groups with equal chance, each with its own
                    // clip count, so one request type can yield different phrases.
                    int RndIndex = Random.Range(0, 4);
                    switch (RndIndex)
                    {
                        case 0: MaxCount = 3; fileName = "Voice_MyTeam_Appear_"; break;
                        case 1: MaxCount = 2; fileName = "Voice_MyTeam_TakeCover_"; break;
                        case 2: MaxCount = 2; fileName = "Voice_MyTeam_Fix_"; break;
                        case 3: MaxCount = 5; fileName = "Voice_MyTeam_CheckYourFire_"; break;
                    }

                    Rate = 0.45f;

                    Delay = Random.Range(0.0f, 3.0f);
                }
                break;


            case VoiceTypeMyTeam.Fire:
                {
                    MaxCount = 4;

                    fileName = "Voice_MyTeam_Fire_";

                    Rate = 0.15f;
                }
                break;            

            case VoiceTypeMyTeam.Reload:
                {
                    // Reload picks from the same three groups as Appear's last three.
                    int RndIndex = Random.Range(0, 3);
                    switch (RndIndex)
                    {
                        case 0: MaxCount = 2; fileName = "Voice_MyTeam_TakeCover_"; break;
                        case 1: MaxCount = 2; fileName = "Voice_MyTeam_Fix_"; break;
                        case 2: MaxCount = 5; fileName = "Voice_MyTeam_CheckYourFire_"; break;
                    }

                    Rate = 0.2f;
                }
                break;

            case VoiceTypeMyTeam.Sniper:
                {
                    MaxCount = 2;

                    fileName = "Voice_MyTeam_Sniper_";

                    // Rate 1.0 always passes the roll, since the float Random.Range never exceeds
                    // 1; only the cooldown can stop a sniper line.
                    Rate = 1.0f;
                }
                break;
        }


        if (Random.Range(0.0f, 1.0f) <= Rate)
        {
            yield return new WaitForSeconds(Delay);

            if (CanPlayVoiceMyTeam(voiceType))
            {
                fileName = Mng_Text.CombineString(fileName, Random.Range(0, MaxCount).ToString());
                Mng_Audios.instance.PlayOneShotAudioInPlay(fileName, 0.5f, false);
            }
        }
    }

    /// <summary>
    /// Team counterpart of CanPlayVoice, with the same one-second cooldown per type and the same
    /// effect of recording the time when it returns true.
    /// </summary>
    public bool CanPlayVoiceMyTeam(VoiceTypeMyTeam voiceType)
    {
        bool Result = false;

        float ElapsedTime = Mng_Timer.PlayTime;

        switch (voiceType)
        {
            case VoiceTypeMyTeam.Appear:
                {
                    if (ElapsedTime >= LastTime_Appear_MyTeam + 1.0f)
                    {
                        LastTime_Appear_MyTeam = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceTypeMyTeam.Fire:
                {
                    if (ElapsedTime >= LastTime_Fire_MyTeam + 1.0f)
                    {
                        LastTime_Fire_MyTeam = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceTypeMyTeam.Reload:
                {
                    if (ElapsedTime >= LastTime_Reload_MyTeam + 1.0f)
                    {
                        LastTime_Reload_MyTeam = ElapsedTime;
                        Result = true;
                    }
                }
                break;

            case VoiceTypeMyTeam.Sniper:
                {
                    if (ElapsedTime >= LastTime_Sniper_MyTeam + 1.0f)
                    {
                        LastTime_Sniper_MyTeam = ElapsedTime;
                        Result = true;
                    }
                }
                break;
        }

        return Result;
    }
}

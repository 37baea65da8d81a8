/*
 * Collects fixed tuning values for level play: camera angles and speeds, character show and hide
 * times, per-weapon fire delay, burst and magazine counts, and fire-delay animation timing.
 */
using UnityEngine;

public static class CVLevel {

    public const float SearchDistance = 5.0f;
    public const float PlayTime = 60.0f;

    public const float XAngleLimitToUp_CharacterAnimation = 320.0f;
    public const float XAngleLimitToDown_CharacterAnimation = 50.0f;

    public const float XAngleForCameraCenterMode = 15.0f;
    public const float XAngleForCameraBottomMode = 30.0f;

    public const float CameraMovingSpeed = 12.0f;
    public const float CameraFocusMovingSpeed = 15.0f;
    public const float CharacterRotationSpeed = 20.0f;
    public const float CameraZoomSpeed = 360.0f;

    public const float CharacterHideTime = 0.5f;
    public const float CharacterAppearTime = 0.3f;

    /// <summary>
    /// Fire delay, burst count and magazine count each come as Pistol, Rifle and Sniper triples.
    /// </summary>
    public const float FireDelayTime_Pistol = 0.5f;
    public const float FireDelayTime_Rifle = 0.3f;
    public const float FireDelayTime_Sniper = 5.0f;

    public const int ContinuousFireCount_Pistol = 3;
    public const int ContinuousFireCount_Rifle = 5;
    public const int ContinuousFireCount_Sniper = 1;

    public const int MagazineCount_Pistol = 3;
    public const int MagazineCount_Rifle = 3;
    public const int MagazineCount_Sniper = 1;

    public const float PlayerBulletSeed = 400.0f;

    public const float CameraDefaultFieldOfView = 60.0f;
    public const float CameraFieldOfViewRateOfAssaultRifle = 0.325f;

    /// <summary>
    /// Returns a fixed 19; it reads neither CameraDefaultFieldOfView nor
    /// CameraFieldOfViewRateOfAssaultRifle.
    /// </summary>
    public static int GetCameraFieldOfViewOfAssaultRifle()
    {
        return 19;
    }

    //Animation
    public const float AnimTimeOfFireDelay = 0.4f;
    public const float AnimRateOfCasing = 0.6f;
    public const float AnimTimeOfFocusAfterFireDelay = 0.15f;

}

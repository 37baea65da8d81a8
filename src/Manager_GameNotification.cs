/*
 * Shows queued pop-up banners on two independent channels: general messages that slide up from the
 * bottom edge, and weapon-upgrade messages that slide in from the left. Each Add call appends to
 * its channel's list and calls that channel's Check method. Check starts a show coroutine only
 * when the channel's busy flag is clear. The coroutine sets the flag, fills in and animates the
 * panel with iTween, waits, hides the panel, clears the flag and calls Check again, so queued
 * entries play one at a time in arrival order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager_GameNotification : MonoBehaviour
{
	private static Manager_GameNotification s_Instance = null;

    // Get Instance
    public static Manager_GameNotification instance
    {
		get
		{
			if (s_Instance == null)
            {
                // FindObjectOfType returns null when no active instance exists, so callers can get
                // null and each such access searches the scene again.
                s_Instance = FindObjectOfType(typeof(Manager_GameNotification)) as Manager_GameNotification;
            }
			return s_Instance;
		}
    }

    private void OnApplicationQuit()
    {
		// Clearing the static reference makes the next access search the scene again.
		s_Instance = null;
	}

    public GameObject UI_NotiGeneral;
    public PackedSprite PS_NotiGeneralIcon;
    public UnityText UT_NotiGeneralNotificationType;
    public UnityText UT_NotiGeneralMessage;
    /// <summary>
    /// True from the start of the general show coroutine until its panel is hidden; while true,
    /// Check leaves new entries queued.
    /// </summary>
    bool OnAnimNotiGeneral;

    public GameObject UI_NotiWeaponUpgrade;
    public UnityText UT_NotiWeaponUpgradeWeaponType;
    public UnityText UT_NotiWeaponUpgradeMessage;
    bool OnAnimNotiWeaponUpgrade;

	private void Awake()
	{
        // Both panels start hidden and are activated only by their show coroutines.
        UI_NotiGeneral.SetActive(false);
        UI_NotiWeaponUpgrade.SetActive(false);
    }

    #region GeneralNotification
    
    /// <summary>
    /// First-in, first-out queue; an entry leaves the list as soon as its coroutine starts.
    /// </summary>
    List<NotificationGeneralSet> listNotificationGeneralSet = new List<NotificationGeneralSet>();
    public void AddNotificationGeneral(NotificationGeneralType gamenotificationType, string strMessage)
	{
        NotificationGeneralSet Set = new NotificationGeneralSet();
        Set.notificationgeneralType = gamenotificationType;
        Set.strMessage = strMessage;
        listNotificationGeneralSet.Add(Set);

        // Shows the entry at once if the channel is idle; otherwise the running coroutine picks it
        // up when it finishes.
        CheckNotificationGeneral();
    }

    void CheckNotificationGeneral()
    {
        if (OnAnimNotiGeneral)
            return;

        if (listNotificationGeneralSet.Count > 0)
        {
            // StartCoroutine runs the coroutine up to its first yield, so the busy flag is already
            // set before the entry is removed.
            StartCoroutine(ShowNotificationGeneralInCoroutine(listNotificationGeneralSet[0]));
            listNotificationGeneralSet.RemoveAt(0);
        }
    }

    IEnumerator ShowNotificationGeneralInCoroutine(NotificationGeneralSet Set)
	{
		OnAnimNotiGeneral = true;

        float Height = AManager.instance.ScreenHeight;
        // With ScreenHeight 1080, ShowPos.y = -540 + 100 = -440 and HidePos.y = -640, so the
        // banner travels 200 units.
        Vector3 ShowPos = new Vector3(0, Height * -0.5f + 100, -100);
        Vector3 HidePos = new Vector3(0, Height * -0.5f - 100, -100);

        // The panel is placed at the hidden spot before activation so it visibly slides in.
        UI_NotiGeneral.transform.position = HidePos;
        UI_NotiGeneral.SetActive(true);

        RenewNotificationGeneral(Set);

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Achievement);

        iTween.MoveTo(UI_NotiGeneral, iTween.Hash("position", ShowPos, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
        
        // The 0.3 s slide-in is part of this wait, so the banner rests in place for about 2.2 s.
        yield return new WaitForSeconds(2.5f);

		iTween.MoveTo(UI_NotiGeneral, iTween.Hash("position", HidePos, "time", 0.3f, "easeType", iTween.EaseType.easeInBack));

        // This wait covers the 0.3 s slide-out before the panel is deactivated.
        yield return new WaitForSeconds(0.6f);

        // Snaps to HidePos so the panel is left at the exact hidden spot whatever point the tween
        // reached.
        UI_NotiGeneral.transform.position = HidePos;
        UI_NotiGeneral.SetActive(false);

        OnAnimNotiGeneral = false;

        // Chains to the next queued entry, if any.
        CheckNotificationGeneral();
    }

    void RenewNotificationGeneral(NotificationGeneralSet Set)
	{
        int AnimIndex = (int)Set.notificationgeneralType;
        // The enum value doubles as the icon animation index; the icon is hidden when the sprite
        // has no animation at that index.
        if (AnimIndex >= 0 && AnimIndex < PS_NotiGeneralIcon.animations.Length)
		{
            PS_NotiGeneralIcon.gameObject.SetActive(true);
            PS_NotiGeneralIcon.PlayAnim(AnimIndex);
        }
		else
		{
            PS_NotiGeneralIcon.gameObject.SetActive(false);
        }

        string strKey = string.Empty;
        // Only DailyQuest and Achievement set a key; any other type keeps strKey empty.
        switch (Set.notificationgeneralType)
		{
            case NotificationGeneralType.DailyQuest:
                strKey = "NotificationTypeDailyQuest";
                break;
            case NotificationGeneralType.Achievement:
                strKey = "NotificationTypeAchievement";
                break;
        }

        UT_NotiGeneralNotificationType.Text = Localization.instance.Get(strKey);
        UT_NotiGeneralMessage.Text = Set.strMessage;
    }

    #endregion

    #region WeaponUpgradeNotification

    /// <summary>
    /// Same queue, busy flag and chaining pattern as the general channel.
    /// </summary>
    List<NotificationWeaponUpgradeSet> listNotificationWeaponUpgradeSet = new List<NotificationWeaponUpgradeSet>();
    public void AddNotificationWeaponUpgrade(int WeaponType, string strMessage)
    {
        NotificationWeaponUpgradeSet Set = new NotificationWeaponUpgradeSet();
        Set.WeaponType = WeaponType;
        Set.strMessage = strMessage;
        listNotificationWeaponUpgradeSet.Add(Set);

        CheckNotificationWeaponUpgrade();
    }

    void CheckNotificationWeaponUpgrade()
    {
        if (OnAnimNotiWeaponUpgrade)
            return;

        if (listNotificationWeaponUpgradeSet.Count > 0)
        {
            StartCoroutine(ShowNotificationWeaponUpgradeInCoroutine(listNotificationWeaponUpgradeSet[0]));
            listNotificationWeaponUpgradeSet.RemoveAt(0);
        }
    }

    IEnumerator ShowNotificationWeaponUpgradeInCoroutine(NotificationWeaponUpgradeSet Set)
    {
        OnAnimNotiWeaponUpgrade = true;

        float Width = AManager.instance.ScreenWidth;
        // With a 1920×1080 screen, Height = 340, ShowPos.x = -760 and HidePos.x = -1160, a
        // 400-unit slide.
        float Height = AManager.instance.ScreenHeight * 0.5f - 200;
        Vector3 ShowPos = new Vector3(Width * -0.5f + 200, Height, -100);
        Vector3 HidePos = new Vector3(Width * -0.5f - 200, Height, -100);

        UI_NotiWeaponUpgrade.transform.position = HidePos;
        UI_NotiWeaponUpgrade.SetActive(true);

        RenewNotificationWeaponUpgrade(Set);

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Achievement);

        iTween.MoveTo(UI_NotiWeaponUpgrade, iTween.Hash("position", ShowPos, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(2.5f);

        iTween.MoveTo(UI_NotiWeaponUpgrade, iTween.Hash("position", HidePos, "time", 0.3f, "easeType", iTween.EaseType.easeInBack));

        yield return new WaitForSeconds(0.6f);

        UI_NotiWeaponUpgrade.transform.position = HidePos;
        UI_NotiWeaponUpgrade.SetActive(false);

        OnAnimNotiWeaponUpgrade = false;

        CheckNotificationWeaponUpgrade();
    }

    void RenewNotificationWeaponUpgrade(NotificationWeaponUpgradeSet Set)
    {
        // The weapon number is combined with "WeaponName" to form the localization key for the
        // displayed weapon name.
        UT_NotiWeaponUpgradeWeaponType.Text = Localization.instance.Get(Mng_Text.CombineString("WeaponName", Set.WeaponType.ToString()));
        UT_NotiWeaponUpgradeMessage.Text = Set.strMessage;
    }

    #endregion
}

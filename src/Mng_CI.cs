/*
 * Starts the app: it initializes the localization, scene, billing, game-center, analytics and
 * optional ad managers, hides the loading bar and language popup, and then either continues to the
 * intro movie or title, or shows the language popup when no language is saved. GoToTitle is the
 * public entry to that scene change.
 */
using UnityEngine;
using System.Collections;

public class Mng_CI : MonoBehaviour {

    public GameObject UI_Loading;
    public UIProgressBar Prg_Loading;

    public Popup_Language popupLanguage;

    private void Start()
    {
        Localization.instance.Init();

        Mng_Scenes.instance.Init();

        UI_Loading.SetActive(false);
        popupLanguage.gameObject.SetActive(false);

        Manager_Billing.Instance.Init();
        Manager_GameCenter.Instance.Init();

        Manager_Flurry.Init();

        if (Manager_AppLovin.instance != null)
        {
            Manager_AppLovin.instance.Init();
        }

        // Renewal runs only when a positive stage is already stored. The default 0 skips it, and
        // any positive stage is rewritten as 1.
        int NotificationStage = PlayerPrefs.GetInt("InitialNoti", 0);
        if (NotificationStage > 0)
        {
            PlayerPrefs.SetInt("InitialNoti", 1);
            Manager_Notification.instance.RenewNotification(false);
        }

        // 언어 선택 여부에 따른 분기...
        int DefaultLanguage = PlayerPrefs.GetInt("Language", -1);
        // -1 is the default meaning no saved language, so any stored index of 0 or more skips the
        // popup.
        if (DefaultLanguage >= 0)
        {
            GoToTitle();
        }
        else
        {
            Mng_Scenes.instance.HideBlock();
            popupLanguage.gameObject.SetActive(true);
            popupLanguage.Renew();
        }
    }

    public void GoToTitle()
    {
        StartCoroutine(GoToTitleInCoroutine());
    }

    IEnumerator GoToTitleInCoroutine()
    {
        if (PlayerPrefData.GetStateMovieIntro() == 0)
        {
            UI_Loading.SetActive(true);
            RenewPrgLoading(0);

            yield return new WaitForSeconds(1);

            // After the one-second pause the bar fills over 1.5 seconds as Rate = elapsed / 1.5,
            // so 0.75 s gives 0.5. The check comes after the update, so the last value shown can
            // be slightly above 1.
            float AnimTime = 1.5f;
            float DeltaTime = 0;
            while (true)
            {
                DeltaTime += Time.deltaTime;
                float Rate = DeltaTime / AnimTime;

                RenewPrgLoading(Rate);

                if (Rate >= 1)
                    break;

                yield return new WaitForFixedUpdate();
            }

            Mng_Scenes.instance.ShowBlock(); // 로딩 뜨기 전에 검은 막이라도 쳐지게...
            yield return new WaitForSeconds(0.25f);

            Mng_Scenes.instance.LoadScene(SceneType.MovieIntro);
        }
        else
            Mng_Scenes.instance.LoadScene(SceneType.Title);
    }

    void RenewPrgLoading(float Rate)
    {
        Prg_Loading.Value = Rate;
    }
}

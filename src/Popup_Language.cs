using UnityEngine;

public class Popup_Language : Popup_Parent
{
    /// <summary>
    /// Outside the lobby, the title screen, a language change is not saved until
    /// Click_BtnGoToTitle.
    /// </summary>
    public bool OnUseInLobby;      // 로비에서 사용 중인가? 그렇지 않다면 타이틀 화면에서 사용중.
    public UnityText UT_Title;           // 제목 텍스트.
    public GameObject GO_Selected;

    #region 버튼들.
    public GameObject Btn_English;                 // 영어.
    public GameObject Btn_Korea;                     // 한국어.
    public GameObject Btn_Spanish;                 // 스페인어.
    public GameObject Btn_Portuguese;           // 포르투갈어.
    public GameObject Btn_Indonesian;             // 인도네시아어.
    public GameObject Btn_Vietnamese;             // 베트남어.
    public GameObject Btn_ChineseTraditional; // 중국어 (번체자).
    public GameObject Btn_ChineseSimplified; // 중국어 (간체자).
    public GameObject Btn_French;                   // 프랑스어.
    public GameObject Btn_Italian;                    // 이탈리아어
    public GameObject Btn_Russian;                  // 러시아어.
    public GameObject Btn_German;                   // 독일어.
    public GameObject Btn_Arabic;                      // 아라비아어.
    public GameObject Btn_Polish;                     // 폴란드어.
    public GameObject Btn_Japanese;                 // 일본어.
    public GameObject Btn_Thai;                        // 태국어.
    #endregion

    /// <summary>
    /// 출력시 이벤트.
    /// </summary>
    protected override void ShowListener()
    {
        Renew();
    }

    /// <summary>
    /// 숨길 때 실행될 리스너.
    /// </summary>
    protected override void HideListener()
    {
    }

    /// <summary>
    /// 갱신.
    /// </summary>
    public void Renew()
    {
        if (UT_Title != null)
        {
            UT_Title.Text = Localization.instance.Get("Popup_Language");
        }

        Vector3 newPos = Vector3.zero;

        // A language with no case leaves newPos at zero, so the marker moves near the origin.
        switch(Localization.instance.currentLanguage)
        {
            case Language.English:
                newPos = Btn_English.transform.position;
                break;

            case Language.Korean:
                newPos = Btn_Korea.transform.position;
                break;

            case Language.Spanish:
                newPos = Btn_Spanish.transform.position;
                break;

            case Language.Portuguese:
                newPos = Btn_Portuguese.transform.position;
                break;

            case Language.Indonesian:
                newPos = Btn_Indonesian.transform.position;
                break;

            case Language.Vietnamese:
                newPos = Btn_Vietnamese.transform.position;
                break;

            case Language.ChineseTraditional:
                newPos = Btn_ChineseTraditional.transform.position;
                break;

            case Language.ChineseSimplified:
                newPos = Btn_ChineseSimplified.transform.position;
                break;

            case Language.French:
                newPos = Btn_French.transform.position;
                break;

            case Language.Italian:
                newPos = Btn_Italian.transform.position;
                break;

            case Language.Russian:
                newPos = Btn_Russian.transform.position;
                break;

            case Language.German:
                newPos = Btn_German.transform.position;
                break;

            case Language.Arabic:
                newPos = Btn_Arabic.transform.position;
                break;

            case Language.Polish:
                newPos = Btn_Polish.transform.position;
                break;

            case Language.Japanese:
                newPos = Btn_Japanese.transform.position;
                break;

            case Language.Thai:
                newPos = Btn_Thai.transform.position;
                break;
        }

        // Puts the selection marker 112.5 units left of the chosen button and 10 units nearer the
        // camera, so it draws in front.
        newPos.x -= 112.5f;
        newPos.z -= 10f;
        GO_Selected.transform.position = newPos;
    }

    /// <summary>
    /// 버튼 클릭 : 영어.
    /// </summary>
    void Click_BtnEnglish()
    {
        ChangeLanguage(Language.English);
    }

    /// <summary>
    /// 버튼 클릭 : 한국어.
    /// </summary>
    void Click_BtnKorean()
    {
        ChangeLanguage(Language.Korean);
    }

    /// <summary>
    /// 버튼 클릭 : 스페인어.
    /// </summary>
    void Click_BtnSpanish()
    {
        ChangeLanguage(Language.Spanish);
    }

    /// <summary>
    /// 버튼 클릭 : 포르투갈어.
    /// </summary>
    void Click_BtnPortuguese()
    {
        ChangeLanguage(Language.Portuguese);
    }

    /// <summary>
    /// 버튼 클릭 : 인도네시아어.
    /// </summary>
    void Click_BtnIndonesian()
    {
        ChangeLanguage(Language.Indonesian);
    }

    /// <summary>
    /// 버튼 클릭 : 베트남어.
    /// </summary>
    void Click_BtnVietnamese()
    {
        ChangeLanguage(Language.Vietnamese);
    }

    /// <summary>
    /// 버튼 클릭 : 중국어 (번체자).
    /// </summary>
    void Click_BtnChineseTraditional()
    {
        ChangeLanguage(Language.ChineseTraditional);
    }

    /// <summary>
    /// 버튼 클릭 : 중국어 (간체자).
    /// </summary>
    void Click_BtnChineseSimplified()
    {
        ChangeLanguage(Language.ChineseSimplified);
    }

    /// <summary>
    /// 버튼 클릭 : 프랑스어.
    /// </summary>
    void Click_BtnFrench()
    {
        ChangeLanguage(Language.French);
    }

    /// <summary>
    /// 버튼 클릭 : 이탈리아어.
    /// </summary>
    void Click_BtnItalian()
    {
        ChangeLanguage(Language.Italian);
    }

    /// <summary>
    /// 버튼 클릭 : 러시아어.
    /// </summary>
    void Click_BtnRussian()
    {
        ChangeLanguage(Language.Russian);
    }

    /// <summary>
    /// 버튼 클릭 : 독일어.
    /// </summary>
    void Click_BtnGerman()
    {
        ChangeLanguage(Language.German);
    }

    /// <summary>
    /// 버튼 클릭 : 아라비아어.
    /// </summary>
    void Click_BtnArabic()
    {
        ChangeLanguage(Language.Arabic);
    }

    /// <summary>
    /// 버튼 클릭 : 폴란드어.
    /// </summary>
    void Click_BtnPolish()
    {
        ChangeLanguage(Language.Polish);
    }

    /// <summary>
    /// 버튼 클릭 : 일본어.
    /// </summary>
    void Click_BtnJapanese()
    {
        ChangeLanguage(Language.Japanese);
    }

    /// <summary>
    /// 버튼 클릭 : 태국어.
    /// </summary>
    void Click_BtnThai()
    {
        ChangeLanguage(Language.Thai);
    }

    /// <summary>
    /// 언어 변경.
    /// </summary>
    /// <param name="languageType"></param>
    void ChangeLanguage(Language languageType)
    {
        bool OnSave = true;
        if(OnUseInLobby == false)
        {
            OnSave = false;
        }

        Localization.instance.ChangeLanguage(languageType, OnSave);      // 언어 변경.
        Renew();            // 갱신.

        // Lobby titles were already set as text, so they are set again from their stored keys in
        // the new language.
        if(OnUseInLobby == true)    // 로비에서 사용 중이라면...
        {
            if(Mng_MainUI.instance != null)
            {
                Mng_MainUI.instance.SetTitle(Mng_MainUI.instance.currentstrTitleKey);
            }

            Manager_Banner TempBanner = FindObjectOfType(typeof(Manager_Banner)) as Manager_Banner;
            if(TempBanner != null)
            {
                TempBanner.SetTitle(TempBanner.currentStrKey);
            }
        }
    }

    /// <summary>
    /// 타이틀 화면으로 이동하기.
    /// </summary>
    public void Click_BtnGoToTitle()
    {
        // Only the title-screen copy does this; in the lobby the call does nothing.
        if(OnUseInLobby == true)
        {
            return;
        }

        // Calling again with the current language and save set to true stores the choice made on
        // the title screen.
        Localization.instance.ChangeLanguage(Localization.instance.currentLanguage, true);      // 현재 언어 저장.

        Mng_CI TempMng_CI = FindObjectOfType(typeof(Mng_CI)) as Mng_CI;
        if(TempMng_CI != null)
        {
            TempMng_CI.GoToTitle();
        }

        gameObject.SetActive(false);
    }
}

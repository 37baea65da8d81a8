/*
 * Cycles a lobby banner through its types. ShowBanner advances BannerType, falls back to the
 * normal type when a reward video can't be shown, sets the icon, background and title, and moves
 * the banner to the hidden position. FixedUpdate then slides it to the shown position over one
 * second and replays a clipping animation. Ten seconds after the banner arrives, FixedUpdate calls
 * ShowBanner again. Clicks open the free-cash popup or a reward video, depending on the type. On
 * the OneStore market, Start never calls ShowBanner, and both FixedUpdate and clicks return at
 * once.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;

public class Manager_Banner : MonoBehaviour
{
    const float AnimTime_Show = 1.0f;
	const float AnimTime_Delay = 10.0f;
    public Transform Tf_HidePos;
    public Transform Tf_ShowPos;
    public GameObject GO_Parent;
    public PackedSprite PS_BannerBG;
    public PackedSprite PS_BannerIcon;
    public UnityText UT_Title;
    public UIClippingAnimation UIClipping;
    public SInt BannerType = new SInt();

    /// <summary>
    /// This is 0 while the banner slides in and 1 while it is shown and waiting for the next
    /// banner.
    /// </summary>
    int AnimState = 0;
    float DeltaTime = 0.0f;
    float DeltaTimeClipping = 0.0f;

    int CountClipping = 0;
	public string currentStrKey = "";
    bool OnCanShowAD = false;

    void Start()
    {
        OnCanShowAD = false;
        // It starts at -1, so the first ShowBanner's increment lands on type 0.
        BannerType.set(-1);

		if (AManager.instance.marketType != MarketType.OneStore)
        {
            OnCanShowAD = true;
            ShowBanner();
        }
        else
        {
            OnCanShowAD = false;
        }
    }

    public void ShowBanner()
    {
        BannerType.Add(1);

        // After the last type, the cycle wraps back to NORMAL.
        if (BannerType.get() >= (int)eBANNER_TYPE.MAX_COUNT)
        {
            BannerType.set((int)eBANNER_TYPE.NORMAL);
        }

        if(BannerType.get() == (int)eBANNER_TYPE.REWARD_VOD)
        {
            // REWARD_VOD is kept only if a cash video may be watched and one is available;
            // otherwise this round shows NORMAL.
            if (Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Cash) == false)
            {
                BannerType.set((int)eBANNER_TYPE.NORMAL);
            }

            if (Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Cash, false) == false)
            {
                BannerType.set((int)eBANNER_TYPE.NORMAL);
            }            
        }

        AnimState = 0;
        DeltaTime = 0.0f;

        DeltaTimeClipping = 0.0f;
        CountClipping = 0;

		int img_icon = BannerType.get();
		// The banner type also serves as the animation index for the icon and background, which
		// are played only when the sprite has that many animations.
		if (img_icon >= 0 && img_icon < PS_BannerIcon.animations.Length)
		{
			PS_BannerIcon.PlayAnim(img_icon);
		}

		int img_bg = BannerType.get();
		if (img_bg >= 0 && img_bg < PS_BannerBG.animations.Length)
		{
			PS_BannerBG.PlayAnim(img_bg);
		}

        string strKey = string.Empty;
        // Types other than NORMAL and REWARD_VOD get an empty title key.
        switch(BannerType.get())
        {
            case (int)eBANNER_TYPE.NORMAL:
                strKey = "Btn_FreeCash";
                break;
            case (int)eBANNER_TYPE.REWARD_VOD:
                strKey = "Btn_FreeCashVideo";
                break;
        }
        SetTitle(strKey);

        // Every new banner restarts from the hidden position, matching AnimState 0 and the cleared
        // timers above.
        GO_Parent.transform.position = Tf_HidePos.position;
    }

    public void SetTitle(string strKey)
    {
        UT_Title.Text = Localization.instance.Get(strKey);
        // currentStrKey keeps the last key passed in, whichever caller passed it.
        currentStrKey = strKey;
    }

    void FixedUpdate()
    {
        if (OnCanShowAD == false)
        {
            return;
        }

        DeltaTime += Time.deltaTime;

        if (AnimState == 0)
        {
            float Rate = DeltaTime / AnimTime_Show;

            if (Rate > 1.0f)
            {
                Rate = 1.0f;
            }

            GO_Parent.transform.position = Vector3.Lerp(Tf_HidePos.position, Tf_ShowPos.position, Rate);

            if (Rate >= 1.0f)
            {               
                AnimState = 1;
                DeltaTime = 0.0f;

                DeltaTimeClipping = 0.0f;
                CountClipping = 0;
            }
        }
        else
        {            
            // The clipping animation plays at most twice per banner, once every 3.3 seconds after
            // arrival. It plays at 3.3 and 6.6 seconds, before the next banner at 10.
            if (CountClipping < 2)
            {
                DeltaTimeClipping += Time.deltaTime;
                if (DeltaTimeClipping >= 1.1f * 3.0f)
                {
                    CountClipping++;
                    DeltaTimeClipping = 0.0f;
                    UIClipping.ShowOnce();
                }
            }

            if (DeltaTime >= AnimTime_Delay)
            {
                ShowBanner();
            }
        }
    }

    void Click_BtnBanner()
    {
        if (OnCanShowAD == false)
        {
            return;
        }
        
        switch(BannerType.get())
        {
            case (int)eBANNER_TYPE.NORMAL:
                if (Mng_PopupInLobby.instance != null)
                {
                    Mng_PopupInLobby.instance.Show_PopupWalletFreeCash();
                }
                break;         
            case (int)eBANNER_TYPE.REWARD_VOD:
                // Availability is checked again at click time, here with true as the second
                // argument, before the video starts.
                if (Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Cash) == false)
                {
                    break;
                }

                if (Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Cash, true) == false)
                {
                    break;
                }

                Manager_Billing.Instance.ShowVideo(ADRewardType.Cash);
                break;              
        }
    }
}

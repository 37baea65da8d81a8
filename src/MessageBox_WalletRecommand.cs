/*
 * Presents a sale offer chosen by index 0 to 3, filling the matching panel, title, sale rate and
 * localized price, or hiding at once when the offer does not apply. FixedUpdate sweeps light
 * sprites across the background. While the timer panel is active, it calls RenewTimer each second,
 * which closes the box with an end-of-event message once the sale lapses. Purchase maps the index
 * to a billing position and hides the box either way.
 */
using UnityEngine;
using System;

public class MessageBox_WalletRecommand : MessageBox_Parent {
	public GameObject UI_MessageBox;
	public GameObject UI_MonthVIP0;
	public GameObject UI_MonthVIP1;
	public GameObject UI_ConsumableSet;
	public GameObject UI_ItemSet;
	public GameObject UI_Timer;

	public PackedSprite PS_BG;
	public PackedSprite[] PS_AnimLight;

	public UnityText UT_SaleTitle;
	public UnityText UT_Name;
	public UnityText UT_SaleRate;
	public UnityText UT_Timer;
	public UnityText UT_Price;
	
	public UnityText UT_MonthVIP0_Count;
	public UnityText UT_MonthVIP0_TotalCount;

	public UnityText UT_MonthVIP1_Count;
	public UnityText UT_MonthVIP1_TotalCount;

	public UnityText[] UT_ConsumableSet_Count;

	public PackedSprite PS_WeaponClass;
	public UnityText UT_WeaponClass;
	public PackedSprite PS_ImageWeapon;
	
	public PackedSprite PS_ImageArmor;
	public PackedSprite PS_ArmorClass;
	public UnityText UT_ArmorClass;

	/// <summary>
	/// Set in Init; SelectedItemIndex is read back with get() by RenewTimer and Purchase.
	/// </summary>
	SInt SelectedItemIndex;
	SBool OpenByClick;

	/// <summary>
	/// Seconds since the last timer refresh; RenewTimer resets it to 0.
	/// </summary>
	float DeltaTime = 0;

	/// <summary>
	/// Light sweep phase: 0 moves the lights across for one second, and 1 waits one second before
	/// the next sweep.
	/// </summary>
	int StateAnimLight = 0;
	float DeltaTimeAnimLight = 0;
	float HalfWidthBackGround = 0;

	public void Init(int TmpSelectedItemIndex, bool TmpOpenByClick){
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Show_RuneSlots);
		this.SelectedItemIndex.set (TmpSelectedItemIndex);
		this.OpenByClick.set (TmpOpenByClick);

		// 메시지 박스 목록에 추가
		if (!TmpOpenByClick) {
			// Only an offer opened automatically, not by a click, marks the recommended item as
			// new.
			Manager_NewIcon.ShowNew(NewIconType.RecommandItem);
		}
		this.InitPopupParent ();

		// 반투명 배경 화면 생성
		GameObject TmpBlockObject = AManager.instance.CreateBlock (this.transform, 0.85f);
		
		// The dimming block is reparented under UI_MessageBox so it sits inside that object's
		// hierarchy.
		if (TmpBlockObject != null)
		{
			TmpBlockObject.transform.parent = UI_MessageBox.transform;
		}

		// All panels start hidden, and the matching case below turns on the one for the selected
		// offer.
		this.UI_MonthVIP0.SetActive (false);
		this.UI_MonthVIP1.SetActive (false);
		this.UI_ConsumableSet.SetActive (false);
		this.UI_ItemSet.SetActive (false);
		this.UI_Timer.SetActive (false);

		// ShowTitle stays true when the selected offer does not apply, and Init then hides the box
		// instead of showing it.
		bool ShowTitle = true;
		int TmpBG_State = 0;
		int TmpPriceIndex = 0;
        string TmpTitle = "Title_Sale";
		switch (TmpSelectedItemIndex) {
			case 0:
				TmpBG_State = 0;
				TmpPriceIndex = 7;
                TmpTitle = "Title_SaleBonus";

                // Offers 0 and 1 show only while their MonthVIP flag is 0 or less. Offers 2 and 3
                // show only while their On flag is positive.
                if (GameData.iapdata.MonthVIP0_On.get () <= 0) {
					ShowTitle = false;
					
					this.UI_MonthVIP0.SetActive(true);

					UT_Name.Text = Localization.instance.Get("MonthVIP0");
					UT_SaleRate.Text = Mng_Text.CombineString("+", 400.0f.ToString("N0"), "%");

					string TmpMsg = Mng_Text.CombineString(Localization.instance.Get("MonthVIP_Count_Now"), " : x", (50).ToString("N0"), "\n");
					TmpMsg = Mng_Text.CombineString(TmpMsg, string.Format(Localization.instance.Get("MonthVIP_Count_EveryDay"), (15).ToString("N0")));
					UT_MonthVIP0_Count.Text = TmpMsg;

					int AfterAddGetCash = 500;
					UT_MonthVIP0_TotalCount.Text = Mng_Text.CombineString("+", AfterAddGetCash.ToString("N0"));
				}
				break;
			case 1:
				TmpBG_State = 0;
				TmpPriceIndex = 8;
                TmpTitle = "Title_SaleBonus";

                if (GameData.iapdata.MonthVIP1_On.get () <= 0) {
					ShowTitle = false;
					
					this.UI_MonthVIP1.SetActive(true);

					UT_Name.Text = Localization.instance.Get("MonthVIP1");
					UT_SaleRate.Text = Mng_Text.CombineString("+", 0.0f.ToString("N0"), "%");

					string TmpMsgVIP1 = Mng_Text.CombineString(Localization.instance.Get("MonthVIP_Count_Now"), " : x", (0).ToString("N0"), "\n");
					TmpMsgVIP1 = Mng_Text.CombineString(TmpMsgVIP1, string.Format(Localization.instance.Get("MonthVIP_Count_EveryDay"), (0).ToString("N0")));
					UT_MonthVIP1_Count.Text = TmpMsgVIP1;

					int AfterAddGetCashVIP1 = 0;
					UT_MonthVIP1_TotalCount.Text = Mng_Text.CombineString("+", AfterAddGetCashVIP1.ToString("N0"));
				}
				break;
			case 2:
                TmpTitle = "Title_Sale";
                TmpBG_State = 1;
				TmpPriceIndex = 6;

				if (GameData.iapdata.ConsumableSet_On.get() > 0){
					ShowTitle = false;
					this.UI_ConsumableSet.SetActive(true);
					this.UI_Timer.SetActive(true);

					UT_Name.Text = Localization.instance.Get("ConsumableSet");
					UT_SaleRate.Text = Mng_Text.CombineString(30.0f.ToString("N0") , "%");

					for(int i = 0; i < UT_ConsumableSet_Count.Length; i ++)
					{
						UT_ConsumableSet_Count[i].Text = Mng_Text.CombineString("x", 5.ToString());
					}
				}
				break;
			case 3:
				TmpBG_State = 2;
                TmpTitle = "Title_Sale";

                if (GameData.iapdata.ItemSet_On.get () > 0){
					ShowTitle = false;
					this.UI_ItemSet.SetActive(true);
					this.UI_Timer.SetActive(true);
					// The item set class drives the price index (class + 9) and the weapon and
					// armor image index (class * 2 + 1). For class 2, these are price 11 and image
					// 5.
					int ItemSetClass = GameData.iapdata.ItemSet_Class.get();
					int TmpImgIndex_Weapon = ItemSetClass * 2 + 1;
                    TmpPriceIndex = ItemSetClass + 9;
					
					UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString("ItemSetName", ItemSetClass.ToString()));
					UT_SaleRate.Text = Mng_Text.CombineString(30.0f.ToString("N0"), "%");

					if(this.PS_WeaponClass != null && this.UT_WeaponClass != null){
						// Classes 0 to 4 have their own badge animation. Higher classes reuse
						// animation 0 with an x(class+1) label, so class 6 shows x7.
						if(ItemSetClass < 5){
							this.PS_WeaponClass.PlayAnim(ItemSetClass);
							UT_WeaponClass.Text = string.Empty;
						} else {
							this.PS_WeaponClass.PlayAnim(0);
							UT_WeaponClass.Text = Mng_Text.CombineString("x", (ItemSetClass + 1).ToString());
						}
					}

					if(this.PS_ImageWeapon != null){
						int TmpImageIndex = TmpImgIndex_Weapon;
						if(RenderingEffect.instance != null){RenderingEffect.instance.SetImageWeapon(this.PS_ImageWeapon, TmpImageIndex);}
					}

					int TmpImgIndex_Armor = ItemSetClass * 2 + 1;

					if(this.PS_ArmorClass != null && this.UT_ArmorClass != null){
						if(ItemSetClass < 5){
							this.PS_ArmorClass.PlayAnim(ItemSetClass);
							UT_ArmorClass.Text = string.Empty;
						} else {
							this.PS_ArmorClass.PlayAnim(0);
							UT_ArmorClass.Text = Mng_Text.CombineString("x", (ItemSetClass + 1).ToString());
						}
					}
					
					if(this.PS_ImageArmor != null){
						int TmpImageIndex = TmpImgIndex_Armor;
						if(RenderingEffect.instance != null){RenderingEffect.instance.SetImageArmor(this.PS_ImageArmor, TmpImageIndex);}
					}
				}
				break;
		}

        UT_SaleTitle.Text = Localization.instance.Get(TmpTitle);

        UT_Price.Text = Manager_Billing.Instance.GetLocalizedPrice(TmpPriceIndex);

        if (!ShowTitle) {
			this.PS_BG.PlayAnim (TmpBG_State);
			if (this.PS_AnimLight != null) {
				for (int i = 0; i < this.PS_AnimLight.Length; i++) {
					this.PS_AnimLight [i].PlayAnim (TmpBG_State);
				}
			}

			this.StateAnimLight = 0;
			this.DeltaTimeAnimLight = 0;
			// Half the background width, truncated, bounds the light sweep. RenewTimer runs at
			// once so the timer text is filled before the first second passes.
			this.HalfWidthBackGround = (int)(PS_BG.width * 0.5f);
			this.RenewTimer ();
		} else {
			this.Hide();
		}
	}

	void FixedUpdate(){
		// During one second, each light crosses from just outside the left edge to just outside
		// the right edge, while its alpha follows sin(rate*pi) and peaks mid-sweep.
		if (this.StateAnimLight == 0) {
			this.DeltaTimeAnimLight += Time.deltaTime;

			float AnimRate = DeltaTimeAnimLight / 1.0f;
			if(AnimRate > 1.0f){
				AnimRate = 1.0f;
			}

			Vector2 TmpSize = new Vector2(this.PS_BG.width, this.PS_BG.height);
			for(int i = 0; i < this.PS_AnimLight.Length; i++){
				// With a 400-wide background and a 100-wide light, the sweep runs from x -260 to
				// 260 and passes 0 at rate 0.5.
				float StartPos = -HalfWidthBackGround - this.PS_AnimLight[i].width * 0.6f;
				float EndPos = HalfWidthBackGround + this.PS_AnimLight[i].width * 0.6f;

				Vector3 TmpPosition = this.PS_AnimLight[i].transform.localPosition;
				TmpPosition.x = Mathf.Lerp(StartPos, EndPos, AnimRate);
				this.PS_AnimLight[i].transform.localPosition = TmpPosition;


				Color TmpColor = this.PS_AnimLight[i].Color;
				TmpColor.a = Mathf.Sin(AnimRate * Mathf.PI);

				this.PS_AnimLight[i].Color = TmpColor;

				// The clip rectangle is the background's corners moved into world space, so the
				// lights are cut off outside the background.
				Rect3D TmpRect;
				TmpRect = new Rect3D();
				TmpRect.FromPoints(new Vector3(- TmpSize.x * 0.5f, TmpSize.y * 0.5f, 0),
				                         new Vector3(TmpSize.x * 0.5f, TmpSize.y * 0.5f, 0),
				                         new Vector3(- TmpSize.x * 0.5f, - TmpSize.y * 0.5f, 0));
				TmpRect.MultFast(this.PS_BG.transform.localToWorldMatrix);
				this.PS_AnimLight[i].ClippingRect = TmpRect;
			}

			if (AnimRate >= 1.0f) {
				this.StateAnimLight = 1;
				this.DeltaTimeAnimLight = 0;
			}

		} else {
			this.DeltaTimeAnimLight += Time.deltaTime;

			if (DeltaTimeAnimLight >= 1.0f) {
				this.StateAnimLight = 0;
				this.DeltaTimeAnimLight = 0;
			}
		}


		// 판매 종료까지 남은 시간 갱신
		if (this.UI_Timer.activeInHierarchy) {
			// Time accumulates only while the timer panel is active, and RenewTimer zeroes it,
			// giving one refresh per second.
			this.DeltaTime += Time.deltaTime;

			if(this.DeltaTime >= 1.0f){
				this.RenewTimer();
			}
		}
	}

	public void RenewTimer(){
		this.DeltaTime = 0;

		// With the timer hidden, the sale check is skipped, so offers 0 and 1 are not closed here.
		if (!this.UI_Timer.activeInHierarchy) {
			return;
		}

		int TmpOn = 0;
		string TmpEndTime = string.Empty;


		int TmpSelectedItemIndex = this.SelectedItemIndex.get ();
		switch (TmpSelectedItemIndex) {
		case 2:
			TmpOn = GameData.iapdata.ConsumableSet_On.get();
			TmpEndTime = GameData.iapdata.ConsumableSet_EndTime.get();
			break;
		case 3:
			TmpOn = GameData.iapdata.ItemSet_On.get();
			TmpEndTime = GameData.iapdata.ItemSet_EndTime.get();
			break;
		}
		
		bool CloseTimer = true;
		if(TmpOn > 0){
			// The end time is a yyyyMMddHHmmss string compared against the server clock. For
			// example, 1 h 5 min 9 s remaining prints 01:05:09.
			DateTime sellEndTime = DateTime.ParseExact(TmpEndTime, "yyyyMMddHHmmss", null);
			TimeSpan resultTimeSpan = sellEndTime - GameServerManager.GetCurrentServerTime();
			
			if(resultTimeSpan.TotalSeconds > 0){
				CloseTimer = false;
				String CalcTime = Mng_Text.CombineString(resultTimeSpan.Hours.ToString("00"),
				                                               ":",
				                                               resultTimeSpan.Minutes.ToString("00"),
				                                               ":",
				                                               resultTimeSpan.Seconds.ToString("00"));
				UT_Timer.Text = CalcTime;
			}
		}

		// An off flag, a lapsed end time or an index other than 2 or 3 shows an OK box with the
		// end-of-event text and hides this one.
		if (CloseTimer) {
			// 판매 시간이 끝났으니 창을 닫는다.
			Mng_MessageBox.instance.OK(Localization.instance.Get("MsgEndEvent"));
			this.Hide();
		}
	}

	void Click_BtnPurchase(){
		Purchase();
	}

	void Purchase(){
		// 상품 구입
		if (SelectedItemIndex.get () >= 0) {
			// Pos matches the price index chosen in Init, so the billed item matches the shown
			// price.
			int Pos = -1;
			switch(SelectedItemIndex.get ()){
			case 0:
				Pos = 7;
				break;
			case 1:
				Pos = 8;
				break;
			case 2:
				Pos = 6;
				break;
			case 3:
				Pos = GameData.iapdata.ItemSet_Class.get () + 9;
                break;
		    }
			if(Pos >= 0){
				// The purchase is skipped when the cheat check reports a detection or billing is
				// missing, and the box still hides with the off-click sound.
				if (!AManager.instance.DetectCheatProcess ()) {
					if (Manager_Billing.Instance != null) {
						Manager_Billing.Instance.Purchase (Pos);
					}
				}
			}
		}

		this.HideWithAudio ();
	}

	protected override void HideListener(){
		// Refreshes the lobby's wallet recommend popup, if it is showing, after this box closes.
		if (Mng_PopupInLobby.instance != null) {
			if(Mng_PopupInLobby.instance.popupWalletRecommand.gameObject.activeInHierarchy){
				Mng_PopupInLobby.instance.popupWalletRecommand.RenewAll();
			}
		}
	}
}

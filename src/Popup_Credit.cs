/*
 * Scrolls the credits text up from below the screen and closes the popup once the text has passed
 * its end. A touch stops the scroll and drags the text with the finger instead. Init picks the
 * text by language and sets the start height, end height and speed. FixedUpdate then moves the
 * text every physics step.
 */
using UnityEngine;

public class Popup_Credit : Popup_Parent {
	public GameObject		UI_Credit;
	public SimpleSprite		SS_Title;
	public UnityText		UT_Credit;
	
	Vector3					StartingPos;
	Vector3					EndingPos;
	float					Speed;
	
	bool IsTouchedLast;
	Vector3 TouchedPosLast;
	
	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
		// The top UI is hidden while the credits show and restored on hide.
		Mng_MainUI.instance.SetUITop( false );
		
		Init();
	}
	
	protected override void HideListener()
	{
		Mng_MainUI.instance.SetUITop( true );
	}
	
	public void Init()
	{
		RenderingEffect.instance.SetGameTitle( SS_Title );

		string textName = string.Empty;
		// Korean uses its own text, and every other language falls back to the English file.
		switch( Localization.instance.currentLanguage )
		{
		case Language.English:
			textName = "Credit_Eng";
			break;
		case Language.Korean:
			textName = "Credit_Kor";
			break;
		default:
			textName = "Credit_Eng";
			break;
		}

		float ScreenHeight = AManager.instance.ScreenHeight;

		// 텍스트 셋팅
		TextAsset textAsset	= Resources.Load( Mng_Text.CombineString( new string[] { "TextAsset/", textName } ), typeof( TextAsset ) ) as TextAsset;
		UT_Credit.Text	= textAsset.text;
		
		StartingPos				= UI_Credit.transform.position;
		// Starts half a screen below the centre: with a ScreenHeight of 1000, the text starts at y
		// -500.
		StartingPos.y			= ( ScreenHeight * -0.5f );
		
		EndingPos				= StartingPos;
		// The end height adds the text's offset in its parent, its laid-out height and one screen
		// height to the start.
		EndingPos.y				+= Mathf.Abs( UT_Credit.transform.localPosition.y ) + UT_Credit.unityText.preferredHeight + Screen.height;
		
		UI_Credit.transform.position = StartingPos;



		// The speed is a tenth of the screen height per second, for example 100 units per second
		// at a height of 1000. Inside FixedUpdate, Time.deltaTime returns the fixed step.
		Speed					= ScreenHeight * 0.1f;
	}

	void FixedUpdate()
	{
		bool bIsTouched			= false;
		if( Input.touchCount > 0 )
		{
			bIsTouched			= true;
		}

		if( bIsTouched == false )
		{
			// The extra 25 units let the auto-scroll pass EndingPos, which dragging cannot, so
			// only the auto-scroll closes the popup.
			if( UI_Credit.transform.position.y <= EndingPos.y + 25f )
			{
				Vector3 pos		= UI_Credit.transform.position;
				pos.y			+= Time.deltaTime * Speed;
				if( pos.y < StartingPos.y )
					pos.y		= StartingPos.y;
				UI_Credit.transform.position		= pos;
			}
			else
			{
				Mng_PopupInLobby.instance.HidePopup();
				
			}

			IsTouchedLast		= false;
		}
		else
		{
			Vector2	pos		= Input.GetTouch (0).position;
			// On the first touched frame only the finger position is stored. Later frames move the
			// text by the finger's change since the last frame, clamped between the start and end
			// heights.
			if( IsTouchedLast )
			{
				float DefPos		=  pos.y - TouchedPosLast.y;

				Vector3 oudPos		= UI_Credit.transform.position;
				oudPos.y		+= DefPos;
				if( oudPos.y < StartingPos.y )
					oudPos.y		= StartingPos.y;
				else if( oudPos.y > EndingPos.y )
					oudPos.y		= EndingPos.y;
				
				UI_Credit.transform.position		= oudPos;
			}
			
			TouchedPosLast		= pos;
			IsTouchedLast		= true;
		}
	}
}

/*
 * Shows text only through the UI Text label, hiding the sprite label at Start and on every
 * SetText. Text set this way is stored upper-cased, and Color reads and writes the UI label alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour
{
	#region Public Variables
	public Text Lbl_Text;
	public SpriteText Lbl_Sprite;
	#endregion
	
	#region MonoBehaviour Functions
	void Start()
	{
		RenewUI();	
	}
	#endregion
	
	#region property
	public string Text    // the property
	{
	  get
	  { 
		return Lbl_Text.text;
	  }
	  
	  set
	  { 
		SetText(value);
	  }
	}
	
	public void SetText(string TmpStr)
	{
		RenewUI();
		
		string TmpStrUpperCase = TmpStr.ToUpper();
		Lbl_Text.text = TmpStrUpperCase;
	}

	public Color Color    // the property
	{
	  get
	  { 
		return Lbl_Text.color;
	  }
	  
	  set
	  { 
		Lbl_Text.color = value;
	  }
	}
	#endregion
	
	public void RenewUI()
	{
		Lbl_Sprite.gameObject.SetActive(false);
		Lbl_Text.gameObject.SetActive(true);
	}
}

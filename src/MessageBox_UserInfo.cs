/*
 * Shows another player's face image, name, country flag and country name. When the country is
 * known, the image and flag are laid out side by side; otherwise the image is centred alone.
 */
using UnityEngine;

public class MessageBox_UserInfo : MessageBox_Parent {
    public PackedSprite PS_Image;
    public PackedSprite PS_Flag;
    public UnityText UT_Name;
    public UnityText UT_FlagName;

    // Use this for initialization
    public void Init (UserInStage userinstage) {
        this.InitPopupParent();

        AManager.instance.CreateBlock(this.transform, 0.9f);

        // The image, flag and name are filled only when their fields are assigned.
        if (this.PS_Image != null)
        {
            RenderingEffect.instance.SetUserImage(this.PS_Image, userinstage.faceID, "-", userinstage.characterIndex, 128, true);
        }
        if (this.PS_Flag != null)
        {
            RenderingEffect.instance.SetFlag(this.PS_Flag, userinstage.country);
        }
        if (this.UT_Name != null)
        {
            this.UT_Name.Text = userinstage.playerName;
        }

        // A null, empty, "-" or "none" country counts as unknown, and the country label then keeps
        // its existing text.
        if (this.UT_FlagName != null && 
            !string.IsNullOrEmpty(userinstage.country) && !string.Equals(userinstage.country, "-") &&
            !string.Equals(userinstage.country, "none"))
        {
            this.UT_FlagName.Text = Mng_Text.GetCountryName(userinstage.country);
        }
        // For an unknown country, the flag is hidden and the image is centred at x 0. Otherwise
        // the image moves to x -80 and the flag to x 80, keeping y and z.
        if(string.IsNullOrEmpty(userinstage.country) || string.Equals(userinstage.country, "-") ||
            string.Equals(userinstage.country, "none"))
        {
            this.PS_Flag.gameObject.SetActive(false);
            Vector3 TmpPos = this.PS_Image.transform.localPosition;
            TmpPos.x = 0;
            this.PS_Image.transform.localPosition = TmpPos;
        }
        else
        {
            this.PS_Flag.gameObject.SetActive(true);
            Vector3 TmpPos = this.PS_Image.transform.localPosition;
            TmpPos.x = -80;
            this.PS_Image.transform.localPosition = TmpPos;

            TmpPos = this.PS_Flag.transform.localPosition;
            TmpPos.x = 80;
            this.PS_Flag.transform.localPosition = TmpPos;
        }
    }

    void Click_BtnOK () {
		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.Click_BtnOn);
        this.Hide();
	}
}

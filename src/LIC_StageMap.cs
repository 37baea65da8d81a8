/*
 * Fills one episode card on the stage map. It sets the localized episode name and writes the
 * episode index into the button object's name. A star count and progress bar are shown only for
 * playable episodes, and a boss background texture is loaded by episode. RenewBlockAlpha fades the
 * block overlay separately.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;

public class LIC_StageMap : MonoBehaviour
{
    public GameObject Btn_BG;
	public PackedSprite PS_Block;
	public UnityText UT_EpisodeName;
	public PackedSprite PS_Silhouette;
	public PackedSprite PS_BG;
	
	public GameObject UI_Progress;
	public UIProgressBar Prg_Rate;
	public UnityText UT_StarCount;

    public void Renew(int EpisodeIndex, int CurrentStarCount, int MaxStarCount, float PrgRate, bool CanPlay)
    {
        if (UT_EpisodeName != null)
        {                        
            UT_EpisodeName.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] {"EpisodeName", EpisodeIndex.ToString()}));
        }
		
        if (Btn_BG != null)
        {
            // The button object's name becomes the episode index, for example "3" for episode 3.
            Btn_BG.name = EpisodeIndex.ToString();
        }

		// Unplayable episodes hide the whole progress group, so the star text and bar values are
		// left untouched.
		if(CanPlay)
		{
			UI_Progress.SetActive(true);

			if(UT_StarCount != null)
			{
				UT_StarCount.Text = Mng_Text.CombineString(new string[]{CurrentStarCount.ToString()
					, "/"
					, MaxStarCount.ToString()});
			}

			if(Prg_Rate != null)
			{
				Prg_Rate.Value = PrgRate;
			}
		}
        else
        {
            UI_Progress.SetActive(false);
        }

        if (PS_BG != null)
        {
            PS_BG.gameObject.SetActive(true);
            string TextureKeyname = Mng_Text.CombineString(new string[] { "Boss_", EpisodeIndex.ToString() });

            // When IsBlackBlood is set, episodes 0 to 2 use a "_Black" key, so episode 1 loads
            // "Boss_1_Black". Other episodes keep "Boss_" plus their index.
            if (AManager.IsBlackBlood)
            {
                switch (EpisodeIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                        TextureKeyname = Mng_Text.CombineString(new string[] { TextureKeyname, "_Black" });
                        break;
                    default:
                        break;
                }
            }
            Manager_Resources.instance.SetTexture(PS_BG, "texture_default", TextureKeyname);
        } 
    }

	public void RenewBlockAlpha(float TmpAlpha)
	{
        // Color is a struct, so it is copied, its alpha is changed, and it is assigned back to the
        // sprite.
        Color TmpColor = PS_Block.Color;
        TmpColor.a = TmpAlpha;
		PS_Block.Color = TmpColor;
	}
}

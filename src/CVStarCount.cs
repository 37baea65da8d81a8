/*
 * Works out how many stars a player needs before an episode can be played: a fraction of that
 * episode's stage count, which rises with the episode and stops rising at 90%.
 */
using Procurios.Public;
using UnityEngine;

public static class CVStarCount
{
	public static int GetNeedStarCountToPlayEpisode(int EpisodeIndex) {
		float Rate = 0.0f;
		switch(EpisodeIndex) {
			case 0:		// 필요 별/스테이지 60%
				Rate = 0.60f;
				break;
			case 1:		// 70%
				Rate = 0.70f;
				break;
			case 2:		// 80%
				Rate = 0.80f;
				break;
			case 3:		// 90%
				Rate = 0.90f;
				break;
			case 4: Rate = 0.90f; break;
			case 5: Rate = 0.90f; break;
			case 6: Rate = 0.90f; break;
			case 7: Rate = 0.90f; break;
			case 8: Rate = 0.90f; break;
			case 9: Rate = 0.90f; break;
			case 10: Rate = 0.90f; break;
			case 11: Rate = 0.90f; break;
		}
		// Truncates toward zero. For example, 10 stages in episode 0 give 10 × 0.60 = 6. An index
		// outside 0–11 leaves Rate at 0, so the result is 0.
		int v = (int)((float)(CV.GetCountOfStage(EpisodeIndex) * 1) * Rate);
		return v;
	}
}

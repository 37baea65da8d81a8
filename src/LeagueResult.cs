/// <summary>
/// Holds one league result's reward, rank text, score, match counts and shot counts for
/// Popup_LeagueResult to display.
/// </summary>
public class LeagueResult
{
	public	SInt			RewardCash;
	public	string			strRank;
	public	int				MyScore;

	public	int				PlayCount;
	public	int				WinCount;
	public	int				LeaguePointGet;
	public	int				LeaguePointLose;

	public	uint			FireCount;
	public	uint			ValidCount;
	public	uint			HeadCount;
}

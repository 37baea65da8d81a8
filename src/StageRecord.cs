/// <summary>
/// The saved result of one campaign stage: which of its three quests (CVStageQuest.GetQuest,
/// slot 0 is always Clear) have been achieved. A quest value above 0 means achieved, and each
/// achieved quest is one star. An index of -1 marks a placeholder that stands for no record.
/// </summary>
public class StageRecord
{
	public int EpisodeIndex;
	public int StageIndex;

	public int Quest0;
	public int Quest1;
	public int Quest2;

	public StageRecord(int episodeIndex, int stageIndex)
	{
		EpisodeIndex = episodeIndex;
		StageIndex = stageIndex;
		Quest0 = 0;
		Quest1 = 0;
		Quest2 = 0;
	}

	/// <summary>
	/// Stars earned on this stage: the number of achieved quests, 0 to 3.
	/// </summary>
	public int GetStarCount()
	{
		int count = 0;
		if (Quest0 > 0) count++;
		if (Quest1 > 0) count++;
		if (Quest2 > 0) count++;
		return count;
	}
}

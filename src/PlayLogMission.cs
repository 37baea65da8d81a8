/// <summary>
/// Adds mission data to the play log: stage position, clear state, tries, three star values,
/// waste-time rates and damage; inherited Copy leaves these untouched.
/// </summary>
public class PlayLogMission : PlayLog
{
    public int EpisodeIndex;
    public int StageIndex;
    public int GoalType;
    public int IsClear;
    public int FirstClear;
    public int TryCount;
    public int Star0;
    public int Star1;
    public int Star2;
    public float WasteTimeRateDemandSpec;
    public float WasteTimeRateMySpec;
    public float DamageMyPlayer;
    public float DamageOtherPlayer;
    public float DamageMyTeam;
}

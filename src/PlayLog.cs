/// <summary>
/// Holds one play's statistics as integer fields: level, times, fire counts, health and three item
/// values. Copy overwrites each of them from the given log; a null argument throws, and fields
/// added by subclasses such as PlayLogMission are not copied.
/// </summary>
public class PlayLog
{
	public int Level;
    public int TimeTotal;
    public int TimePlay;
    public int TimeWaste;
    public int FireCountTotal;
    public int FireCountValid;
    public int FireCountHead;
    public int Health_Max;
    public int Health_Current;
    public int Item0;
    public int Item1;
    public int Item2;


    public void Copy(PlayLog playlog)
    {
        this.Level = playlog.Level;
        this.TimeTotal = playlog.TimeTotal;
        this.TimePlay = playlog.TimePlay;
        this.TimeWaste = playlog.TimeWaste;
        this.FireCountTotal = playlog.FireCountTotal;
        this.FireCountValid = playlog.FireCountValid;
        this.FireCountHead = playlog.FireCountHead;
        this.Health_Max = playlog.Health_Max;
        this.Health_Current = playlog.Health_Current;
        this.Item0 = playlog.Item0;
        this.Item1 = playlog.Item1;
        this.Item2 = playlog.Item2;
    }
}

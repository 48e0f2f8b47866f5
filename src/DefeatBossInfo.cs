/// <summary>
/// One boss met in a flight-mode run, kept in GameDataStaticMgr.MeetBossList for the result map.
/// AssessStar is 1 to 3 for a defeated boss (3 the fastest) and 0 for one that got away;
/// DieInBoss is set when the player died in that battle.
/// </summary>
public class DefeatBossInfo
{
    public uint BossID = 0;
    public int AssessStar = 0;
    public bool DieInBoss = false;
}

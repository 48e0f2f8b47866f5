/// <summary>
/// A minion of a boss (an armed locomotive or an oil can); mobType tells them apart in the
/// statistics of hits the player takes.
/// </summary>
public class dfEnemyBossMob : dfEnemyMecha
{
    public enum MobType
    {
        EMT_ArmedLocomotive = 0,
        EMT_OilCan,
    }

    public MobType mobType = MobType.EMT_ArmedLocomotive;
}

/// <summary>
/// A treasure mecha of an award event. Shot down, or blown up by the player's self bomb, it drops
/// its items like any enemy mecha; the nuclear bomb destroys it outright (DestroyByOther) with no
/// drop.
/// </summary>
public class dfAwardMecha : dfEnemyMecha
{
}

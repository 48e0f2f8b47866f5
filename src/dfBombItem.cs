/// <summary>
/// Runs the base pickup handling, then returns the item to its pool.
/// </summary>
public class dfBombItem : dfRanMovePickItem
{
    public override void PickedupByPlayer()
    {
        base.PickedupByPlayer();

        this.Recycle();
    }
}

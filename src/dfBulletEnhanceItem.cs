/*
 * Runs the base pickup handling and then recycles itself, carrying an enhancement level that
 * starts at 1 and is kept in an IntCrypto.
 */
using UnityEngine;

public class dfBulletEnhanceItem : dfRanMovePickItem
{
    private IntCrypto enhanceLev = new IntCrypto(1);

    public override void PickedupByPlayer()
    {
        base.PickedupByPlayer();

        this.Recycle();
    }

    public int ENHANCELEV
    {
        get { return enhanceLev.Value; }
        set { enhanceLev.Value = value; }
    }
}

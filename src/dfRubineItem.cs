/*
 * A pickup that hides itself and raises both the current and total red ruby counts when collected.
 */
using UnityEngine;

public class dfRubineItem : dfPickupItem
{
    public override void PickedUpDataDeal()
    {
        CachedGO.SetActiveRecursively(false);
        GameDataStaticMgr.RedRubyNum.Value++;
        GameDataStaticMgr.TotalRedRubyNum.Value++;
        base.PickedUpDataDeal();
    }
}

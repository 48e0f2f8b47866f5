/*
 * Runs the base pickup data handling, then activates the buffer named by ItemBufferID unless it is
 * EBT_NONE. The second argument is false only for the ghost buffer.
 */
using UnityEngine;

public class dfNormalBufferItem : dfPickupItem
{
    public EBufferType  ItemBufferID = EBufferType.EBT_NONE;

    public override void PickedUpDataDeal()
    {
        base.PickedUpDataDeal();
        if (ItemBufferID != EBufferType.EBT_NONE)
        {
            ssGameWorld.Instance.BufferMgr.ActiveBuffer(ItemBufferID,
                                                        ItemBufferID != EBufferType.EBT_GHOST,
                                                        false
                                                        );
        }
    }
}

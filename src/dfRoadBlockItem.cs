/*
 * A road block the player runs into. The player's defences either absorb it or the vehicle takes a
 * front hit, and only undefended touches add to RoadBlockNum. It sweeps against Mecha and Stone.
 */
using UnityEngine;

public class dfRoadBlockItem : dfPickupItem
{
    BoolCrypto bDefend = new BoolCrypto(false);
    protected override EColliderGroup MoveSweepGroupMask
    {
        get
        {
            return EColliderGroup.Mecha | EColliderGroup.Stone;
        }
    }
    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        base.ProcessHit(Index, hitTarget, ref distance, face);
        return true;
    }
    public override void PickedupByPlayer()
    {
        // bDefend must be set before base.PickedupByPlayer, which calls PickedUpDataDeal and reads
        // it there.
        bDefend.Value = false;
        if (ssPlayerVehicle.Instance)
        {
            ssPlayerVehicle player = ssPlayerVehicle.Instance;
            if (player.CanDefendNegativeAttack())
            {
                bDefend.Value = true;
                if (player.GhostMode)
                {
                    // In ghost mode the method returns early, so there is no data update, sound,
                    // effect or recycle.
                    return;
                }
                // No2Mode, a shield, collision being off or possessing an NPC counts as defended
                // at no cost. Otherwise the anti-collision buffer is used up first, or else the
                // energy protection.
                if (player.No2Mode || player.bHasShield || !player.EnableCollision || player.PossessData.bPossessNPC)
                {
                }
                else if (player.BeProtectedState)
                {
                    ssGameWorld.Instance.BufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
                }
                else if (player.CanUseEnergyProtected())
                {
                    player.UseEnergyEnergyProtected();
                }
            }
            else
            {
                ssPlayerVehicle.Instance.PlayerVehicleFrontHit();
                bDefend.Value = false;//防护机甲已坏时不再阻挡另外的碰撞
            }
        }

        base.PickedupByPlayer();
    }
    public void PickedUpByNpc(ssNPCVehicle _npc)
    {
    }
    public override void PickedUpDataDeal()
    {
        if (!bDefend.Value)
        {
            GameDataStaticMgr.RoadBlockNum.Value++;
        }

        base.PickedUpDataDeal();
    }
}

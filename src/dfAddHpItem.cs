/*
 * Collecting this item refills the player's gas by a configured percentage, but only when the
 * player has not died in the boss battle and the config is present. It logs the gained amount to
 * game statistics and returns the item to its pool in every case.
 */
using UnityEngine;


public class dfAddHpItem : dfAttackBossItem
{
    public override void PickedupByPlayer()
    {
        if (!ssPlayerVehicle.Instance.HasDieInBossBattle && mAttackItemCfg != null && mAttackItemCfg.dwAddHP > 0)
        {
            // dwAddHP is a percentage: a value of 25 becomes 0.25, and the logged delta is that
            // fraction times MaxFuelTankCapacity.
            float adjustAddHp = ((float)mAttackItemCfg.dwAddHP) * 0.01f;
            ssPlayerVehicle.Instance.AddGas(adjustAddHp, true);
            float delta_value = adjustAddHp * ssPlayerVehicle.Instance.MaxFuelTankCapacity;
            GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_PICK_GAS_ITEM, delta_value);
            GameDataStaticMgr.AddItemEffectInfo(EBufferType.EBT_HP_RECOVERY, 0.0f, (int)(delta_value * 1000.0f), 0);
            GameDataStaticMgr.AddPickRandomBox(EBufferType.EBT_HP_RECOVERY);
        }

        this.Recycle();
        
        return;
    }
}

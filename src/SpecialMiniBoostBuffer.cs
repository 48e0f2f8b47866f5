/*
 * Mini-boost variant that also turns on nitro mode and the shield flag while active and clears
 * both when it stops. When start-game parameters exist, its acceleration is read from them,
 * dividing the configured force by 1000, so 2500 becomes 2.5.
 */
using System;
using UnityEngine;
using Protocol;

public class SpecialMiniBoostBuffer : MiniBoostBuffer 
{
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
    {
        if (PlayerInfo.StartGameDataParam != null)
        {
            miniBoostAccel = (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwSpecialMiniBoostForce / 1000;
        }
        if (!BActive && EnableEffect)
        {
            TheVehicle.No2Mode = true;
            TheVehicle.bHasShield = true;
        }
        
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
        MenuComponent<MenuInGame>.Instance.SetFingerSlider();
    }

    public override void StopEffects()
    {
        if (BActive && Target != null && EnableEffect)
        {
            Target.No2Mode = false;
            Target.bHasShield = false;
        }
        base.StopEffects();
    }
    public override EBufferType Type
    {
        get { return EBufferType.EBT_SPECIAL_MINIBOOST; }
    }
}

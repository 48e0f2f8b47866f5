/*
 * Boost buffer giving a constant acceleration of 5 at any speed. Starting and stopping it raises
 * and lowers the main camera's Boom count, which pulls the camera back. Update ends the boost on a
 * collision, when forward speed comes within 1 of max speed, or when gas runs out, and then
 * refreshes the in-game menu. On stop it records the elapsed time and the cars destroyed since the
 * buffer's snapshot.
 */
using System;
using UnityEngine;
using Protocol;



public class TurboBuffer : BufferItem
{
    float Acceleration = 5f;
    public override EBufferType Type
    {
        get { return EBufferType.EBT_TURBO; }
    }

    public override float GetAcceleration(float fCurrentSpeed)
    {
        return Acceleration;
    }

    protected override void Update()
    {
        base.Update();
        if (BActive && (Target.HasCollision || Target.Velocity.z > Target.MaxSpeed - 1f) || !Target.HasGas)
        {
            StopEffects();
			MenuComponent<MenuInGame>.Refresh();
        }
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
    {
        AccumTime = 0;

        if (mEnableEffect.Value && !BActive)
        {
            ssMainCamera.Instance.Boom(Acceleration, true);
        }

        base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
    }

    public override void StopEffects()
    {
        if (mEnableEffect.Value && BActive)
        {
            ssMainCamera.Instance.Boom(Acceleration, false);
            if (GameDataStaticMgr.Instance != null)
            {
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum, 0);
            }
        }
        base.StopEffects();
    }
}

/*
 * Runs the big boost. On the first activation it puts the vehicle into nitro mode with a shield
 * and starts the in-game menu's boost display and the camera boost effect. The buffer life is
 * refreshed on every call. The visual effect is staged by timers: a one-second wait, then a
 * pre-play effect and shake for nomralBoostEffectPlayTime, then the base effect. While active,
 * Update keeps asking the NPC manager to place boost NPCs ahead. StopEffects clears the vehicle
 * state, records statistics and clears nearby NPC cars.
 */
using UnityEngine;

public class BigBoostBuffer : BufferItem
{
	public float Acceleration = 50.0f;

	protected float AdditionLen;
	
	public GameObject PrePlayEffectTemplate;

	GameObject prePlayInst;
	
	public override	EBufferType Type { get { return EBufferType.EBT_BIGBOOST; } }
	bool m_bVehicleSkil;

	public float sqrCreateDistance = 40000f;


	protected override void Start()
	{
		base.Start();
		DecorationLayer = LayerMask.NameToLayer("Decoration");
	}
	
	public float nomralBoostEffectPlayTime = 0.667f;

	/// <summary>
	/// CancelInvoke drops pending steps, so a retrigger restarts the sequence. With the defaults
	/// the base effect appears 1.667 seconds after this call, and with EnableEffect off nothing is
	/// scheduled.
	/// </summary>
	protected override void PrepareAndPlayRealEffect()
	{
		if (!prePlayInst)
		{
			prePlayInst = ssGameWorld.Clone(PrePlayEffectTemplate, Target.meshWithAnimTrans);
			prePlayInst.SetActiveRecursively(false);
		}
		
		if (EnableEffect)
		{
			ssGameWorld.Instance.uiBufferAdded.BigBoostAct = true;
			MiniBoostBuffer miniBoostBuffer = BufferMgr.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer;
            miniBoostBuffer.DisableCoolDown = true;
			CancelInvoke();
			Invoke("SecondEffect", 1.0f);
		}
	}

	void SecondEffect ()
	{
		CancelInvoke();
		prePlayInst.SetActiveRecursively(true);
		GameWorld.PlayCamShake(true, "Boost_PreShake", 1.0f);

		Invoke("DelayPlayBaseEffect", nomralBoostEffectPlayTime);
	}
	
	void DelayPlayBaseEffect()
	{
		prePlayInst.SetActiveRecursively(false);
		base.PrepareAndPlayRealEffect();
		// In protect-eye mode, children on the Decoration layer under the first child of the first
		// effect instance are hidden.
		if(ssUtil.UseProtectEyeMode() && EffectInsts[0] != null)
		{
			Transform smokeTransform = EffectInsts[0].transform.GetChild(0);
			int c = smokeTransform.GetChildCount();
			for(int i=0; i<c; ++i)
			{
				GameObject go = smokeTransform.GetChild(i).gameObject;
				if(go.layer == DecorationLayer)
				{
					go.SetActiveRecursively(false);
				}
			}
		}
		
		ssGameWorld.Instance.PlayCamShake(true, "Boost_Shake", 0.4f);
	}

	public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		m_bVehicleSkil = byVehicleSkill;
		CancelInvoke();
		uiScoAdded.IsNO2 = true;
		if (!BActive)
		{
			TheVehicle.No2Mode = true;
			TheVehicle.bHasShield = true;
			lastTileZ = 0;
			
			if ( EnableEffect && MenuComponent<MenuInGame>.HasInstance)
			{
				MenuComponent<MenuInGame>.Instance.StartBigBoost(false, byVehicleSkill);
				AccumTime = 0;
			}
			
			GameWorld.ActiveCameraBoostEffect(true, true);
			
			base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
			
			if(GameDataStaticMgr.Instance  != null)
			{
				bufferGain.No2DestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum;
			}
		}

		// This runs on every call, so retriggering while active resets the remaining life without
		// repeating the setup above.
		if (bufferLife == null || bufferLife.Value < 0f)
		{
			BufferLife = BufferDuration;
		}
		else
		{
			BufferLife = bufferLife.Value;
		}
	}

	public void ReduceBufferLife(float delta)
	{
		// The sign of delta is ignored: both 0.5 and -0.5 shorten the life by 0.5.
		BufferLife -= Mathf.Abs(delta);
	}

	protected override void StopOnlyEffect()
	{
		CancelInvoke();
		prePlayInst.SetActiveRecursively(false);
		base.StopOnlyEffect();
	}
	
	public override void StopEffects()
	{
		uiScoAdded.IsNO2 = false;
		if (BActive)
		{
			Target.No2Mode = false;
            Target.bHasShield = false;
			RecordBufferData();
			
			// Say goodbye. 
			if (EnableEffect)
			{
				ssPlayerVehicle.Instance.ClearNearNpcCar(1f);
			}
		}
		
		base.StopEffects();
		GameWorld.PlayCamShake(false, "Boost_Shake", 0.4f);
		GameWorld.ActiveCameraBoostEffect(false, false);
		ssGameWorld.Instance.uiBufferAdded.BigBoostAct = false;
	}
	
	protected virtual void RecordBufferData()
	{
		if(GameDataStaticMgr.Instance != null && EnableEffect)
		{
			// Counts cars destroyed in nitro mode during this boost: the current count minus the
			// snapshot taken in PlayEffects.
			GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum  - bufferGain.No2DestroyCarNum, 0);
			if(m_bVehicleSkil)
			{
				int passSt = ssPlayerVehicle.Instance.PassedGasStationCount;
				GameDataStaticMgr.AddDeadBoostInfo(AccumTime, passSt);
			}
			
		}
	}
	
	Vector3		lastNPCWorldPos;
	int DecorationLayer;
	float		lastTileZ = 0;
	
	protected override void Update()
	{
		base.Update();		
		if (BActive)
		{
			float npcDistance = 0;
			// Once a tile position is tracked, the distance to the last NPC is the world distance
			// scaled by 1.3. Before that it is the z gap.
			if (lastTileZ > 0)
			{
				npcDistance = Vector3.Magnitude(lastNPCWorldPos - Target.selfTransform.position) * 1.3f;
			}
			else
			{
				npcDistance = lastNPCPos - Target.Position.z;
			}
			
			float maxBossotDist = npcMgr.boostCfg.MaxBoostDistance;
			if (GameWorld.IsUsingCameraA)
			{
				maxBossotDist = npcMgr.boostCfg.MaxCameraADistance;
			}
			
			GameWorld.ModifyCameraEffectPos(Target.Position.x);
			// NPCs are placed only within the distance still coverable before life ends, less 0.2
			// seconds: BufferLife 2.2 at speed 50 allows 100. Placement is also capped by the
			// boost config and blocked during rock fall.
			if ((npcDistance < ((BufferLife-.2f) * Target.Velocity.z)) && npcDistance < maxBossotDist && !ssPlayerVehicle.InRockFallMode)
			{
				npcMgr.UpdateBoostNPC(ref lastNPCPos, ref lastTileZ, Target, ref lastNPCWorldPos);
			}
			
		}
	}

	public override float GetAcceleration(float fCurrentSpeed)
	{
		if (PlayerInfo.StartGameDataParam != null)
		{
			if (Type == EBufferType.EBT_SUPER_NITRO)
			{
				// Forces come from the start data in thousandths, so 50000 gives 50. Without start
				// data the inspector Acceleration is used.
				return PlayerInfo.StartGameDataParam.stVehicleParam.dwSuperNitroForce / 1000.0f;
			}
			else
			{
				return PlayerInfo.StartGameDataParam.stVehicleParam.dwBigBoostForce / 1000.0f;
			}
		}

		return Acceleration;
	}
}

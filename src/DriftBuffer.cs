/*
 * Runs the drift state, which grants No2Mode and a shield, followed by a short judge window in
 * which an upward swipe triggers a special mini boost. PlayEffects sets the flags, snapshots the
 * destroyed-car count and opens a long window (999 s). During the drift, a swipe only records
 * lastJudgeTime and closes the window. DriftStopEffects then either fires the mini boost at once
 * (swipe less than MinBoostBeginCheckTime ago), ends directly (mini boost already triggered), or
 * marks the buff inactive and reopens the window for MaxBoostJudgeTime. In that open window,
 * Update fires the boost on a swipe, or clears the flags and hides the object when the window
 * expires.
 */
using UnityEngine;

public class DriftBuffer : BufferItem 
{
	public float	MaxBoostJudgeTime = 0.8f;
	public float	MinBoostBeginCheckTime = 0.2f;
	
	private float	boostJudgeRestTime;
	private float	lastJudgeTime;

	private BoolCrypto	hasTriggerMiniBoost = new BoolCrypto(false);
	
	public override EBufferType	Type 
	{
		get { return EBufferType.EBT_DRIFT; }
	}
	
	protected override void Start()
	{
		base.Start();
		// With auto-close off, the base Update does not hide the inactive object while the window
		// after the drift is still open.
		AutoCloseEffect = false;
	}

	protected override void Update()
	{
		if(boostJudgeRestTime > 0 && EnableEffect)
		{
			boostJudgeRestTime -= Time.deltaTime;
			
			if (Input.touchCount >= 1)
			{
				foreach (Touch oneTouch in Input.touches)
				{
					Vector2 deltaPosition = oneTouch.deltaPosition;
					// A moving touch whose upward delta is above 15 pixels counts as the boost
					// swipe.
					if (oneTouch.phase == TouchPhase.Moved && deltaPosition.y > 15f)
					{
                     	// This happens only in the window after the drift. During the drift
                     	// itself, the swipe just closes the window and stamps the time.
                     	if (BActive == false)
                        {
                            //如果还没有激活状态，则试图激活一个短加速Buff
							ssGameWorld.Instance.BufferMgr.ActiveBuffer(EBufferType.EBT_SPECIAL_MINIBOOST, ssPlayerVehicle.Instance, ssPlayerVehicle.Instance.selfTransform.position, true, false, -1f);	
							boostJudgeRestTime =0.0f;
							hasTriggerMiniBoost.Value = true;
                        }
   
						boostJudgeRestTime = 0.0f;
						lastJudgeTime = Time.time;
						break;
					}
				}
			}
			
			// When the window closes with the buff inactive, the drift is recorded and ends here
			// instead of in StopEffects.
			if(boostJudgeRestTime <= 0 && BActive == false)
			{
				//自动退出状态
				
				if(GameDataStaticMgr.Instance != null && EnableEffect)
				{
					// The stat is the number of cars destroyed in No2 mode since the snapshot
					// taken in PlayEffects.
					GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
				}
				
				StopOnlyEffect();
				(Target as ssPlayerVehicle).No2Mode = false;
				(Target as ssPlayerVehicle).bHasShield = false;
				
				BActive = false;
				gameObject.SetActiveRecursively(false);
			}
		}
		
		base.Update();
	}
	
	
	//刚切换就要进入boost judge状态
	public override void PlayEffects (ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		// The flags and the snapshot are set only on the first enabled activation.
		if(BActive == false && EnableEffect)
		{
			(TheVehicle as ssPlayerVehicle).No2Mode = true;
			(TheVehicle as ssPlayerVehicle).bHasShield = true;
			
			if(GameDataStaticMgr.Instance != null)
			{
				bufferGain.No2DestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum;
			}
			
			hasTriggerMiniBoost.Value = false;		
			
		}
		
		base.PlayEffects(TheVehicle, eventPos, bufferLife,byVehicleSkill);
		
		if(EnableEffect)
		{
			AccumTime = 0;
			((ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST)) as MiniBoostBuffer).DisableCoolDown = true;
			// A window of 999 s keeps swipes counted for the whole drift.
			boostJudgeRestTime = 999f;
		}
	}
	
	/// <summary>
	/// Drifts the stop effects.
	/// </summary>
	public void DriftStopEffects()
	{
		ssLogger.Log("DriftStopEffects EnableEffect =" + EnableEffect + " BActive = " + BActive);
		
		if(EnableEffect == false)
		{
			//这种情况下，用默认处理即可，只是会多产生些音效
			base.StopEffects();
			return;
		}
			
		if(BActive && EnableEffect && hasTriggerMiniBoost.Value)
		{	
			boostJudgeRestTime = 0.0f;
			
			if(Target != null)
			{
				(Target as ssPlayerVehicle).No2Mode = false;
				(Target as ssPlayerVehicle).bHasShield = false;
			}
			
			if(GameDataStaticMgr.Instance != null)
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
			}
			
			base.StopEffects();
			return;
		}
		
		// Example: a swipe at 10.00 s and a drift end at 10.15 s is under the 0.2 s limit, so the
		// boost fires now. A drift end at 10.50 s instead opens a 0.8 s window.
		if( (Time.time - lastJudgeTime) < MinBoostBeginCheckTime )
		{
			boostJudgeRestTime = 0.0f;
			hasTriggerMiniBoost.Value = true;
			ssGameWorld.Instance.BufferMgr.ActiveBuffer(EBufferType.EBT_SPECIAL_MINIBOOST, ssPlayerVehicle.Instance, ssPlayerVehicle.Instance.selfTransform.position, true, false, -1f);
			
			if(Target != null)
			{
				if(GameDataStaticMgr.Instance != null && EnableEffect)
				{
					GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
				}
				
				(Target as ssPlayerVehicle).No2Mode = false;
				(Target as ssPlayerVehicle).bHasShield = false;	
			}
			
			base.StopEffects();
		}
		else
		{
			boostJudgeRestTime = MaxBoostJudgeTime;			
		}
		
		// The object stays visible here. Update finishes the window and hides it.
		BActive = false;
		BufferLife = 0.0f;
	}
	
	public override void StopEffects ()
	{
		ssLogger.Log("StopDriftBuffer EnableEffect =" + EnableEffect + " BActive = " + BActive);
		
		if(EnableEffect == false)
		{
			//这种情况下，用默认处理即可，只是会多产生些音效
			base.StopEffects();
			return;
		}		
		
		// The object can be visible while the buff is inactive during the judge window, so both
		// states trigger cleanup and recording.
		if(BActive || gameObject.active)
		{
			//很遗憾，在boost过程中就失败了
			if(EnableEffect)
			{
				boostJudgeRestTime = 0.0f;
				if(Target != null)
				{
					(Target as ssPlayerVehicle).No2Mode = false;
					(Target as ssPlayerVehicle).bHasShield = false;				
				}
				
				if(GameDataStaticMgr.Instance != null && EnableEffect) 
				{
					GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
				}
			}
		}
	
		base.StopEffects();
	}
}

/*
 * While active, a coroutine repeatedly flashes the bomb effect, shakes the camera and fires an
 * energy bomb of Radius around the player every Interval. A call while already active and enabled
 * only refreshes the radius and the life (set directly, not maximised) and returns without
 * restarting the loop. StopOnlyEffect ends the loop, so the bombs also stop when the visuals end
 * before the buff does.
 */
using UnityEngine;
using System.Collections;

public class EnergyBombBuffer : BufferItem 
{
	//增加爆炸特效显示
	public GameObject	BombEffectTemplate;
	public string	BombEffectSocketName;
	
	public float	Radius = 20.0f;
	public float	Interval = 1.0f;
	
	public bool bHasShield;
	
	private GameObject	BombEffectInst;
	
	public override EBufferType	Type 
	{
		get { return EBufferType.EBT_ENERGY_BOMB; }
	}
	
	public override void PlayEffects (ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		if(mEnableEffect.Value == true && BActive == true)
		{
			if(GameDataStaticMgr.Instance != null)
			{
				bufferGain.EnergyBombDestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.EnergyBombDestroyCarNum;
			}
			
			if( PlayerInfo.StartGameDataParam != null )
			{
				// The radius field is divided by 1000. Example: 20000 gives 20.0.
				Radius = PlayerInfo.StartGameDataParam.stVehicleParam.wEnergyBombRadius / 1000.0f;
			}
			
			if(bufferLife == null || bufferLife.Value < 0)
			{
				BufferLife = BufferDuration;
			}
			else
			{
				BufferLife = bufferLife.Value;
			}
			
			return ;
		}
		
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);

		// The bomb effect is cloned once under its socket, or under the root transform, and starts
		// hidden.
		if(BombEffectInst == null)
		{
			Transform	localSocket = Target.selfTransform.Find(BombEffectSocketName);
			if(localSocket == null) localSocket = Target.selfTransform;
			
			BombEffectInst = ssGameWorld.Clone(BombEffectTemplate,localSocket);
			BombEffectInst.SetActiveRecursively(false);
		}
		
		if(mEnableEffect.Value) 
		{
			(ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer).DisableCoolDown = true;
			
			// Stopping first ensures that only one bomb loop runs.
			StopAllCoroutines();
			StartCoroutine(EnergyBombCourtine());
			
			ssPlayerVehicle.Instance.bHasShield = true;

			ssGameWorld.Instance.ActiveCameraBoostEffect(true, true);
			
			AccumTime = 0;
		}
	}
	
	protected override void StopOnlyEffect ()
	{
		base.StopOnlyEffect ();
		
		if(BombEffectInst != null)
		{
			BombEffectInst.SetActiveRecursively(false);
			ssGameWorld.Instance.ActiveCameraBoostEffect(false, false);
		}
		
		StopAllCoroutines();
	}

	public override void StopEffects ()
	{
		if(mEnableEffect.Value)
		{
			ssPlayerVehicle.Instance.bHasShield = false;
			
			// This is recorded before base.StopEffects, which clears BActive.
			if(GameDataStaticMgr.Instance != null && BActive) 
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.EnergyBombDestroyCarNum - bufferGain.EnergyBombDestroyCarNum);
			}
			StopAllCoroutines();
			ssPlayerVehicle.Instance.ClearNearNpcCar(1f);
		}

		base.StopEffects();
	}
	
	//-------private method----------
	private IEnumerator	EnergyBombCourtine()
	{
		while(true)
		{
			//关闭后再打开，能实现上下的效果
			BombEffectInst.SetActiveRecursively(false);
			BombEffectInst.SetActiveRecursively(true);
			
			ssGameWorld.Instance.PlayCamShake(true,"Boost_PreShake",0.5f);
			ssPlayerVehicle.Instance.FireEnergyBomb(Radius);
			// The 0.1 s floor keeps a zero or negative Interval from firing on every frame.
			yield return new WaitForSeconds(Mathf.Max(Interval,0.1f));
		}
	}
}

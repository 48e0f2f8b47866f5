/*
 * Runs a stackable boost that lights jet effects at the vehicle's jet sockets, mounts a machine
 * gun and, at the top level, grants a shield. PlayEffects builds the gun and the per-socket effect
 * clones once and raises effectLevel. Only on the first activation does it pick the level's effect
 * and acceleration, set the buffer life and start the camera boom. GetAcceleration returns the
 * stored boostAccel. StopOnlyEffect hides the visuals and calls the boom with false, and
 * StopEffects records machine-gun kills made during the boost.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccumBoostBuffer : BufferItem
{
	/// <summary>
	/// There is one entry per effect level, indexed by effectLevel. Effect holds one clone per jet
	/// socket, and bActived records whether those clones are currently shown.
	/// </summary>
	[System.Serializable]
	public class BoostEffect
	{
		public GameObject Effecttemplate;
		[System.NonSerialized, HideInInspector]
		public GameObject[]			Effect;
		[System.NonSerialized, HideInInspector]
		public	bool			bActived;
		public float ConsumeSpeed = 10;
		public float boostAccel = 1f;
	}
    public string JetSocketName = "JetSocket";
	public string GunSocketName = "GunSocket";
	public string TransGunSocketName = "TransGunSocket";
	public BoostEffect[]		boostEffects;
	public int		maxEffectLevel = 3;
	
	List<Transform>	sockets;
	public GameObject		MachineGunTemplate;
	GameObject				machineGun;
	int		effectLevel = 0;
	float	boostAccel;
	
	ssTransformVehicle transVehicle = null;
	Transform gunSocket = null;
	Transform transGunSocket = null;
	
	public override EBufferType Type { get { return EBufferType.EBT_ACCUM_BOOST; } }
	protected override void Start()
	{
		base.Start();
		if (ssPlayerVehicle.Instance.BeRobotCar)
		{
			transVehicle = (ssTransformVehicle)ssPlayerVehicle.Instance;
		}
	}
	
	/// <summary>
	/// Returns null for non-robot cars; for robot cars the cast is cached on first use.
	/// </summary>
	public ssTransformVehicle _TransVehicle
	{
		get { 
			if (transVehicle == null && ssPlayerVehicle.Instance.BeRobotCar)
			{
				transVehicle = (ssTransformVehicle)ssPlayerVehicle.Instance; 
			}

			return transVehicle; 
		}
	}
    public override float GetAcceleration(float fCurrentSpeed)
    {       

		return boostAccel;
    }
	
	public override void StopEffects()
	{
		if (EnableEffect)
		{
			player.bHasShield = false;
			
			if(GameDataStaticMgr.Instance != null && BActive)
			{
				// Kills credited to this boost are the current machine-gun count minus the
				// snapshot taken on activation: 17 now after 12 at the start reports 5.
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.MachineGunDestroyCarNum  - bufferGain.MachineGunDestroyCarNum, 0);
			}
					
		}
		
		base.StopEffects();
	}
	
	/// <summary>
	/// Shows the clones of the entry at level and hides every other entry. bActived skips entries
	/// already in the wanted state, and a level outside the array just hides them all.
	/// </summary>
	void ActiveEffect(int level)
	{
		int len = boostEffects.Length;
		for(int i=0; i<len; i++)
		{
			if (i == level)
			{
				if (!boostEffects[i].bActived && boostEffects[i].Effect != null)
				{
					int len2 = boostEffects[i].Effect.Length;
					for(int j=0; j<len2; ++j)
					{						
						if (boostEffects[i].Effect[j])
						{
							boostEffects[i].Effect[j].SetActiveRecursively(true);
						}
					}
					
					boostEffects[i].bActived = true;
				}
				continue;
			}
			
			if (boostEffects[i].bActived && boostEffects[i].Effect != null)
			{
				int len2 = boostEffects[i].Effect.Length;
				for(int j=0; j<len2; j++)
				{
					if (boostEffects[i].Effect[j])
					{
						boostEffects[i].Effect[j].SetActiveRecursively(false);
					}
				}
				boostEffects[i].bActived = false;
			}
		}
	}

	protected override void StopOnlyEffect()
	{
		int len = boostEffects.Length;
		for(int i=0; i<len; i++)
		{
			if (boostEffects[i].bActived)
			{
				int len2 = boostEffects[i].Effect.Length;
				for(int j=0; j<len2; j++)
				{
					if (boostEffects[i].Effect[j])
					{
						boostEffects[i].Effect[j].SetActiveRecursively(false);
					}
				}
				boostEffects[i].bActived = false;
			}
		}

		if (EnableEffect && BActive)
		{
			ssMainCamera.Instance.Boom(boostAccel, false);
		}

		// machineGun is created in PlayEffects, so this relies on PlayEffects having run first.
		machineGun.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(false);
	}
	public override void PlayEffects (ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		Target = TheVehicle;
		
		// The first call jumps straight to maxEffectLevel. Calls made while already active raise
		// the level by one, capped at maxEffectLevel.
		if (BActive)
		{
			if (effectLevel < maxEffectLevel)
			{
				++effectLevel;
			}
		}
		else
		{
			effectLevel = maxEffectLevel;
		}
		
		// machine gun
		if (!machineGun)
		{
			gunSocket = TheVehicle.meshWithAnimTrans.Find(GunSocketName);
			transGunSocket = TheVehicle.meshWithAnimTrans.Find(TransGunSocketName);
			machineGun = ssGameWorld.Clone(MachineGunTemplate, gunSocket);
			machineGun.SetActiveRecursively(false);
		}
		
		// find transforms of sockets
		if (sockets == null)
		{
			// Sockets and clones are built once per buffer instance, with one clone of each
			// template per socket found.
			sockets = new List<Transform>();
			player.GetSocketTransforms(ref sockets, TheVehicle.meshObjTransform, JetSocketName);
			
			int len = sockets.Count;
			if (boostEffects != null)
			{
				foreach(BoostEffect boostEffect in boostEffects)
				{
					if (boostEffect.Effecttemplate != null)
					{
						boostEffect.Effect = new GameObject[len];
						for(int i=0; i<len; ++i)
						{
							boostEffect.Effect[i]= ssGameWorld.Clone(boostEffect.Effecttemplate, sockets[i]);
							// NOTE! when parenting an object to a previously scaled one, the object is
							// scaled as well. bad idea!
							boostEffect.Effect[i].transform.localScale = sockets[i].localScale;
							boostEffect.Effect[i].SetActiveRecursively(false);
						}
						boostEffect.bActived = false;
					}
				}
			}
		}

		PlaySound(eventPos);
		// Level, acceleration, life and camera boom are only set on the first activation. Later
		// calls while active only play the sound and may raise effectLevel.
		if (mEnableEffect.Value && !BActive)
        {
			
			if(GameDataStaticMgr.Instance != null)
			{
				bufferGain.MachineGunDestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.MachineGunDestroyCarNum;
			}

            {
                MiniBoostBuffer miniBoostBuffer = ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer;
                miniBoostBuffer.DisableCoolDown = true;
            }
			
			// Shield and gun come only at the top level. For robot cars the gun is moved to the
			// socket matching the current robot state.
			if (effectLevel == maxEffectLevel)
			{
				player.bHasShield = true;
				machineGun.SetActiveRecursively(true);

				if (_TransVehicle != null)
				{
					SwitchGunSocket(transVehicle._RobotActive);
				}
			}		
			
			BEffectActive = true;
			lastNPCPos = player.selfTransform.localPosition.z + npcBeginBornPos;
			ActiveEffect(effectLevel);
			// boostEffects must hold an entry at effectLevel, so with maxEffectLevel 3 it needs at
			// least four entries.
			boostAccel = boostEffects[effectLevel].boostAccel;
			gameObject.SetActiveRecursively(true);
			if (bufferLife == null || bufferLife.Value < 0f)
			{
				BufferLife = BufferDuration;
			}
			else
			{
				BufferLife = bufferLife.Value;
			}
            ssMainCamera.Instance.Boom(boostAccel, true);
            AccumTime = 0;
        }

		BActive = true;
	}
	
	/// <summary>
	/// Reparents the gun and zeroes its local position so it sits exactly on the chosen socket.
	/// </summary>
	public void SwitchGunSocket(bool robotActive = false)
	{
		if (robotActive)
		{
			machineGun.transform.parent = transGunSocket;
			machineGun.transform.localPosition = Vector3.zero;
		}
		else
		{
			machineGun.transform.parent = gunSocket;
			machineGun.transform.localPosition = Vector3.zero;
		}
	}
}

/// <summary>
/// Nuclear bomb buff. The first activation spawns a bomb, with damage from the start data's DF mode
/// info, and every call stops the combo cooldown. On stop it reports total damage and the time
/// since the previous use, ends the bomb, and counts the use, including a separate count for boss
/// battles.
/// </summary>
public class NuclearBoomBuffer : BufferItem
{
	private dfNuclearBomb dfNuclearBoom = null;

	public override EBufferType Type { get { return EBufferType.EBT_NUCLEAR_BOOM; } }


	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		AccumTime = 0.0f;
		
		if (mEnableEffect.Value && !BActive)
		{
			int damage = 0;
			// Damage stays 0 unless start data reports DF mode info.
			if (ssPlayerInfo.Instance != null && ssPlayerInfo.Instance.StartGameDataParam != null && ssPlayerInfo.Instance.StartGameDataParam.bHasDFModeInfo > 0)
			{
				damage = (int)ssPlayerInfo.Instance.StartGameDataParam.stDFModeInfo.dwNuclearBoomDamage;
			}
			dfNuclearBoom = ssGameWorld.Instance.dfItemManager.SpawnBomb(0, damage);
		}
		
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
		ssGameWorld.Instance.BufferMgr.StopComboCoolDown();
	}

	public override void StopEffects()
	{
		if (mEnableEffect.Value && BActive)
		{
			if (GameDataStaticMgr.Instance != null && dfNuclearBoom != null)
			{
				int lastTime = 0;
				
				// Milliseconds since the previous use; last 12000 and now 45000 give 33000, while
				// a first use or a clock that has not advanced gives 0. The current time is stored
				// either way.
				int tempLast = GameDataStaticMgr.iLastUseNuclearTime;
				int tempNow = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
				GameDataStaticMgr.iLastUseNuclearTime = tempNow;
				
				if (tempLast > 0 && tempNow > tempLast)
				{
					lastTime = tempNow - tempLast;
				}
				
				// Read before EndSelfBomb so the totals cover the whole blast.
				int DestroyNPCNum = dfNuclearBoom.GetDestroyNPCNum();
				float fTotalDamage = dfNuclearBoom.GetTotalDamage();
				
				GameDataStaticMgr.AddItemEffectInfo(Type, 0.0f,
				                                    (int)fTotalDamage,
				                                    lastTime);
				
				//Ending 
				dfNuclearBoom.EndSelfBomb();
				
				//Calculate Statistics Info
				GameDataStaticMgr.Instance.iUseNuclearBoomNum++;
				if (ssGameWorld.Instance.EventManager.IsInBossBattle())
				{
					GameDataStaticMgr.Instance.stBossBaseStatistics.wUseNuclearBoomNum++;
				}

				ssLogger.Log("<<NuclearBoom>><DestroyNPCNum>" + DestroyNPCNum.ToString());
				ssLogger.Log("<<NuclearBoom>><fTotalDamage>" + fTotalDamage.ToString());
			}
		}
		
		base.StopEffects();
	}
}

/*
 * Each frame, tests for overlap with enemy mechas, obstacles, stone and NPC vehicles, and handles
 * each target once: it destroys award and star enemies, damages enemy mechas, recycles DamageBase
 * objects and destroys NPC vehicles. It also counts destroyed NPCs and adds up the values returned
 * by UpdateHP. Init resets these counts and sets the damage per target, EndSelfBomb clears and
 * recycles the bomb, and the getters report the results.
 */
using System.Collections.Generic;
using UnityEngine;


public class dfNuclearBomb :  CollisionBehaviour
{
	IntCrypto _DestroyNPCNum = new IntCrypto(0);
	int m_iDestroyNPCNum
	{
		get {
			return _DestroyNPCNum.Value;
		}
		set {
			_DestroyNPCNum.Value = value;
		}
	}
	
	FloatCrypto _fTotalDamage = new FloatCrypto(0.0f);
	float m_fTotalDamage
	{
		get {
			return _fTotalDamage.Value;
		}
		set {
			_fTotalDamage.Value = value;
		}
	}
    /// <summary>
    /// Because overlap is tested every frame, this list makes sure each target is handled only once
    /// between Init and EndSelfBomb.
    /// </summary>
    List<CollisionBehaviour> CollisionObjList = new List<CollisionBehaviour>();
	int COLLISIONDAMAGE = 1000;
    protected override void Awake()
    {
        base.Awake();
    }

	public void Init(int NuclearBoomDamage)
	{
        base.Init();
		
		m_iDestroyNPCNum = 0;
		CollisionObjList.Clear();
		COLLISIONDAMAGE = NuclearBoomDamage;
		m_fTotalDamage = 0f;
	}

    protected override void Update()
    {
        base.Update();
		
		OverlapTest(0, GroupMask);
		SyncAllColliders();
    }

    EColliderGroup GroupMask
    {
        get
        {
            return EColliderGroup.EnemyMecha | EColliderGroup.NormalObstacle | EColliderGroup.DestroyableObstacle | EColliderGroup.Stone | EColliderGroup.NpcVehicle;
        }
    }
    public override void PoolReset()
    {
        base.PoolReset();
    }

    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        ProcessHitImpl(hitTarget, ref distance, face);
        return true;
    }
    public void ProcessHitImpl(CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
		
        // The casts are checked in order, so a target matching several types takes the first
        // branch. The boss statistics and hit effect apply only to a target that also casts to
        // dfEnemyMecha, because that check sits inside that branch.
        if (!CollisionObjList.Contains(hitTarget))
        {
            CollisionObjList.Add(hitTarget);
            dfAwardMecha mech = hitTarget as dfAwardMecha;
			dfStarEnemyMecha starEnemy = hitTarget as dfStarEnemyMecha;
			dfEnemyMecha mech_1 = hitTarget as dfEnemyMecha;
            dfEnemyBoss boss = hitTarget as dfEnemyBoss;
            DamageBase dBase = hitTarget as DamageBase;
			ssNPCVehicle npc = hitTarget as ssNPCVehicle;
            if (mech != null)
            {
                mech.DestroyByOther();
            }
			else if (starEnemy != null)
				starEnemy.DestroyByOther();
			else if (mech_1 != null)
			{
				float fHp = mech_1.UpdateHP(COLLISIONDAMAGE);
				// The total adds what UpdateHP returns, while the boss statistics add the full
				// COLLISIONDAMAGE cast to uint.
				m_fTotalDamage += fHp;
				if (boss != null)
				{
					GameDataStaticMgr.Instance.stBossBaseStatistics.dwTotalBossInjury += (uint)COLLISIONDAMAGE;
					boss.InvokeAllHitEffect(1.0f);
				}
			}	
			else if(dBase != null)
			{
				dBase.Recycle();	
			}
			else if (npc != null && npc.PrepareDestroied == false)
			{
				m_iDestroyNPCNum ++;
				npc.DestroyNPCCar(2f, false, true, DestroyType.EDT_NORMAL);
				ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_NUCLEARBOOM_DESTROY_NPCCAR, ssPlayerVehicle.Instance.Velocity.z, npc.transform.position, 0, 1);
			}
        }
    }
	
	/// <summary>
	/// Resets the NPC count but not the total damage, so GetDestroyNPCNum must be read before this
	/// call.
	/// </summary>
	public void EndSelfBomb()
	{
		m_iDestroyNPCNum = 0;
		CollisionObjList.Clear();
		Recycle();
	}
	
	public int GetDestroyNPCNum()
	{
		return m_iDestroyNPCNum;
	}
	
	public float GetTotalDamage()
	{
		return m_fTotalDamage;
	}
}

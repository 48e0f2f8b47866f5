/*
 * Keeps a static queue of vehicle skill buffers for each EBufferType and drives their cooldowns
 * and triggering. SetSkill maps each supported skill ID to a buffer type and appends a new entry.
 * Only the head of each queue is ticked by UpdateAll, tested by CanPerformSkill and fired by
 * PerformSkill, which passes its lifetime and Param2 to ssBufferMgr. Heads with a positive
 * cooldown that are not manual fire themselves from Update once their cooldown runs out. One-shot
 * entries are removed after firing so the next queued entry takes over, and Clear empties every
 * queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class VehicleSkillBuffer
{
    public VehicleSkillBuffer(EBufferType type, float lifeTime, float CDTime, float Param2 = 0f,
        bool removeAfterPerform = false, bool manualPerform = false)
    {
        _BufferType.Value = (int)type;
        _BufferLifeTime.Value = lifeTime;
        _SkillCDTime.Value = CDTime;
        _Param2.Value = Param2;
        _RemoveAfterPerform.Value = removeAfterPerform;
        _ManualPerform.Value = manualPerform;
    }

    /// <summary>
    /// All state is held in these wrapper objects and read or written through their Value property;
    /// the constructor overwrites these starting values.
    /// </summary>
    private IntCrypto _BufferType = new IntCrypto(-1);
    private FloatCrypto _BufferLifeTime = new FloatCrypto(-1f); //技能效果持续时间
    private FloatCrypto _Param2 = new FloatCrypto(0f);			//额外的技能效果字段
    private BoolCrypto _RemoveAfterPerform = new BoolCrypto(false); //一次性技能

    /// <summary>
    /// A negative cooldown marks a one-shot skill and a positive one is counted down in Update;
    /// zero makes CanPerformSkill false for every type except the coin skill.
    /// </summary>
    private FloatCrypto _SkillCDTime = new FloatCrypto(-1f); //技能冷却时间 -1 表示没有冷却时间 或者表示一次性技能
    private BoolCrypto _ManualPerform = new BoolCrypto(); //人工触发
    /// <summary>
    /// Starts at 0. It is set to 100 after a one-shot fires and to SkillCDTime after a cooldown
    /// skill fires.
    /// </summary>
    private FloatCrypto _CurCDTime = new FloatCrypto();  //当前技能冷却时间

    public EBufferType BufferType {
        get { return (EBufferType) _BufferType.Value; }
    }
    public float BufferLifeTime {
        get { return _BufferLifeTime.Value; }
    }

    //额外的技能效果字段
    public float Param2 {
        get { return _Param2.Value; }
    }

    public float SkillCDTime {
        get { return _SkillCDTime.Value; }
    }
    public bool ManualPerform {
        get { return _ManualPerform.Value; }
    }

    public float CurCDTime {
        get { return _CurCDTime.Value; }
        set { _CurCDTime.Value = value; }
    }

    //每种技能类型有一个技能队列，先存在队列里的技能先被触发
    private static List<VehicleSkillBuffer>[] SkillArray = new List<VehicleSkillBuffer>[48];

    /// <summary>
    /// Drops every queue, including cooldown progress, so SetSkill must run again before any skill
    /// is available.
    /// </summary>
    public static void Clear()
    {
        for (int i = 0; i < SkillArray.Length; i++) {
            SkillArray[i] = null;
        }
    }

    /// <summary>
    /// Skill IDs not listed below are ignored. Parameters are scaled by 0.001, so an iPara1 of 5000
    /// becomes 5. Calling it twice for one type queues a second entry behind the first instead of
    /// replacing it.
    /// </summary>
    public static void SetSkill(VehicleSkill skill)
    {
        if (skill == null)
            return;
        switch (skill.wID) {
            // Both boost IDs share one buffer type. A cooldown of -1 makes it one-shot, and Update
            // never ticks it, so it fires only through an explicit PerformSkill call.
            case (int) EVehicleSkillType.EVST_BIGBOOST:
            case (int) EVehicleSkillType.EVST_BIGBOOST1: {
                    if (SkillArray[(int)EBufferType.EBT_BIGBOOST] == null)
                        SkillArray[(int)EBufferType.EBT_BIGBOOST] = new List<VehicleSkillBuffer>();
                    SkillArray[(int)EBufferType.EBT_BIGBOOST].Add(
                            new VehicleSkillBuffer(EBufferType.EBT_BIGBOOST, skill.iPara1 * 0.001f, -1f));
                }
                break;
            // iPara2 is the lifetime and iPara1 the cooldown; the manual flag lets the cooldown
            // run down but stops Update from firing it.
            case (int) EVehicleSkillType.EVST_GHOST: {
                    if (SkillArray[(int)EBufferType.EBT_GHOST] == null)
                        SkillArray[(int)EBufferType.EBT_GHOST] = new List<VehicleSkillBuffer>();
                    SkillArray[(int)EBufferType.EBT_GHOST].Add(new VehicleSkillBuffer(EBufferType.EBT_GHOST, skill.iPara2 * 0.001f, skill.iPara1 * 0.001f, 0, false, true));
                }
                break;
            case (int) EVehicleSkillType.EVST_ANTICOLLISION: {
                    if (SkillArray[(int)EBufferType.EBT_ANTICOLLISION] == null)
                        SkillArray[(int)EBufferType.EBT_ANTICOLLISION] = new List<VehicleSkillBuffer>();
                    SkillArray[(int)EBufferType.EBT_ANTICOLLISION].Add(
                            new VehicleSkillBuffer(EBufferType.EBT_ANTICOLLISION, -1f, skill.iPara1 * 0.001f));
                }
                break;
            case (int) EVehicleSkillType.EVST_MAGNITUDE: {
                    if (SkillArray[(int)EBufferType.EBT_MAGNITUDE] == null)
                        SkillArray[(int)EBufferType.EBT_MAGNITUDE] = new List<VehicleSkillBuffer>();
                    SkillArray[(int)EBufferType.EBT_MAGNITUDE].Add(
                            new VehicleSkillBuffer(EBufferType.EBT_MAGNITUDE, skill.iPara2 * 0.001f,
                                skill.iPara1 * 0.001f));
                }
                break;
            // The lifetime slot holds a coin threshold that CanPerformSkill checks. Param2 takes
            // the scaled iPara2, and the entry is dropped after it fires.
            case (int) EVehicleSkillType.EVST_EATGOLDADDOIL: {
                    if (SkillArray[(int)EBufferType.EBT_EATGOLDADDOIL] == null)
                        SkillArray[(int)EBufferType.EBT_EATGOLDADDOIL] = new List<VehicleSkillBuffer>();
                    //第0个字段用来标记 吃到金币后瞬间回油  
                    SkillArray[(int)EBufferType.EBT_EATGOLDADDOIL].Add(
                            new VehicleSkillBuffer(EBufferType.EBT_EATGOLDADDOIL, skill.iPara1 * 0.001f, -1f,
                                skill.iPara2 * 0.001f, true));

                }
                break;
        }
    }

	//获取玩家拥有的大招技能（型号不同名字不同类型却相同）
	public static VehicleSkillBuffer GetSkill(EBufferType type)
	{
        // SkillArray is indexed by the enum value cast to int, so a type of 48 or more throws
        // IndexOutOfRangeException.
        if (SkillArray[(int)type] != null &&  SkillArray[(int)type].Count > 0 )
			return SkillArray[(int)type][0];

		return null;
	}

    /// <summary>
    /// Returns the live list, which may be null; changing it changes the queue itself.
    /// </summary>
    public static List<VehicleSkillBuffer> GetSkills(EBufferType type) {
        return SkillArray[(int)type];
    }

    public static void UpdateAll(float deltaTime)
    {
        // Later entries in a queue keep their cooldown frozen until they become the head.
        foreach (var skills in SkillArray) {
            if (skills != null && skills.Count > 0)
                skills[0].Update(deltaTime);
        }
    }

    public static bool CanPerformSkill(EBufferType type)
    {
        bool canPerform = false;
        if (SkillArray[(int)type] != null)
        {
            VehicleSkillBuffer skill = SkillArray[(int)type][0];
            // Coins gathered this run, minus any starting gold from skip-stage data, must reach
            // the threshold. Example: threshold 50, TotalCoinCount 70 and initGold 10 give 60 >=
            // 50, so true.
            if (skill.BufferType == EBufferType.EBT_EATGOLDADDOIL) {  //瞬间回油 用这个字段来标记
                int initGold = 0;

                StartGameData startParam = global::ssPlayerInfo.Instance.StartGameDataParam;
                if (startParam != null && startParam.stSkipStageInfo != null) {
                    initGold = (int)startParam.stSkipStageInfo.dwInitGold;
                }
                if (GameDataStaticMgr.TotalCoinCount - initGold >= (int)skill.BufferLifeTime) {
                    canPerform = true;
                }
                else
                {
                    canPerform = false;
                }
            }
            else
            {
                // A one-shot is ready while CurCDTime is below 1, which holds until firing sets it
                // to 100. A cooldown skill is ready once CurCDTime drops under 0.001.
                canPerform = skill != null
                     && (skill.SkillCDTime < 0 && skill.CurCDTime < 1 || skill.SkillCDTime > 0 && skill.CurCDTime < 0.001f);
                // Anti-collision is also refused while the buffer manager reports its vehicle
                // skill as active.
                if (canPerform && skill.BufferType == EBufferType.EBT_ANTICOLLISION)
                {
                    canPerform = !ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_ANTICOLLISION).VehicleSkillActive;
                }
            }
        }
     
        return canPerform;
    }

    public static void PerformSkill(EBufferType type)
    {
        if (CanPerformSkill(type)) {
            VehicleSkillBuffer skill = SkillArray[(int) type][0];
            ssBufferMgr.Instance.ActiveBuffer(skill.BufferType,
                true, false, skill.BufferLifeTime, true, skill.Param2);
            // 100 keeps a one-shot above the limit of 1 in CanPerformSkill; a cooldown skill
            // restarts its full countdown.
            if (skill.SkillCDTime < 0) {
                skill.CurCDTime = 100; //一次性技能
            } else {
                skill.CurCDTime = skill.SkillCDTime;
            }

            if (skill._RemoveAfterPerform.Value) {
                // Removing the head promotes the next queued entry. An emptied list goes back to
                // null so the other methods treat the type as absent.
                SkillArray[(int) type].RemoveAt(0);
                if (SkillArray[(int) type].Count == 0)  SkillArray[(int) type] = null;
            }
        }
    }

    void Update(float deltaTime)
    {
        if (SkillCDTime > 0) {
            CurCDTime -= deltaTime;
            // An automatic fire needs the player vehicle to be accelerating and using gas.
            // Otherwise the clamp holds CurCDTime at 0, and the next tick tries again.
            if (!ManualPerform && CurCDTime < 0f) {
                ssPlayerVehicle pv = ssPlayerVehicle.Instance;
                if (pv.bBeginAccel && pv.GasConsumeSpeed > 0f) {
                    PerformSkill(BufferType);
                }
            }
            CurCDTime = Mathf.Max(CurCDTime, 0f);
        }
    }
}

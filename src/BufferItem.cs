/*
 * Runs a timed effect ("buff") on a vehicle. PlayEffects activates it, clones the effect prefabs
 * under named sockets of the target, plays its sound and sets or extends the remaining life.
 * Update counts that life down on each unpaused frame, swaps to the pre-end effects below
 * PreEndTime, hides all visuals below BufferEffectPreEndTime and calls StopEffects at zero. Two
 * flags are kept apart: BActive means the buff itself is running, and BEffectActive means its
 * visuals are running, so the visuals can end before the buff does. Subclasses override Type,
 * PlayEffects, StopEffects and StopOnlyEffect, and most of them call the base.
 */
using UnityEngine;

public class BufferItem : CommonMethodInterface
{
	public GameObject[]	EffectTemplates;
	public string[]	EffectSocketNames;
	
	public GameObject[]	EffectTemplates_PreEnd;
	public string[]	EffectSocketNames_PreEnd;
	
	public float	BufferDuration;
	
	/// <summary>
	/// Once the remaining life drops below this, Update hides every visual through StopOnlyEffect,
	/// but the buff stays active until its life reaches zero.
	/// </summary>
	public float	BufferEffectPreEndTime;
	
	/// <summary>
	/// If this is above zero, the main effects are swapped once for the pre-end set when the
	/// remaining life falls below it. At 0 there is no swap.
	/// </summary>
	public float	PreEndTime = 0f;
	
	public SoundEffectType	soundEffect = SoundEffectType.NONE;
	public bool	loopEffectSound;
	
	public VoiceType	voice = VoiceType.NONE;
	
	// 当缓冲区启动的时候，判断是否需要生成更多的npc。需要在inspect设置好参数
	public bool	bAddMoreNPCVehicle;
	
	protected GameObject[]	EffectInsts;
	protected GameObject[]	EffectInsts_PreEnd;
	
	private bool	PreEndEffectActive;
	
	protected AudioSource	audioEffectsound;

	/// <summary>
	/// When false, as in DriftBuffer, Update leaves an inactive buff's object visible instead of
	/// hiding it each frame.
	/// </summary>
	protected bool 	AutoCloseEffect = true;				//buff在时间到之后是否应该自动关闭，一般情况下这个都应该为true
	protected FloatCrypto	_BufferLife = new FloatCrypto(0.0f);				//记录buff剩余生命期

	private BoolCrypto	bActive = new BoolCrypto(false);			//是否正在处于生效期
	protected bool	BEffectActive = false;			//特效是否正处于生效期
	
	protected BufferGain	bufferGain = new BufferGain();
	
	//控制整buff是否有效
	protected BoolCrypto mEnableEffect = new BoolCrypto(true);
	
	//控制整buff声音是否有效
	protected bool mEnableSound = true;
	
	protected ssVehicle Target;
	protected float AccumTime = 0;

	// 控制只在npc车和玩家齐头并进的时候生成更多的npc，从npcbeginpos作为初始值向前推移
	protected float lastNPCPos;
	protected float npcBeginBornPos = 80f;
	// 在buff结束前1s让生成的npc都出现在视线内,需要根据buffduration的改变修改
	public float minDistance = 20f;
	
	//若为载具技能手动开启的buff，buff时间的显示不可以重置
	
	private BoolCrypto	_VehicleSkillActive = new BoolCrypto();
	
	public float	BufferLife
	{
		get{ return _BufferLife.Value;	}
		set{ _BufferLife.Value = value;	}
	}
	
	protected bool		BActive
	{
		get{ return bActive.Value;	}
		set{	bActive.Value = value;	}
	}
	
	public bool 	EnableEffect 
	{ 
		get{ return mEnableEffect.Value;	}
		set{ mEnableEffect.Value = value;	}
	}
	
	public bool 	EnableSound 
	{ 
		get{ return mEnableSound;	}
		set{ mEnableSound = value; }
	}
	
	public bool	VehicleSkillActive
	{
		get{	return _VehicleSkillActive.Value;	}
		set{	_VehicleSkillActive.Value = value;	}
	}
	
	//-----------public method------------------------------
	
	//刚刚实例化，gameObject设为不可见
	void	Awake()
	{	
		// Every instance starts hidden. PlayEffects makes the object visible again on its first
		// activation.
		gameObject.SetActiveRecursively(false);
	}
	
	protected virtual void Start()
	{
	}
	
	protected virtual void OnDisable()
	{
	}
	
	protected virtual void Update()
	{
		// While the game is paused, neither the life nor AccumTime advances.
		if(ssGame.Paused == true)
		{
			return ;
		}
		
		if(BActive)
		{
			BufferLife -= UnityEngine.Time.deltaTime;
			AccumTime += UnityEngine.Time.deltaTime;
			// StopEffects clears BEffectActive through StopOnlyEffect, so the effect branch below
			// is skipped on that frame.
			if(BufferLife <= 0.0f)
			{
				//时间到！
				StopEffects();
			}
				
			if(BEffectActive)
			{
				// Example with BufferEffectPreEndTime 1 and PreEndTime 3: at 2.9 s left the
				// pre-end effects replace the main ones, at 0.9 s all visuals are hidden, and at 0
				// s StopEffects runs.
				if(BufferLife < BufferEffectPreEndTime)
				{
					//开始提前关闭buff的所有特效
					StopOnlyEffect();
				}
				else
				{
					if(PreEndTime > 0.0f && BufferLife < PreEndTime && PreEndEffectActive == false)
					{
						if(EffectInsts != null)	for(int i = 0;i <  EffectInsts.Length;i ++) EffectInsts[i].SetActiveRecursively(false);
						if(EffectInsts_PreEnd != null)	for(int i = 0;i <  EffectInsts_PreEnd.Length;i ++) EffectInsts_PreEnd[i].SetActiveRecursively(true);
						
						PreEndEffectActive = true;
					}
					//nps追踪
					if(bAddMoreNPCVehicle)
					{
						// The gap from the player to the last NPC spawn point is compared with the
						// distance the player covers in the remaining life minus 0.3 s. Example: 5
						// s left at a speed of 30 gives 141, so a gap of 100 (also below 170)
						// spawns more NPCs. lastNPCPos is passed by ref so the manager can move it
						// forward.
						float distance = lastNPCPos - player.selfTransform.localPosition.z;
						if(distance < (BufferLife - 0.3f) * player.Velocity.z && distance < 170f)
						{
							npcMgr.AddMoreNPCInfrontOfPlayer(ref lastNPCPos, minDistance);
		
						}
					}
						
				}
			}
		}
		else
		{
			// An inactive buff with auto-close hides its effects and its object on every frame.
			if(AutoCloseEffect) 
			{
				//没有启动过。理论上如果buff只作为视觉效果的话，TheVehicle肯定不为空了
				StopOnlyEffect();
				gameObject.SetActiveRecursively(false);
			}
		}		
	}
	
	protected virtual void PlaySound(Vector3 eventPos)
	{
		if(!mEnableSound) 
		{
			return;
		}
		
		//播放声音，如果是循环播放的特效，由子类负责重写
		StopSound();
		if(soundEffect != SoundEffectType.NONE)
		{
			// The returned source is kept so that StopSound can stop it later.
			this.audioEffectsound = ssAudioManager.Instance.playEffect(soundEffect,eventPos, loopEffectSound);
		}
		
		if(voice != VoiceType.NONE)
		{
			ssAudioManager.Instance.playVoice(voice,eventPos);
		}
	}
	
	protected virtual void PrepareAndPlayRealEffect()
	{
		// The instance arrays are sized to the template arrays once and then reused. Later
		// activations clone only the entries that are still null.
		if(EffectInsts == null)
		{
			EffectInsts = new GameObject[EffectTemplates.Length];
		}
		if(EffectInsts_PreEnd == null)
		{
			EffectInsts_PreEnd = new GameObject[EffectTemplates_PreEnd.Length];
		}
		
		Transform	s;
		//初始化特效
		for(int i = 0;i < EffectTemplates.Length;i ++)
		{
			if(EffectInsts[i] == null)
			{
				s = null;
				// Socket names are optional for each index. With no name, or a socket that is not
				// found, the effect is parented to the target's root transform.
				if(i < EffectSocketNames.Length)
				{
					s = Target.selfTransform.Find(EffectSocketNames[i]);
				}

				if(s != null)
				{
					EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i],s);
				}
				else
				{
					EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i],Target.selfTransform);
				}
			}
			
			// Effects are cloned even when effects are disabled, but they then stay inactive.
			if(mEnableEffect.Value)
			{
				EffectInsts[i].SetActiveRecursively(true);
			}
			else
			{
				EffectInsts[i].SetActiveRecursively(false);
			}
		}
		
		for(int i = 0;i < EffectTemplates_PreEnd.Length;i ++)
		{
			if(EffectInsts_PreEnd[i] == null)
			{
				s = null;
				if(i < EffectSocketNames_PreEnd.Length)
				{
					s = Target.selfTransform.Find(EffectSocketNames_PreEnd[i]);
				}

				if(s != null)
				{
					EffectInsts_PreEnd[i] = ssGameWorld.Clone(EffectTemplates_PreEnd[i],s);
				}
				else
				{
					EffectInsts_PreEnd[i] = ssGameWorld.Clone(EffectTemplates_PreEnd[i],Target.selfTransform);
				}
			}
			// Pre-end instances always start hidden, and Update shows them when PreEndTime is
			// reached.
			EffectInsts_PreEnd[i].SetActiveRecursively(false);
		}
	}
	
	//这个是公开的方法，供外界调用
	public virtual void PlayEffects(ssVehicle TheVehicle,Vector3 eventPos,FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		// Target has to be set before PrepareAndPlayRealEffect, which parents the clones under it.
		Target = TheVehicle;
		AccumTime = 0;	//这一段是本次buffer的时间
		
		// Visuals are prepared only on the first activation. Repeated calls while active only
		// refresh the sound and the life.
		if(BActive == false)
		{
			BActive = true;
			BEffectActive = true;

			gameObject.SetActiveRecursively(true);
			
			PrepareAndPlayRealEffect();
			
			//开局专用
			if(BufferMgr.FinishPrePlayAllBuffers && ssBufferMgr.BufferTotalCoolTime[(int)Type].Value > 0)
			{
				ssBufferMgr.BufferCurCoolTime[(int)Type].Value = ssBufferMgr.BufferTotalCoolTime[(int)Type].Value;
			}
		}
		
		PlaySound(eventPos);
		
		//取buff时间的最大值
		float	newBufferLife = 0;
		// A null or negative life falls back to BufferDuration.
		if(bufferLife == null || bufferLife.Value < 0)
		{
			newBufferLife = BufferDuration;
		}
		else
		{
			newBufferLife = bufferLife.Value;
		}
		
		// If the buff is already running, a vehicle-skill activation adds the new life (4 s left +
		// 5 s gives 9 s). Any other activation keeps the larger value (4 s left with 5 s new gives
		// 5 s; 6 s left stays 6 s).
		if(BActive == false)
		{
			BufferLife = newBufferLife;
		}
		else if(VehicleSkillActive)
		{
			BufferLife += newBufferLife;
		}
		else if(BufferLife < newBufferLife)
		{
			BufferLife = newBufferLife;
		}
		//buff-autopilot获取当时的npc车的位置-此后每次生产完npc车就重断赋值，低于（paly-boostbegin)+20的距离就开始生产
		
		if(EnableEffect)
		{
			//每次运行add都会重新赋值lastnpcpos
			lastNPCPos = Target.selfTransform.localPosition.z + npcMgr.boostCfg.BoostStartRange;
		}
	}
	
	//关闭效果
	public virtual void StopEffects()
	{
		// This runs even when the buff is inactive, so visuals, sounds and coroutines are cleared
		// either way.
		StopOnlyEffect();
		
		//在这之前缓冲无效果的话，没有必要再强制关闭BufferItem
		if(BActive == false) return;
		
		BufferLife = 0.0f;
		BActive = false;
		AccumTime = 0;
		gameObject.SetActiveRecursively(false);
		
		VehicleSkillActive = false;
		
		// ResetParam runs after deactivation so that subclasses can restore the values set through
		// SetParam.
		ResetParam();
	}
	
	//在切换其他场景的时候，让声音停止，用于loop的sound
	private void StopSound()
	{
		if(loopEffectSound)		
		{
			if(audioEffectsound != null)
			{
				audioEffectsound.Stop();
			}
		}
	}
	
	//仅仅关闭特效，但是依旧保留buff有效
	protected virtual void StopOnlyEffect()
	{
		if(EffectInsts != null)
		{
			foreach(GameObject go in EffectInsts)
			{
				if(go != null) go.SetActiveRecursively(false);
			}
		}
		if(EffectInsts_PreEnd != null)
		{
			for(int i = 0;i <  EffectInsts_PreEnd.Length;i ++) EffectInsts_PreEnd[i].SetActiveRecursively(false);
		}

		//关闭所有计算时间用的协程
		StopAllCoroutines();
		// This also ends timers that subclasses start on this component, such as the
		// EnergyBombBuffer coroutine.
		CancelInvoke();
		
		StopSound();
		
		// With BEffectActive false, Update skips the pre-end swap and NPC spawning even while
		// BActive stays true.
		BEffectActive = false;
		PreEndEffectActive = false;
	}
	
	// 加速度获取接口，暂时用于测试
	public virtual float GetAcceleration(float fCurrentSpeed){ return 0f; }

	
	public bool	Active
	{
		get{	return BActive;	}
	}
	
	//-----------protected method------------
	
	public virtual EBufferType	Type
	{
		// The base returns EBT_NONE. Subclasses return their own value, which PlayEffects uses to
		// index the cooldown arrays.
		get{	return EBufferType.EBT_NONE;	}
	}
	
	/// <summary>
	/// This does nothing here. FlyBuffer reads its argument from it.
	/// </summary>
	public virtual void	SetParam(params object[] param)
	{
		
	}
	
	protected virtual void	ResetParam()
	{
		
	}
}

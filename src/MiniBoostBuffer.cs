/// <summary>
/// Mini-boost granted for knocking down obstacles. A combo count and the last hit time live in
/// static encrypted fields, so they are shared across instances. Only the EBT_MINIBOOST type may
/// change them, which means other Type values reuse the boost logic without changing the combo.
/// PlayEffects updates the combo and sets acceleration from it. At bumperComber hits it grants
/// anti-collision once, and it picks a special effect tier and a voice by combo. Update eases the
/// extra acceleration back toward zero, and StopEffects records the speed and time gained.
/// </summary>
public class MiniBoostBuffer : BufferItem
{
	[System.Serializable]

	public class SpecialEffect
	{
		public int combo;
		public UnityEngine.GameObject Inst;
	}

	public UnityEngine.GameObject JetEffectTemplate; //< The fire shot out from Jet.

	public string JetSocketName = "JetSocket"; //< The Name of Jet Socket.

	private System.Collections.Generic.List<UnityEngine.Transform> sockets = new System.Collections.Generic.List<UnityEngine.Transform>();

	public float miniBoostAccel = 2f;

	public float ComboChaMinInternal = 0.5f;

	public int MaxCha = 9;

	public int bumperComber = 3;			// 连击几次获得保险杠

	// 以下为多空格特效
	public static int maxEffectCount = 12;

	private bool mHasGiveBumper;

	public static void UseSimpleEffect(bool bUse)
	{
		// The choice is saved in PlayerPrefs as 1 or 0; InitSpecialEffect later overwrites the cap
		// from the eye-protect setting.
		UnityEngine.PlayerPrefs.SetInt("EffectSwitcherOn", (bUse ? 1 : 0));
		if (bUse)
		{
			maxEffectCount = 4;
		}
		else
		{
			maxEffectCount = 12;
		}
	}

	private static IntCrypto _mComboChaCount = new IntCrypto(0);

	//上一次拆障碍累加连击
	private static FloatCrypto _mLastChaTime = new FloatCrypto(0f);

	//是否开启连击冷却
	private static BoolCrypto _disableCoolDown = new BoolCrypto(false);

	private int mComboChaCount
	{
		get
		{
			return _mComboChaCount.Value;
		}
		set
		{
			// Writes are dropped unless Type is EBT_MINIBOOST, so other types read the shared
			// combo but leave it unchanged.
			if (Type == EBufferType.EBT_MINIBOOST)
			{
				_mComboChaCount.Value = value;
			}
		}
	}

	private float mLastChaTime
	{
		get
		{
			return _mLastChaTime.Value;
		}
		set
		{
			if (Type == EBufferType.EBT_MINIBOOST)
			{
				_mLastChaTime.Value = value;
			}
		}
	}

	private float VehicleBeforeBoostSpeed;

	/// <summary>
	/// Resets all three shared static values; without it a combo could carry over from earlier
	/// play.
	/// </summary>
	public static void Init()
	{
		_mComboChaCount.Value = 0;
		_mLastChaTime.Value = 0f;
		_disableCoolDown.Value = false;
	}

	public SpecialEffect[] SpecialEffects;

	private bool bInitSpecialEffects;

	private void InitSpecialEffect()
	{
		if (ssUtil.UseProtectEyeMode())
		{
			maxEffectCount = 4;
		}
		else
		{
			maxEffectCount = 12;
		}
		
		if (!bInitSpecialEffects)
		{
			bInitSpecialEffects = true;
			// Every effect instance is turned off only once, on the first call.
			foreach (SpecialEffect effect in SpecialEffects)
			{
				effect.Inst.SetActiveRecursively(false);
			}
		}
	}


	private void StopSpecialEffect()
	{
		foreach (SpecialEffect effect in SpecialEffects)
		{
			effect.Inst.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Lights a single tier. With the cap applied, a combo at or above the last tier's threshold
	/// lights the last tier, combo 1 lights the first, and otherwise the first i from 1 with
	/// thresholds[i] &lt;= combo &lt; thresholds[i+1] is lit. With thresholds 1,3,5,8, combo 6
	/// lights tier 2 and combo 9 lights tier 3. Combo 2 matches nothing.
	/// </summary>
	private void ActiveSpecialEffect(int combo)
	{
		int length = SpecialEffects.Length;
		if (length <= 0)
		{
			return;
		}
		length = UnityEngine.Mathf.Min(maxEffectCount, length);
		if (combo >=  SpecialEffects[length - 1].combo)
		{
			SpecialEffects[length - 1].Inst.SetActiveRecursively(true);
		}
		else
		{
			if (combo == 1)
			{
				SpecialEffects[0].Inst.SetActiveRecursively(true);
			}
			else
			{
				for (int i = 1; i < length - 1; i++)
				{
					if (combo >= SpecialEffects[i].combo && combo < SpecialEffects[i + 1].combo)
					{
						SpecialEffects[i].Inst.SetActiveRecursively(true);
						break;
					}
				}
			}
		}
	}

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void Update ()
	{
		// While flying, both base.Update and the easing are skipped.
		if (ssPlayerVehicle.Instance.FlyStatus)
		{
			return;
		}

		base.Update ();

		// 缓动加速
		if (BActive && Target != null)
		{
			// The step is deltaTime times remaining life, so the easing slows as the buff ends;
			// life 0.5 at deltaTime 0.02 moves 0.01 per frame.
			Target.AdditionAccel = UnityEngine.Mathf.MoveTowards(
				Target.AdditionAccel, 0f, UnityEngine.Time.deltaTime * BufferLife);
		}
	}

	public override EBufferType Type { get { return EBufferType.EBT_MINIBOOST; } }

	protected override void PlaySound(UnityEngine.Vector3 eventPos)
	{
		if (soundEffect != SoundEffectType.NONE)
		{
			ssAudioManager.Instance.playEffect(soundEffect, eventPos, false);
		}

		// 播放Voice, hardcode!
		ssAudioManager.Instance.playVoice((VoiceType)(5 + UnityEngine.Mathf.Min(mComboChaCount, MaxCha) - 1), eventPos);
	}


	public bool DisableCoolDown
	{
		get
		{
			return _disableCoolDown.Value;
		}
		set
		{
			if (Type == EBufferType.EBT_MINIBOOST)
			{
				// Interval is ComboChaMinInternal times (1 + PassionDodge) plus BufferDuration;
				// 0.5, 0.2 and 1 give 1.6, so enabling resets the combo after a gap above 3.6
				// unless the cooldown was already disabled.
				float attenuatedInterval = ComboChaMinInternal * (1 + ssPlayerVehicle.Instance.PassionDodge) + BufferDuration;
				if (UnityEngine.Time.time - mLastChaTime > attenuatedInterval + 2.0f && value && !_disableCoolDown.Value)
				{
					mComboChaCount = 0;
				}
				
				// Only enabling stamps the hit time; setting false just clears the flag.
				if (value) mLastChaTime = UnityEngine.Time.time;
				_disableCoolDown.Value = value;
			}
		}
	}


	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		if (TheVehicle.FlyStatus)
		{
			return;
		}

		if (PlayerInfo.StartGameDataParam != null)
		{
			if (Type == EBufferType.EBT_SPECIAL_MINIBOOST)
			{
				// Force values are thousandths, chosen by Type; without start data the serialized
				// miniBoostAccel stays.
				miniBoostAccel = (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwSpecialMiniBoostForce / 1000.0f;
			}
			else if (Type == EBufferType.EBT_LAND_MINIBOOST)
			{
				miniBoostAccel = (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwLandMiniBoostForce / 1000.0f;
			}
			else
			{
				miniBoostAccel = (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwMiniJetForce / 1000.0f;
			}
		}

		// 连击判定
		if (mEnableEffect.Value)
		{
			if (mComboChaCount > 0)
			{
				float attenuatedInterval = ComboChaMinInternal * (1 + ssPlayerVehicle.Instance.PassionDodge) + BufferDuration;
				// The combo continues when the hit comes inside the interval or the cooldown is
				// disabled, and no combo-breaking collision is flagged. Otherwise it restarts at 1
				// and clears the flag and the bumper grant.
				if (!TheVehicle.ComboChaCollision && 
				    (UnityEngine.Time.time - mLastChaTime < attenuatedInterval || DisableCoolDown))
				{
					if (Type == EBufferType.EBT_MINIBOOST)
					{
						mComboChaCount++;
						GameDataStaticMgr.AddComboInterval(UnityEngine.Time.time - mLastChaTime);
					}
				}
				else
				{
					TheVehicle.ComboChaCollision = false;
					mComboChaCount = 1;
					mHasGiveBumper = false;
				}
			}
			else
			{
				mComboChaCount = 1;
				mHasGiveBumper = false;
			}

			// The bumper is given once per combo chain; mHasGiveBumper resets whenever the combo
			// restarts.
			if (!mHasGiveBumper && mComboChaCount >= bumperComber && Type == EBufferType.EBT_MINIBOOST)
			{
				ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_ANTICOLLISION, true);
				mHasGiveBumper = true;
			}
		}
		
		if (soundEffect != SoundEffectType.NONE && EnableSound)
		{
			ssAudioManager.Instance.playEffect(soundEffect, eventPos, false);
		}

		if (mEnableEffect.Value)
		{
			mLastChaTime = UnityEngine.Time.time;
			AccumTime = 0.0f;
			
			// Acceleration grows with combo up to three times: miniBoostAccel 2 at combo 5 gives
			// 6.
			TheVehicle.AdditionAccel = miniBoostAccel * UnityEngine.Mathf.Min(3, mComboChaCount);
			
			if (Type == EBufferType.EBT_MINIBOOST)
			{
				if (ssGameWorld.EnableComboEnergyMode && ssScoreMgr.Instance.EnableScoreAndCoin && !ssGameWorld.IsGameOver)
				{
					ssPlayerVehicle.Instance.AddEnergy(mComboChaCount);
				}
				ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_CHA, TheVehicle.Velocity.z, eventPos, 0, mComboChaCount,false, true);
				
				ssScoreMgr.Instance.Combo = mComboChaCount;
				// Clears the disabled cooldown after each counted hit; the hit time was already
				// stamped above.
				DisableCoolDown = false;
			}

			if (TheVehicle != null)
			{
				// Speed before the boost, which StopEffects subtracts to measure the gain.
				VehicleBeforeBoostSpeed = TheVehicle.Velocity.z;
			}
		}

		gameObject.SetActiveRecursively(true);

		if (!BActive)
		{
			// Built once: entries from 0 up to the template count are clones at named sockets or
			// the vehicle root; after them comes one jet clone per JetSocketName socket, scaled to
			// that socket.
			if (EffectInsts == null)
			{
				(TheVehicle as ssPlayerVehicle).GetSocketTransforms(
					ref sockets, 
					TheVehicle.meshObjTransform,
					JetSocketName);
				Target = TheVehicle;
				InitSpecialEffect();
				
				int numOfEffects = sockets.Count;
				int numOfTemplates = EffectTemplates.Length;
				EffectInsts = new UnityEngine.GameObject[numOfEffects + numOfTemplates];
				UnityEngine.Transform socket = null;
				
				for (int ii = 0; ii < numOfTemplates; ii++)
				{
					if (EffectInsts[ii] == null)
					{
						socket = null;
						if (ii < EffectSocketNames.Length) {
							socket = TheVehicle.selfTransform.Find(EffectSocketNames[ii]);
						}

						if (socket != null)
						{
							EffectInsts[ii] = ssGameWorld.Clone(EffectTemplates[ii], socket);
						}
						else
						{
							EffectInsts[ii] = ssGameWorld.Clone(EffectTemplates[ii], TheVehicle.selfTransform);
						}
					}
				}
				
				for (int ii = numOfTemplates; ii < numOfTemplates + numOfEffects; ii++)
				{
					EffectInsts[ii] = ssGameWorld.Clone(JetEffectTemplate, sockets[ii - numOfTemplates]);
					EffectInsts[ii].transform.localScale = sockets[ii - numOfTemplates].localScale;
				}
			}
			
			// On a robot car, effects are shown only while the robot form is not active.
			if (ssPlayerVehicle.Instance.BeRobotCar)
			{
				ssTransformVehicle temp = ssPlayerVehicle.Instance as ssTransformVehicle;
				
				if (!temp._RobotActive)
				{
					foreach (UnityEngine.GameObject effect in EffectInsts)
					{
						if (effect)
							effect.SetActiveRecursively(true);
					}
				}
			}
			else
			{
				foreach (UnityEngine.GameObject effect in EffectInsts)
				{
					if (effect)
						effect.SetActiveRecursively(true);
				}
			}
		}

		// 播放
		StopSpecialEffect();
		if (mEnableEffect.Value)
		{
			ActiveSpecialEffect(mComboChaCount);
		}
		
		// 声音
		if (EnableSound)
		{
			PlaySound(eventPos);
		}
		
		BActive = true;
		// This method sets BActive and life itself rather than calling base.PlayEffects; a null or
		// negative life, such as -1, uses BufferDuration.
		if (bufferLife == null || bufferLife.Value < 0)
		{
			BufferLife = BufferDuration;
		}
		else
		{
			BufferLife = bufferLife.Value;
		}
	}


	public override void StopEffects()
	{
		if (Target != null && mEnableEffect.Value && BActive)
		{
			Target.AdditionAccel = 0.0f;
			// Speed gain in thousandths: z velocity from 30 to 32.5 gives 2500; the largest value
			// seen is kept.
			int acceleratedSpeedGainThisTime = (int)((Target.Velocity.z - VehicleBeforeBoostSpeed) * 1000.0f);
			if (GameDataStaticMgr.iRaceSpeedUpMax < acceleratedSpeedGainThisTime)
			{
				GameDataStaticMgr.iRaceSpeedUpMax = acceleratedSpeedGainThisTime;
			}

			// Boost time in milliseconds; the largest value seen is kept in iRaceSpeedUpTime.
			int acceleratedTimeGainThisTime = (int)(AccumTime * 1000.0f);
			GameDataStaticMgr.AddItemEffectInfo(Type, 
			                                    AccumTime, 
			                                    acceleratedSpeedGainThisTime,
			                                    0);

			if (GameDataStaticMgr.iRaceSpeedUpTime < acceleratedTimeGainThisTime)
			{
				GameDataStaticMgr.iRaceSpeedUpTime = acceleratedTimeGainThisTime;
			}
		}
		
		base.StopEffects();

		StopSpecialEffect();
	}
}

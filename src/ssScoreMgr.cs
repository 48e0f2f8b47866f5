/*
 * Turns gameplay events into score and coin awards for the current run. AddScore returns nothing
 * while EnableScoreAndCoin is off or the game is over. Otherwise it picks a per-mode calculator
 * from ssGameWorld.gameMode, applies AddAdditionScore's factor and bonus, records the result with
 * GameDataStaticMgr, may pause for a help prompt, and passes display to ShowScoreUI. Most formulas
 * share a car tier taken from VehicleID % 10 and a level multiplier of the form 1 + mLevel * min(k
 * * mLevel, 2.5). Mileage scoring keeps running baselines in fields, so each award counts only
 * whole units travelled since the last awarded point.
 */
using UnityEngine;
using Protocol;

public class ssScoreMgr : MonoBehaviour
{ 
	/// <summary>
	/// Master gate checked first by AddCoins and both AddScore overloads; while false they return 0
	/// and record nothing.
	/// </summary>
	bool mEnableScoreAndCoin = false;
	IntCrypto _Level = new IntCrypto(0);
    /// <summary>
    /// Level multiplier input for nearly every formula; at mLevel 4 with k = 0.05 the multiplier is
    /// 1 + 4 * 0.2 = 1.8, and from mLevel 50 on the min caps so it grows as 1 + 2.5 * mLevel.
    /// </summary>
    protected int mLevel { get { return _Level.Value; } set { _Level.Value = value; } }
	public int playerLvl { get { return _playerLvl.Value;} set { _playerLvl.Value = value; } }

	/// <summary>
	/// Stays true unless Awake finds the stored HelpFinished flag set to 0; while false, scoring
	/// events can trigger help pauses.
	/// </summary>
	private bool helpFinished=true;
	public bool HelpFinished
	{
		set { helpFinished = value; }
	}
	
	IntCrypto _playerLvl = new IntCrypto(0);

	/// <summary>
	/// Added to the per-type rate from GetScoreRatio in AddAdditionScore, so the default of 1
	/// leaves scores unchanged when that rate is 0.
	/// </summary>
	FloatCrypto _ScoreFactor = new FloatCrypto(1f);
	FloatCrypto _EnergyScoreFactor = new FloatCrypto(1f);
	FloatCrypto _ShootScoreFactor = new FloatCrypto(1f);

	public bool EnableScoreAndCoin
	{
		get{ return mEnableScoreAndCoin;}
		set{ mEnableScoreAndCoin = value;}
	}

    public float ScoreFactor { get {return _ScoreFactor.Value;} set { _ScoreFactor.Value = value; } }
    public float EnergyScoreFactor { get { return _EnergyScoreFactor.Value; } set { _EnergyScoreFactor.Value = value; } }
    public float ShootScoreFactor { get { return _ShootScoreFactor.Value; } set { _ShootScoreFactor.Value = value; } }


    public static ssScoreMgr Instance
    {
        get
        {
			// The cast makes the comparison use UnityEngine.Object equality, which also treats a
			// destroyed world object as null.
			if((UnityEngine.Object)ssGameWorld.Instance == null)
			{
				return null;
			}
			
            return ssGameWorld.Instance.ScoreMgr;
        }
    }

    public int Combo { set; get; }

    void Awake()
    {
		// A missing key leaves helpFinished true, so help pauses only happen once the key has been
		// written as 0.
		if (PlayerPrefs.HasKey ("HelpFinished")&&PlayerPrefs.GetInt ("HelpFinished")==0) {
			helpFinished = false;		
		}
    }

	void Start()
	{
	}
	public int Level { 
        get
        {
            return mLevel;
        }
        set
        {
            mLevel = value;
            // Setting Level also pushes the value to the pickup and NPC vehicle managers, so both
            // singletons must exist before the first assignment.
            ssPickupItemManager.Instance.Level = value;
			ssNPCVehicleManager.Instance.Level=value;
        }
    }
	/// <summary>
	/// Returns the coins credited, or 0 while scoring is disabled or once the game is over; coins
	/// are counted before any energy or UI work runs.
	/// </summary>
	public int AddCoins(int coin,Vector3 eventPos)
	{
		if(!mEnableScoreAndCoin || ssGameWorld.IsGameOver)
		{
			return 0;
		}
		
		// Coins are recorded before the combo energy and the popup, so an exception in those later
		// steps does not lose the pickup.
		GameDataStaticMgr.PickGold(coin);


		// 金币 行车事件
		StartGameData stStartGameData = ssPlayerInfo.Instance.StartGameDataParam;
		if (stStartGameData != null && stStartGameData.bHasComboModeCfg == 1)
		{
			ComboModeCfg stCfg = stStartGameData.stComboModeCfg;
			// The configured value is divided by 1000, so a setting of 500 adds 0.5 energy per
			// call regardless of how many coins were picked.
			ssPlayerVehicle.Instance.AddPureEnergy((float)stCfg.dwAddPowerValueEachGold/1000.0f, AddPowerEventID.EAPEID_PICKGOLD, true);
		}
		
		// Only pickups worth 5 or more coins show a popup, placed by projecting the world position
		// through the child named Camera under MainCamera.
		if(coin>=5)
		{		
		Vector3 viewPos = ssGameWorld.Instance.MainCamera.transform.Find("Camera")
			.GetComponent<Camera>().WorldToScreenPoint(eventPos);
		
		ScoreType type = ScoreType.EST_GETCOIN;
		ScoreAdded scoreAdded = ssGameWorld.Instance.GameUI.GetComponent<ScoreAdded>();
		scoreAdded.OnAddScore(type, coin, viewPos);
		}
		
		// The help prompt fires only when help is unfinished, the EST_GETCOIN key exists and is 0,
		// and a help root is present.
		if(!helpFinished && PlayerPrefs.HasKey("EST_GETCOIN") && (PlayerPrefs.GetInt("EST_GETCOIN")==0) && ssHelpManager.HelpRootCom != null)
		{
			ssHelpManager.HelpRootCom.HelpPause("EST_GETCOIN",null);		
		}		
		
		return coin;
	}

    bool TutorialProcessCha()
    {
        // Always returns false; in tutorial mode it only resets the consecutive pass counter.
        if (ssGame.bTutorial)
        {
            continuePassCount = 0;
        }

        return false;
    }
	/// <summary>
	/// Counts passes in tutorial mode and wraps: with TutorialEndChaCount 5 it climbs 1 to 5 and
	/// the sixth pass sets it back to 0.
	/// </summary>
	int continuePassCount = 0;
    public int TutorialEndChaCount = 5;

    /// <summary>
    /// Six-step lookup table indexed by GetChaSpeedScore; indexes past the end are clamped to the
    /// last entry.
    /// </summary>
    float[] speedCoef = new float[] { 13.888889f, 41.666668f, 69.44444f, 97.22222f, 125f, 152.77779f };
    
    /// <summary>
    /// Baselines for the three mileage types; each advances only when an award is positive, so
    /// fractional progress carries forward.
    /// </summary>
    float lastMileage = 0;
    float lastDriftMileage = 0;

    float lastAwardMileage = 0;

    int CaculateMileageScore(ScoreType type, float mileage)
    {
        int score = 0;
		
		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		// The last digit of VehicleID selects the tier: 0 gives rate 1, 1 gives 1.05, 2 gives 1.1
		// and any other digit gives 1.15.
		uint carLevel = playerDriver.VehicleID % 10;
		
		float carLevelRate = 1f;
		
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			carLevelRate = 1.05f;
		}
		else if(carLevel == 2)
		{
			carLevelRate = 1.1f;
		}
		else
		{
			carLevelRate = 1.15f;
		}
        switch (type)
        {
            case ScoreType.EST_MILEAGE:
                // Truncating the difference means a move from 100 to 100.7 yields 0 and keeps the
                // baseline at 100, so the next value of 101.2 yields 1.
                score = (int)(mileage - lastMileage);
                if (score > 0)
                {
					// Tier scaling truncates: a gain of 10 on tier 3 gives 11.5, stored as 11.
					score = (int)(score * carLevelRate);
                    lastMileage = mileage;
                }
                else
                {
                    score = 0;
                }
                break;
			case ScoreType.EST_MILEAGE_AWARD:
				// Award mileage pays 5 per whole unit and drift pays 3, with no tier or level
				// scaling in this variant.
				score = ((int)(mileage - lastAwardMileage)) *5 ;
				if (score > 0)
				{
					lastAwardMileage = mileage;
				}
				else
				{
					score = 0;
				}
				break;
            case ScoreType.EST_MILEAGE_DRIFT:
                score = ((int)(mileage - lastDriftMileage)) * 3;
                if (score > 0)
                {
                    lastDriftMileage = mileage;
                }
                else
                {
                    score = 0;
                }
                break;
        }
        return score;
    }
	
    /// <summary>
    /// Same baseline scheme as CaculateMileageScore, with larger per-unit values and a level
    /// multiplier using k = 0.02, which caps only from mLevel 125.
    /// </summary>
    int CaculateMileageScoreModeCombo(ScoreType type, float mileage)
    {
        int score = 0;
		
		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		uint carLevel = playerDriver.VehicleID % 10;
		
		float carLevelRate = 1f;
		
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			carLevelRate = 1.05f;
		}
		else if(carLevel == 2)
		{
			carLevelRate = 1.1f;
		}
		else
		{
			carLevelRate = 1.15f;
		}
        switch (type)
        {
            case ScoreType.EST_MILEAGE:
                score = (int)(mileage - lastMileage);
                if (score > 0)
                {
                    // Example: a gain of 10 on tier 0 gives 550, and at mLevel 5 the multiplier 1
                    // + 5 * 0.1 = 1.5 makes it 825.
                    score = ((int)(score * carLevelRate))*55;
					score = Mathf.RoundToInt(score*1f*(1f+ mLevel*Mathf.Min(0.02f*mLevel,2.5f)));
                    lastMileage = mileage;
                }
                else
                {
                    score = 0;
                }
                break;
			case ScoreType.EST_MILEAGE_AWARD:
				score = ((int)(mileage - lastAwardMileage)) *30 ;
				// The multiplier is applied before the positivity check, so a non-positive gain
				// still ends as 0 with the baseline unchanged.
				score = Mathf.RoundToInt(score*1f*(1f+ mLevel*Mathf.Min(0.02f*mLevel,2.5f)));
				if (score > 0)
				{
					lastAwardMileage = mileage;
				}
				else
				{
					score = 0;
				}
				break;
            case ScoreType.EST_MILEAGE_DRIFT:
                score = ((int)(mileage - lastDriftMileage)) * 20;
                score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.02f * mLevel, 2.5f)));
                if (score > 0)
                {
                    lastDriftMileage = mileage;
                }
                else
                {
                    score = 0;
                }
                break;
        }
        return score;
    }

    /// <summary>
    /// Besides returning the shown score, this records every awarded score even when the label is
    /// hidden, in which case it returns 0. The speed argument doubles as the mileage value for
    /// mileage types.
    /// </summary>
    public int AddScore(ScoreType scoreType, float speed, Vector3 eventPos, int absDeltachannel = 0, int combotimes = 1, bool bPlayerNPC = false, bool bShowScoreLabel = true)
    {
		if(!mEnableScoreAndCoin || ssGameWorld.IsGameOver)
		{
			return 0;
		}
		
        int score = 0;
		bool needScoreLabel = true;
		
		BufferAdded scoreBuffer = ssGameWorld.Instance.uiBufferAdded;
		
        // The combo-oil and normal modes share one calculator; any mode not listed leaves score at
        // 0, though additions and recording still run.
        switch (ssGameWorld.gameMode)
        {
			case ssGameWorld.GameMode.GAMEMODE_COMBO_OIL:
				score = AddScoreModeNormal(scoreType, speed, eventPos, absDeltachannel, combotimes, bPlayerNPC, bShowScoreLabel, ref needScoreLabel);
			break;
				
			case ssGameWorld.GameMode.GAMEMODE_NORMAL:
				score = AddScoreModeNormal(scoreType,speed,eventPos,absDeltachannel,combotimes,bPlayerNPC,bShowScoreLabel,ref needScoreLabel);
			break;
			
			case ssGameWorld.GameMode.GAMEMODE_BOSS:
				score = AddScoreModeBoss(scoreType,speed,eventPos,absDeltachannel,combotimes,bPlayerNPC,bShowScoreLabel,ref needScoreLabel);
			break;
			
			case ssGameWorld.GameMode.GAMEMODE_STATION:
				score = AddScoreModeStation(scoreType, speed, eventPos, absDeltachannel, combotimes, bPlayerNPC, bShowScoreLabel, ref needScoreLabel);
				break;
        }
		
        // Applied after the mode calculator, so a flat bonus from GetScoreRatio can make a zero
        // base score non-zero.
        score = AddAdditionScore(scoreType, score);
		
        if (scoreType == ScoreType.EST_CHA)
        {
            UnityEngine.Transform tr = ssPlayerVehicle.Instance.selfTransform;
            if (scoreBuffer != null)
            {
                // A non-negative dot product with the vehicle's right vector, meaning the event is
                // level with or to that side, picks EBT_CHA; otherwise EBT_CHA_RIGHT. The buffer
                // value is the already adjusted score scaled by ScoreFactor again.
                if (Vector3.Dot(tr.right, eventPos - tr.position) >= 0)
                {
                    scoreBuffer.OnAddBuffer(EBufferType.EBT_CHA, null, Mathf.RoundToInt(score * ScoreFactor));
                }
                else
                {
                    scoreBuffer.OnAddBuffer(EBufferType.EBT_CHA_RIGHT, null, Mathf.RoundToInt(score * ScoreFactor));
                }
            }
        }

		GameDataStaticMgr.AddScore(scoreType, score);
		
		
		// The PlayerPrefs key is the enum name of the score type, so a prompt exists only for
		// types whose key has been written as 0.
		if(!helpFinished && PlayerPrefs.HasKey(scoreType.ToString()) && (PlayerPrefs.GetInt(scoreType.ToString())==0) && ssHelpManager.HelpRootCom != null)
		{
			ssHelpManager.HelpRootCom.HelpPause(scoreType.ToString(),null);		
		}
		
		//不显示文本 或者 标灯
		if(!bShowScoreLabel || !needScoreLabel)
		{
			return 0;
		}
		
        return ShowScoreUI(scoreType, eventPos, score);
    }

    /// <summary>
    /// Example: an original 100 with ScoreFactor 1, a returned rate of 0.2 and a flat bonus of 5
    /// gives round(100 * 1.2) + 5 = 125.
    /// </summary>
    protected int AddAdditionScore(ScoreType _scoreType, int _originalScore)
    {
        int     iSubScore=0;
        float   fSubRate=0;
        ssPlayerInfo.GetScoreRatio(_scoreType, ref fSubRate, ref iSubScore);

        return Mathf.RoundToInt(_originalScore * (ScoreFactor + fSubRate)) + iSubScore;
    }

    /// <summary>
    /// The return value differs by case: a missing world or GameUI returns subScore without showing
    /// anything, while a missing camera or a zero score returns 0.
    /// </summary>
    public int ShowScoreUI(ScoreType scoreType, Vector3 eventPos, int subScore)
    {
		

        ssGameWorld world = ssGameWorld.Instance;
        if (world == null)
        {
            return subScore;
        }
        Camera curCamera = world.CurCamera;
        if (curCamera == null || subScore == 0)
        {
            return 0;
        }
        Vector3 viewPos = curCamera.WorldToScreenPoint(eventPos);

        // 防止GameUI没有被正确赋值

        if (world.GameUI == null)
        {
            return subScore;
        }
        ScoreAdded scoreAdded = world.GameUI.GetComponent<ScoreAdded>();
        if (scoreAdded)
        {
			int strNumType = 1;
			
			// Three event types pass 10 as the last argument to OnAddScore; all others pass 1.
			if(scoreType == ScoreType.EST_DESTROY_ITEMTIMEREACHED)
			{
				strNumType = 10;
			}
			else if(scoreType == ScoreType.EST_DESTROY_BOSS_MINION)
			{
				strNumType = 10;
			}
			else if(scoreType == ScoreType.EST_NUCLEARBOOM_DESTROY_NPCCAR)
			{
				strNumType = 10;
			}
			scoreAdded.OnAddScore(scoreType, subScore, viewPos, strNumType);
			
            
        }

        return subScore;
    }


    /// <summary>
    /// Unlike the event-based overload, this takes a ready base score, skips mode formulas and help
    /// prompts, and returns the adjusted score even when no label is shown.
    /// </summary>
    public int AddScore(int Score, ScoreType scoreType, Vector3 eventPos, bool bShowScoreLabel = true)
    {
		if(!mEnableScoreAndCoin || ssGameWorld.IsGameOver)
		{
			return 0;
		}
		
        int score = AddAdditionScore(scoreType, Score);
		
		GameDataStaticMgr.AddScore(scoreType, score);

		if(bShowScoreLabel)
		{
        	ShowScoreUI(scoreType, eventPos, score);
		}
	
		return score;
   
    }

    public int AddScoreModeStation(ScoreType scoreType, float speed, Vector3 eventPos, int absDeltachannel, int combotimes, bool bPlayerNPC, bool bShowScoreLabel, ref bool needScoreLabel)
    {
        int score = 0;
		
		
		
        if (ssGameWorld.Instance != null && ssGameWorld.Instance.StationModeMgr != null)
        {
            // NoScore still runs the normal calculator for its side effects, such as energy and
            // statistics, then discards its result; BossModeScore uses the boss table; every other
            // value scores as normal. With no world or station manager the result is 0.
            switch (ssGameWorld.Instance.StationModeMgr.ScoreType)
            {
                case StationModeManager.StationSocreType.NoScore:
                    AddScoreModeNormal(scoreType, speed, eventPos, absDeltachannel, combotimes, bPlayerNPC, bShowScoreLabel, ref needScoreLabel);
                    score = 0;
                    break;
                case StationModeManager.StationSocreType.BossModeScore:
                    score = AddScoreModeBoss(scoreType, speed, eventPos, absDeltachannel, combotimes, bPlayerNPC, bShowScoreLabel, ref needScoreLabel);
                    break;
                default:
                    score = AddScoreModeNormal(scoreType, speed, eventPos, absDeltachannel, combotimes, bPlayerNPC, bShowScoreLabel, ref needScoreLabel);
                    break;
            }
        }

        return score;
    }


	//Normal模式
    private int AddScoreModeNormal(ScoreType scoreType, float speed, Vector3 eventPos, int absDeltachannel, int combotimes, bool bPlayerNPC, bool bShowScoreLabel, ref bool needScoreLabel)
    {        
        int score = 0;
        BufferAdded scoreBuffer = ssGameWorld.Instance.uiBufferAdded;

		// This switch only grants destroy energy from the combo config; side and top destroys gain
		// energy here but score 0 in the next switch.
		switch(scoreType)
		{
		case ScoreType.EST_HARDDESTROY:
		case ScoreType.EST_NO2DESTROY:
		case ScoreType.EST_SIDEDESTROY:
		case ScoreType.EST_TOPDESTROY:
		case ScoreType.EST_ENERGYBOMB:
		case ScoreType.EST_DESTROY_ITEMTIMEREACHED:
			// 破坏车辆 行车事件
			{
				StartGameData stStartGameData = ssPlayerInfo.Instance.StartGameDataParam;
				if (stStartGameData != null && stStartGameData.bHasComboModeCfg == 1)
				{
					ComboModeCfg stCfg = stStartGameData.stComboModeCfg;
					ssPlayerVehicle.Instance.AddPureEnergy((float)stCfg.dwAddPowerValueDestroyCar/1000.0f, AddPowerEventID.EAPEID_DESTROYCAR, true);
				}
			}
				break;
		}
		
        switch (scoreType)
        {
            case ScoreType.EST_PASS:
				if(!bPlayerNPC)
				{
					// Passing a player-controlled NPC uses the flat level-based formula instead of
					// the lane and speed formula.
					score = GetPassScore(speed, absDeltachannel, combotimes);
				}
				else
				{
					score = GetPassPlayerNPC(speed, absDeltachannel, combotimes);
				}

                if (ssGame.bTutorial)
                {
                    continuePassCount++;
                    if (continuePassCount > TutorialEndChaCount)
                    {
                        continuePassCount = 0;
                    }
                }
                break;
            case ScoreType.EST_HARDDESTROY:
                score = GetHardDestroyScore(speed);
                break;
            case ScoreType.EST_NO2DESTROY:
                score = GetNo2DestroyScore(speed, absDeltachannel);
                break;
            case ScoreType.EST_CHA://chacha
                score = GetChaChaChaScore(speed, combotimes);
                break;
            case ScoreType.EST_GASSTATION:
                score = GetGasStationScore(speed);
                if (scoreBuffer != null)
                {
                    scoreBuffer.OnAddBuffer(EBufferType.EBT_GASSTATION, null, 0);
                }
                break;
            case ScoreType.EST_RUBY:
                score = GetRubyScore(speed);
                break;
            case ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE:
                score = GetSuccessPassProvocativeVehicleScore(speed);
                break;
            case ScoreType.EST_PERFECTDODGE:
                score = GetPerfectDodgeScore(speed);
                break;
            case ScoreType.EST_BOSSBONUS:
                score = GetBossBonusScore(speed);
                // The menu receives the value before AddAdditionScore, so it can differ from the
                // recorded score.
                MenuComponent<MenuInGame>.Instance.SetWinScore(score);
                break;
			case ScoreType.EST_DESTROY_ITEMTIMEREACHED:
				score = ItemTimerReachedScore(speed);
				break;
			case ScoreType.EST_ENERGYBOMB:
			case ScoreType.EST_DESTROY_LARGER:
                score = GetBombScore (speed);
				break;
			case ScoreType.EST_BULLETSHOOT:
                score = GetBulletShootScore (speed);
                break;
            case ScoreType.EST_MILEAGE:
            case ScoreType.EST_MILEAGE_DRIFT:
            case ScoreType.EST_MILEAGE_AWARD:
                // Mileage gains never get their own popup label, and their return value from
                // AddScore is 0.
                needScoreLabel = false;
                score = CaculateMileageScore(scoreType, speed);
                break;
			case ScoreType.EST_SIDEDESTROY:
			case ScoreType.EST_TOPDESTROY:
				break;
            case ScoreType.EST_ROCK_DODGE:
                score = GetRockDodgeScore();
                break;
            case ScoreType.EST_ROCK_PREFECT_DODGE:
                score = GetPerfectRockDodgeScore(combotimes);
                // Here combotimes carries the collision count: 0 or less shows the perfect label
                // with 50000, 1 the success label with 10000, and more the danger label with 6000.
                if (combotimes <= 0)
                {
                    MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_PERFECT, score, 1.2f);
                }
                else if (combotimes <= 1)
                {
                    MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_SUCCESS, score, 1.2f);
                }
                else
                {
                    MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_DANGER, score, 1.2f);
                }
                break;
			default:
				break;
        }
		


        return score;
    }
     
	//Boss模式
    private int AddScoreModeBoss(ScoreType scoreType, float speed, Vector3 eventPos, int absDeltachannel, int combotimes, bool bPlayerNPC, bool bShowScoreLabel, ref bool needScoreLabel)
    {
        int score = 0;
        BufferAdded scoreBuffer = ssGameWorld.Instance.uiBufferAdded;
		// The boss-mode energy list adds crazy-rush and nuclear-boom destroys to the normal list.
		switch(scoreType)
		{
		case ScoreType.EST_HARDDESTROY:
		case ScoreType.EST_NO2DESTROY:
		case ScoreType.EST_SIDEDESTROY:
		case ScoreType.EST_TOPDESTROY:
		case ScoreType.EST_DESTROY_ITEMTIMEREACHED:
		case ScoreType.EST_CRAZYRUSH_DESTROY:
		case ScoreType.EST_NUCLEARBOOM_DESTROY_NPCCAR:
		case ScoreType.EST_ENERGYBOMB:
		// 破坏车辆 行车事件
			{
				StartGameData stStartGameData = ssPlayerInfo.Instance.StartGameDataParam;
				if (stStartGameData != null && stStartGameData.bHasComboModeCfg == 1)
				{
					ComboModeCfg stCfg = stStartGameData.stComboModeCfg;
					ssPlayerVehicle.Instance.AddPureEnergy((float)stCfg.dwAddPowerValueDestroyCar/1000.0f, AddPowerEventID.EAPEID_DESTROYCAR, true);
				}
			}
			
				break;
		}
		
		// Most destroy types score a flat 1000 in this mode, and any type not listed, including
		// EST_PASS, scores 0.
		switch (scoreType)
        {
            case ScoreType.EST_MILEAGE:
            case ScoreType.EST_MILEAGE_DRIFT:
            case ScoreType.EST_MILEAGE_AWARD:
                needScoreLabel = false;
                score = CaculateMileageScoreModeCombo(scoreType, speed);
                break;
			case ScoreType.EST_HARDDESTROY:
				score = 1000;
				break;
			case ScoreType.EST_NO2DESTROY:
			case ScoreType.EST_CRAZYRUSH_DESTROY:
			case ScoreType.EST_NUCLEARBOOM_DESTROY_NPCCAR:
				score = 1000;
				break;
			case ScoreType.EST_RUBY:
				score = 75;
				break;
			case ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE:
				score = GetSuccessPassProvocativeVehicleScore(speed);
				break;
			case ScoreType.EST_PERFECTDODGE:
				score = GetPerfectDodgeScore(speed);
				break;
			case ScoreType.EST_BOSSBONUS:
				score = GetBossBonusScore(speed);
				MenuComponent<MenuInGame>.Instance.SetWinScore(score);
				break;
			case ScoreType.EST_DESTROY_ITEMTIMEREACHED:
				score = ItemTimerReachedScore(speed);
				break;
			case ScoreType.EST_ENERGYBOMB:
			case ScoreType.EST_DESTROY_LARGER:
				score = 1000;
				break;
			case ScoreType.EST_BULLETSHOOT:
				score = 1000;
				break;
			case ScoreType.EST_SIDEDESTROY:
			case ScoreType.EST_TOPDESTROY:
				break;
            case ScoreType.EST_ROCK_DODGE:
                score = GetRockDodgeScore();
                break;
            case ScoreType.EST_ROCK_PREFECT_DODGE:
                score = GetPerfectRockDodgeScore(combotimes);
                if (combotimes <= 0)
                {
                    MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_PERFECT, score, 1.2f);
                }
                else if (combotimes <= 1)
                {
                    MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_SUCCESS, score, 1.2f);
                }
                else
                {
                    MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_DANGER, score, 1.2f);
                }
                break;
			case ScoreType.EST_CHA://chacha
				score=GetChaChaChaScoreModeCombo(speed,combotimes);
				break;

			case ScoreType.EST_GASSTATION:
				score = GetGasStationScoreModeCombo(speed);
                if (scoreBuffer != null)
                {
                    scoreBuffer.OnAddBuffer(EBufferType.EBT_GASSTATION, null, 0);
                }
				break;
			default: 
                score = 0;
                break;
        }
		return score;
    }
	private int  ItemTimerReachedScore(float speed)
	{
		int score = 200;
		return score;
	}

    /// <summary>
    /// Example: speed 100 gives 400 + 20 = 420, and at mLevel 2 the multiplier 1 + 2 * 0.1 = 1.2
    /// makes it 504.
    /// </summary>
    private int GetBombScore(float speed)
    {
        int score = 0;
        int Base = 400;
        score = Mathf.RoundToInt(Base + speed * 0.2f);
        score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));
        return score;
    }
	private int GetBulletShootScore(float speed)
	{
        int score = 0;
        int Base = 400;
        score = Mathf.RoundToInt(Base + speed * 0.2f);
        score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));
        return score;
	}
	private int GetBossBonusScore(float speed)
	{
		// Each call increments a statistics counter as well as returning the fixed bonus.
		GameDataStaticMgr.IncDestroyHelicopterTimes();
		return 50000;
	}

	private int GetPerfectDodgeScore(float speed)
	{
		GameDataStaticMgr.IncPerfectDogeNum();
		return 1000;
	}
	private int GetSuccessPassProvocativeVehicleScore(float speed)
	{
		int Base = 1000;
		int score = 0;
		GameDataStaticMgr.IncDefeatProvCarNum();
		ssPlayerVehicle playerVehicle = ssPlayerVehicle.Instance;
		
		uint carLevel = playerVehicle.VehicleID % 10;
		
		float carLevelRate = 1f;
		
		// This formula's tier rates differ from the others: tier 2 gives 1.2 and higher tiers 1.5,
		// so at mLevel 0 tier 3 scores 1500.
		switch(carLevel)
		{
		case 0:
			break;
		case 1:
			carLevelRate = 1.05f;
			break;
		case 2:
			carLevelRate = 1.2f;
			break;
		default:
			carLevelRate = 1.5f;
			break;
		}
		score += Base;
		score = Mathf.RoundToInt(score * carLevelRate *(1f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));
		return score;
	}
	private int GetRubyScore(float speed)
	{
		int Base = 50;
		int score = 0;
		GameDataStaticMgr.AddRuby();
		score += Base;
		// At mLevel 10 the multiplier is 1 + 10 * 0.5 = 6, turning the base 50 into 300.
		score = Mathf.RoundToInt(score * 1f * (1f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));
		return score;
	}
    private int GetPassPlayerNPC(float speed, int absDeltaChannel, int combo)
    {
		if(GameDataStaticMgr.Instance != null)
		{
			GameDataStaticMgr.Instance.wDefeatFriendNum++;
		}

        int score = 0;
        // Uses the public Level, so Level 3 gives 500 * 4 = 2000.
        score = 500 * (Level + 1);
		
        return score;
    }

    private int GetPassScore(float speed, int absDeltachannel, int combo)
    {

		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		uint carLevel = playerDriver.VehicleID % 10;
		float carLevelRate = 1f;
		
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			carLevelRate = 1.05f;
		}
		else if(carLevel == 2)
		{
			carLevelRate = 1.11f;
		}
		else
		{
			carLevelRate = 1.22f;
		}
        // A lane difference above 1 counts as a far pass worth base 10; 0 or 1 counts as near and
        // is worth 30.
        if (absDeltachannel > 1)
        {
            GameDataStaticMgr.IncPassedCarNumFar();
        }
        else
        {
            GameDataStaticMgr.IncPassedCarNumNear();
        }

        int score = 0;
        score = (absDeltachannel > 1) ? 10 : 30;
        score = Mathf.RoundToInt(score * carLevelRate);
        // Adds the player level plus 120 for each whole 1.0 of tier rate above 1. Example on tier
        // 2 with playerLvl 3: base 30 * 1.11 rounds to 33, then 3 + 13.2 rounds to 16, giving 49
        // before speed.
        score += Mathf.RoundToInt(1f * playerLvl + (carLevelRate - 1) * 10 * 12);
        score += Mathf.RoundToInt(speed * 0.2f);
		score = Mathf.RoundToInt(score*1f*(1f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));
        return score;
    }

    private float GetChaSpeedScore(float speed)
    {
        float score = 0f;
        float miles = speed * 3.6f;
        // Speed times 3.6, integer-divided by 100, picks the entry; speed 30 gives 108 and index
        // 1, so the result is 0.2 * 41.666668, about 8.33.
        score = speedCoef[Mathf.Min(((int)miles) / 100, speedCoef.Length - 1)];
        return 0.2f *score;
    }

    private int GetChaChaChaScore(float speed, int combotimes = 1)
    {
		GameDataStaticMgr.AddCha(combotimes);
        int score = 0;
		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		uint carLevel = playerDriver.VehicleID % 10;
		int maxtimes = 3;
		float ScoreBase = 40;
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			maxtimes = 5;
			ScoreBase = 50;
		}
		else if(carLevel == 2)
		{
			maxtimes = 7;
			ScoreBase = 70;
		}
		else
		{
			maxtimes = 10;
			ScoreBase = 90;
		}
		// Combo counts add twice, once clamped to maxtimes and once reduced by one. Example on
		// tier 0 with combotimes 2 and speed 30: 80 + 8.33 + 40 rounds to 128.
		score = Mathf.RoundToInt(
			Mathf.Clamp(combotimes, 0, maxtimes) * ScoreBase
			+ GetChaSpeedScore(speed)
			+ Mathf.Clamp(combotimes - 1, 0, maxtimes-1) * ScoreBase);
		
		
		score = Mathf.RoundToInt(score*1f*(1f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));
        return score;
    }

    /// <summary>
    ///  getchacha
    ///  组合模式
    /// </summary>
    private int GetChaChaChaScoreModeCombo(float speed, int combotimes = 1)
    {
        GameDataStaticMgr.AddCha(combotimes);
        int score = 0;
        ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;

        uint carLevel = playerDriver.VehicleID % 10;
        int maxtimes = 3;
        float ScoreBase = 400;
        if (carLevel == 0)
        {
        }
        else if (carLevel == 1)
        {
            maxtimes = 5;
            ScoreBase = 500;
        }
        else if (carLevel == 2)
        {
            maxtimes = 7;
            ScoreBase = 550;
        }
        else
        {
            maxtimes = 10;
            ScoreBase = 600;
        }
        score = Mathf.RoundToInt(
            Mathf.Clamp(combotimes, 0, maxtimes) * ScoreBase
            + GetChaSpeedScore(speed)
            + Mathf.Clamp(combotimes - 1, 0, maxtimes - 1) * ScoreBase);
        // Unlike the other formulas, the first factor is at least 6: mLevel 0 keeps the multiplier
        // at 1, mLevel 2 gives 1 + 6 * 0.1 = 1.6, and mLevel 10 gives 6.
        score = Mathf.RoundToInt(score * 1f * (1f + Mathf.Max(mLevel, 6) * Mathf.Min(0.05f * mLevel, 2.5f)));
        return score;
    }

    private int GetDestroyScore(float speed)
    {
      int score = 0;
      int Base = 300; 
	  score = Mathf.RoundToInt(Base + speed * 0.2f);
	  
      // Example: speed 100 gives 320 before the level multiplier.
      score = Mathf.RoundToInt(score * 1f * (1f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));
      return score;
    }

    private int GetHardDestroyScore(float speed)
    {
        int score = 0;
        int Base = 50;
        score = Mathf.RoundToInt(Base + speed * 0.2f);
        // Example: speed 100 gives 50 + 20 = 70 at mLevel 0.
        score = Mathf.RoundToInt(score * 1f * (1f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));
        return score;
    }

    int GetNo2DestroyScore(float speed, int absDeltachannel)
    {
		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		uint carLevel = playerDriver.VehicleID % 10;
		
		float carLevelRate = 1f;
		
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			carLevelRate = 1.05f;
		}
		else if(carLevel == 2)
		{
			carLevelRate = 1.11f;
		}
		else
		{
			carLevelRate = 1.22f;
		}
		
        int score = 0;
        int Base = 150;
        score = Mathf.RoundToInt(Base*carLevelRate);
        // The final score scales the tier-scaled value above with offset 0.5: at level 0 on
        // tier 0 this gives 75.
        score = Mathf.RoundToInt(score * 1f * (0.5f+ mLevel*Mathf.Min(0.05f*mLevel,2.5f)));

        return score;
    }
	
	private int GetGasStationScoreModeCombo(float speed)
	{
		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		uint carLevel = playerDriver.VehicleID % 10;
		
		float carLevelRate = 1f;
		
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			carLevelRate = 1.05f;
		}
		else if(carLevel == 2)
		{
			carLevelRate = 1.11f;
		}
		else
		{
			carLevelRate = 1.22f;
		}
		
		int score = 0;
		// Brackets on Level set the per-level base: Level 4 gives 6000 * 5 = 30000 on tier 0,
		// Level 5 jumps to 60000, and Level 16 or higher is a flat 100000 with no tier rate.
		if(Level < 5)
		{
			score = Mathf.RoundToInt(6000*(Level+1) * carLevelRate);
		}
		else if(Level < 8)
		{
			score = Mathf.RoundToInt(10000*(Level+1) * carLevelRate);
		}
		else if(Level < 12)
		{
			score = Mathf.RoundToInt(20000*(Level+1) * carLevelRate);
		}
		else if(Level < 16)
		{
			score = Mathf.RoundToInt(40000*(Level+1) * carLevelRate);
		}
		else
		{
			score = 100000;
		}
		return score;
	}
	
    int GetGasStationScore(float speed)
    {
		ssPlayerVehicle playerDriver = ssPlayerVehicle.Instance;
		
		uint carLevel = playerDriver.VehicleID % 10;
		
		float carLevelRate = 1f;
		
		if(carLevel == 0)
		{
		}
		else if(carLevel == 1)
		{
			carLevelRate = 1.05f;
		}
		else if(carLevel == 2)
		{
			carLevelRate = 1.11f;
		}
		else
		{
			carLevelRate = 1.22f;
		}		
		
        int score = 0;
		// Example: Level 2 on tier 1 gives 3000 * 3 * 1.05 = 9450.
		score = Mathf.RoundToInt(3000*(Level+1) * carLevelRate);
        return score;
    }
	
    /// <summary>
    /// 巨石躲闪
    /// </summary>
    /// <returns></returns>
    public static int GetRockDodgeScore()
    {
        return 1500;
    }

    /// <summary>
    /// 巨石完美躲闪
    /// </summary>
    /// <param name="collisiontimes"></param>
    /// <returns></returns>
    public static int GetPerfectRockDodgeScore(int collisiontimes)
    {
        // Zero or fewer collisions earn the largest award; any count above 1 earns 6000.
        if (collisiontimes <= 0)
        {
            return 50000;
        }
        else if (collisiontimes == 1)
        {
            return 10000;
        }
        else
        {
            return 6000;
        }
    }
}

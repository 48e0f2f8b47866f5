// Stand-in for the game server's race answers: a race's start data (the player's car from the bundled car table), its end, emergency gas, the station map, hearts and energy.
using System;
using Protocol;
using SSRes;

public partial class Responder
{
	private const uint HeartRefillSeconds = 600;
	private const uint MaxHearts = 5;
	private const uint EnergyRechargeSeconds = 300;
	private const byte BuyEnergyPerDay = 3;
	private const int StationNum = 3;
	private const int FlightStation = 1;
	private const uint EmergencyGasGold = 500;
	private const int EmergencyGasTrophy = 5;
	private const byte EmergencyGasRatio = 40;

	private static readonly VehicleParam[] Cars = Table<VehicleParam>("VehicleParam.bytes");

	/// <summary>The mode and station of the race this session started, for its end.</summary>
	private byte m_RaceMode;
	private ushort m_RaceStation;
	private byte m_RaceRate;
	private uint m_RaceTank;

	/// <summary>
	/// A race start spends a heart (not the tutorial's) and a station race its energy; the start data carries the car at
	/// the record's stat levels, the racer, the items used, the combo or station config; emergency gas is bought at the
	/// start data's price and fills the share of the tank the car's bEmergentGasRatio names. The end pays the race's score
	/// and coins; a station race won raises the station's star record and pays its first-reach awards. Hearts come back
	/// one each HeartRefillSeconds after one was spent, energy a point each EnergyRechargeSeconds; energy can be bought
	/// BuyEnergyPerDay times at any time.
	/// </summary>
	private void FillRace(CSMSGIDS reqID, CSMsgPara reqPara, CSMsgPara resPara)
	{
		uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		switch (reqID)
		{
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO:
				{
					PlayerBaseInfo info = resPara.stResPlayerInfoPara.stPlayerBaseInfo;
					info.bBuyEnergyRemainNum = BuyEnergyPerDay;
					info.stVisibleInfo.dwLatestUnlockedStationID = m_Record.LatestStation;
					info.stStationInfo.wStationNum = (ushort)m_Record.StationRates.Count;
					for (int i = 0; i < m_Record.StationRates.Count; i++)
					{
						info.stStationInfo.astStaionInfo[i].bRateRecord = m_Record.StationRates[i];
					}
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_START_GAME:
				{
					CSReqStartGamePara req = reqPara.stReqStartGamePara;
					CSResStartGamePara res = resPara.stResStartGamePara;
					m_RaceMode = req.bGameMode;
					m_RaceStation = req.wStartStationID;
					m_RaceRate = req.bStartRateID;
					if (req.bGameMode == ProtocolMacros.GM_STATION)
					{
						if (m_Record.Energy == ProtocolMacros.MAX_ENERGY_VALUE)
						{
							m_Record.EnergyTime = now;
						}
						m_Record.Energy -= Math.Min(m_Record.Energy, StationCfg(req.wStartStationID).astRateCfgs[req.bStartRateID].wEnergyCost);
					}
					else if (req.bGameMode != ProtocolMacros.GM_ROOKIE_TUTORIAL && m_Record.Tire > 0)
					{
						if (m_Record.Tire == MaxHearts)
						{
							m_Record.TireTime = now;
						}
						m_Record.Tire--;
					}
					res.dwCurTireNum = m_Record.Tire;
					UseItems(req, res);
					FillStartData(req, res.stStartGameData);
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_END_GAME:
				EndRace(reqPara.stReqEndGamePara, resPara.stResEndGamePara);
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS:
				// The price the race's start data named, in the currency asked.
				if (reqPara.stReqBuyEmergencyGasPara.bPayType == ProtocolMacros.EPT_PAY_GOLD)
				{
					m_Record.Gold -= Math.Min(m_Record.Gold, EmergencyGasGold);
				}
				else
				{
					m_Record.Diamonds -= Math.Min(m_Record.Diamonds, EmergencyGasTrophy);
				}
				resPara.stResBuyEmergencyGasPara.dwRemainGold = m_Record.Gold;
				resPara.stResBuyEmergencyGasPara.dwRemainTrophy = (uint)m_Record.Diamonds;
				m_Record.Save();
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_USE_EMERGENCY_GAS:
				// The car's gas after it (thousandths, as the client reads it): the emergency share of its tank.
				resPara.stResUseEmergencyGasPara.dwCurGas = m_RaceTank * EmergencyGasRatio / 100;
				break;
			case CSMSGIDS.CS_MSG_REQ_GET_GAMEMODE_INFO:
				// The combo race runs as the speed kind, for a week more.
				resPara.stResGetGameModeInfoPara.bGameModeNum = 1;
				resPara.stResGetGameModeInfoPara.astGameModeArray[0].bGameMode = 0;
				resPara.stResGetGameModeInfoPara.astGameModeArray[0].dwGameModeEndTime = now + 7 * 86400;
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_GET_STATION_CFG:
				{
					CSResGetStationCfg res = resPara.stResGetStationCfg;
					res.bHasUpdate = (byte)(reqPara.stReqGetStationCfg.dwVersion == 1 ? 0 : 1);
					res.stStationArray.dwVersion = 1;
					res.stStationArray.wStationNum = StationNum;
					for (int i = 0; i < StationNum; i++)
					{
						res.stStationArray.astStationCfgs[i] = StationCfg(i);
					}
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_UNLOCK_STATION:
				{
					uint id = reqPara.stReqUnlockStation.dwStationID;
					ushort keys = StationCfg((int)id).wKeyNum;
					if (id == m_Record.LatestStation + 1 && m_Record.StationKey >= keys)
					{
						m_Record.StationKey -= keys;
						m_Record.LatestStation = id;
						m_Record.Save();
					}
					resPara.stResUnlockStation.wLatestUnlockedStaionID = (ushort)m_Record.LatestStation;
					resPara.stResUnlockStation.dwStationKeyNum = m_Record.StationKey;
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_RECHARGE_ENERGY:
				{
					// a recharge not yet running starts now
					m_Record.EnergyTime = m_Record.EnergyTime == 0 ? now : m_Record.EnergyTime;
					while (m_Record.Energy < ProtocolMacros.MAX_ENERGY_VALUE && now - m_Record.EnergyTime >= EnergyRechargeSeconds)
					{
						m_Record.Energy++;
						m_Record.EnergyTime += EnergyRechargeSeconds;
					}
					resPara.stResRechargeEnergyPara.dwCurEnergy = m_Record.Energy;
					resPara.stResRechargeEnergyPara.dwRemainRechargeTime = m_Record.Energy < ProtocolMacros.MAX_ENERGY_VALUE ? EnergyRechargeSeconds - (now - m_Record.EnergyTime) : 0;
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY:
				resPara.stResBuyCommodityPara.bRemainBuyEnergyNum = BuyEnergyPerDay;
				break;
			case CSMSGIDS.CS_MSG_REQ_REFILL_TIRE:
				{
					m_Record.TireTime = m_Record.TireTime == 0 ? now : m_Record.TireTime;
					while (m_Record.Tire < MaxHearts && now - m_Record.TireTime >= HeartRefillSeconds)
					{
						m_Record.Tire++;
						m_Record.TireTime += HeartRefillSeconds;
					}
					CSResRefillTirePara res = resPara.stResRefillTirePara;
					res.dwNewTireNum = m_Record.Tire;
					res.dwRefillTime = HeartRefillSeconds;
					// at full hearts the whole period: the client's countdown runs from the race start that spends one
					res.dwRemainRefillTime = m_Record.Tire < MaxHearts ? HeartRefillSeconds - (now - m_Record.TireTime) : HeartRefillSeconds;
					m_Record.Save();
				}
				break;
		}
	}

	/// <summary>The items the player ticked for the race are used at its start (one each).</summary>
	private void UseItems(CSReqStartGamePara req, CSResStartGamePara res)
	{
		for (int i = 0; i < req.bUseItemNum; i++)
		{
			PlayerRecord.Thing item = m_Record.Items.Find(t => t.ID == req.UseItemID[i]);
			if (item == null || item.Value <= 0)
			{
				continue;
			}
			item.Value--;
			GameItemChangeInfo change = res.astGameItemChangeInfo[res.bChangedGameItemNum++];
			change.dwItemID = item.ID;
			change.dwCurNum = (uint)item.Value;
			change.dwUsedNum = 1;
		}
	}

	private void FillStartData(CSReqStartGamePara req, StartGameData data)
	{
		// The racer picked for the race, when the record owns it, is the record's racer from now on.
		if (m_Record.Items.Exists(t => t.ID == req.dwRacerID))
		{
			m_Record.RacerID = req.dwRacerID;
		}
		PlayerRecord.Owned racer = m_Record.Racers.Find(r => r.ID == m_Record.RacerID);
		data.stRacerInfo.dwID = m_Record.RacerID;
		data.stRacerInfo.bLevel = racer != null ? racer.Level : (byte)1;
		data.wGoldRatio = 1000;
		data.wScoreRatio = 1000;
		data.wBuyInGameRatio = 1000;
		data.dwEmergencyGasGoldPrice = EmergencyGasGold;
		data.dwEmergencyGasTrophyPrice = EmergencyGasTrophy;
		FillCar(req.bGameMode == ProtocolMacros.GM_ROOKIE_TUTORIAL ? m_Record.CarID : req.dwVehicleID, data.stVehicleParam);
		if (req.bGameMode == ProtocolMacros.GM_COMBO)
		{
			// Energy (of 1000): 50 a coin, 100 a car destroyed, 50 lost in a crash; 50 for a combo of 2, 100 for 5.
			ComboModeCfg combo = data.stComboModeCfg;
			data.bHasComboModeCfg = 1;
			combo.dwAddPowerValueEachGold = 50000;
			combo.dwAddPowerValueDestroyCar = 100000;
			combo.dwConsumePowerValueCrashCar = 50000;
			combo.dwFirstLvlPowerThreshold = 300;
			combo.dwSecondLvlPowerThreshold = 600;
			combo.dwLargerTime = 8000;
			combo.dwAddPowerValueComboNum = 2;
			combo.astAddPowerComboArray[0].dwComboNum = 2;
			combo.astAddPowerComboArray[0].dwPowerValue = 50000;
			combo.astAddPowerComboArray[1].dwComboNum = 5;
			combo.astAddPowerComboArray[1].dwPowerValue = 100000;
		}
		if (req.bGameMode == ProtocolMacros.GM_STATION)
		{
			SingleStationCfg station = StationCfg(req.wStartStationID);
			StationStartParam start = data.stStationStartParam;
			data.bHasStationStartParam = 1;
			start.wStartStationID = req.wStartStationID;
			start.bStartRateID = req.bStartRateID;
			start.stSingleStationCfg.dwStationID = station.dwStationID;
			start.stSingleStationCfg.dwBossID = station.dwBossID;
			start.stSingleStationCfg.bIsDFMode = station.bIsDFMode;
			start.stSingleStationCfg.stRateCfg = station.astRateCfgs[req.bStartRateID];
		}
	}

	/// <summary>
	/// The car's physics as the client reads them (thousandths): its row of the bundled car table at the record's
	/// stat levels (accel, speed, gas), and buffer times (ms) and forces.
	/// </summary>
	private void FillCar(uint nativeID, VehiclePhyParam param)
	{
		PlayerRecord.Car car = m_Record.Cars.Find(c => c.ID == nativeID);
		uint id = car != null ? nativeID + car.Rate - nativeID % 10 : nativeID;
		VehicleParam row = Array.Find(Cars, r => r.iVehicleID == id) ?? Array.Find(Cars, r => r.iVehicleID == nativeID);
		int accel = car != null ? car.Levels[0] : 0, speed = car != null ? car.Levels[1] : 0, gas = car != null ? car.Levels[2] : 0;
		param.dwVehicleID = id;
		param.dwMass = Milli(row.fMass);
		param.dwMaxSpeed = Milli(row.MaxSpeed[speed]);
		param.dwInitialSpeed = Milli(row.fInitialSpeed);
		param.dwAccelCoef = Milli(row.AccelCoef[accel]);
		param.dwWinAccelCoef = Milli(row.fWinAccelCoef);
		param.bAccelerationCurveID = row.bAccelerationCurveID;
		param.bWinAccelCurveID = row.bWinAccelCurveID;
		param.dwGravity = Milli(row.fGravity);
		param.dwDamping = Milli(row.fDamping);
		param.dwBounciness = Milli(row.fBounciness);
		param.iCollisionSpeed = (int)Milli(row.fCollisionSpeed);
		param.dwMaxCollisionStayTime = Milli(row.fMaxCollisionStayTime);
		param.dwChangeSubTrackMaxSpeed = Milli(row.fChangeSubTrackMaxSpeed);
		param.dwChangeSubTrackMinSpeed = Milli(row.fChangeSubTrackMinSpeed);
		param.dwJumpSpeed = Milli(row.fJumpSpeed);
		param.dwJumpCD = Milli(row.fJumpCD);
		param.dwTankCapacity = m_RaceTank = Milli(row.fTankCapacity);
		param.dwGasConsumSpeed = Milli(row.GasConsumSpeed[gas]);
		param.bCheckPointGasRatio = 50;
		param.bEmergentGasRatio = EmergencyGasRatio;
		param.dwLife = (uint)row.HP[0];
		param.dwBigBoostTime = 3000;
		param.dwBigBoostForce = 50000;
		param.dwSuperNitroTime = 5000;
		param.dwSuperNitroForce = 60000;
		param.dwMiniJetTime = 1000;
		param.dwMiniJetForce = 2000;
		param.dwSpecialMiniBoostTime = 1000;
		param.dwSpecialMiniBoostForce = 2000;
		param.dwLandMiniBoostTime = 1000;
		param.dwLandMiniBoostForce = 2000;
		param.dwCheckBoostTime = 2000;
		param.dwFlyTime = 5000;
		param.dwGhostTime = 3000;
		param.dwMagnetTime = 8000;
		param.dwShootTime = 5000;
		param.dwShootScoreRatio = 1000;
		param.dwEnergyBombScoreRatio = 1000;
		param.wHijackTime = 10000;
		param.wChaDistRatioX = 1000;
		param.wChaDistRatioY = 1000;
		param.wChaDistRatioZ = 1000;
	}

	private static uint Milli(float value)
	{
		return (uint)Math.Round(value * 1000);
	}

	/// <summary>
	/// The end of a race with its data: the score and coins as the client counted them, the coins added to the gold,
	/// a point of experience a thousand points. A station race is won when every win condition holds; then the
	/// station's record rises to the rate played (plus one), and the first time a rate is won its first-reach awards
	/// are paid. The tutorial's end pays a fixed gold award. The items the client reports used in the race are spent.
	/// </summary>
	private void EndRace(CSReqEndGamePara req, CSResEndGamePara res)
	{
		for (int i = 0; i < req.bUsedGameItemNum; i++)
		{
			PlayerRecord.Thing item = m_Record.Items.Find(t => t.ID == req.astGameItemUseInfo[i].dwItemID);
			if (item != null)
			{
				item.Value = Math.Max(0, item.Value - req.astGameItemUseInfo[i].wUsedNum);
			}
		}
		res.ullPreExp = m_Record.Exp;
		if (m_RaceMode == ProtocolMacros.GM_ROOKIE_TUTORIAL && req.bEndGameReason == 0)
		{
			res.dwFinalGold = 500;
		}
		else if (req.bHasEndGameData == 1)
		{
			EndGameData data = req.stEndGameData;
			res.dwBaseScore = res.dwFinalScore = data.dwScore;
			res.dwBaseGold = res.dwFinalGold = data.dwTotalCoinCount;
			res.ullBaseExp = data.dwScore / 1000;
			m_Record.Exp += res.ullBaseExp;
			m_Record.SingleGames++;
			if (m_RaceMode != ProtocolMacros.GM_STATION && m_RaceMode != ProtocolMacros.GM_DF && data.dwScore > m_Record.BestScore)
			{
				m_Record.BestScore = data.dwScore;
				res.dwFlag |= 1u << ProtocolMacros.EEGF_NEW_RECORD | 1u << ProtocolMacros.EEGF_CAN_SHOWOFF_NEW_RECORD;
			}
			if (m_RaceMode == ProtocolMacros.GM_STATION && data.bHasStationStat == 1)
			{
				EndStation(data.stStationStat, res);
			}
		}
		m_Record.Gold += res.dwFinalGold;
		res.dwCurGold = m_Record.Gold;
		res.ullCurExp = m_Record.Exp;
		res.wLatestUnlockedStationID = (ushort)m_Record.LatestStation;
		m_RaceMode = 0;
		m_Record.Save();
	}

	private void EndStation(StationStatData stat, CSResEndGamePara res)
	{
		SingleRateCfg rate = StationCfg(m_RaceStation).astRateCfgs[m_RaceRate];
		for (int i = 0; i < rate.stWinConds.bCondNum; i++)
		{
			JudgeCond cond = rate.stWinConds.astConds[i];
			uint value = stat.StationParam[cond.bParamType];
			if (cond.bParamOp == 0 ? value > cond.dwParamValue : value < cond.dwParamValue)
			{
				return;
			}
		}
		res.dwFlag |= 1u << ProtocolMacros.EEGF_WIN_STATION;
		while (m_Record.StationRates.Count <= m_RaceStation)
		{
			m_Record.StationRates.Add(0);
		}
		if (m_Record.StationRates[m_RaceStation] > m_RaceRate)
		{
			return;
		}
		res.dwFlag |= 1u << ProtocolMacros.EEGF_FIRST_WIN_RATE;
		m_Record.StationRates[m_RaceStation] = (byte)(m_RaceRate + 1);
		for (int i = 0; i < rate.stFirstReachAwards.bAwardNum; i++)
		{
			AwardInfo award = rate.stFirstReachAwards.astAwards[i];
			if (award.bContentType == ProtocolMacros.EACT_GOLD)
			{
				res.dwFinalGold += award.stContent.dwGoldNum;
			}
			else if (award.bContentType == ProtocolMacros.EACT_ITEM && award.stContent.stItemValue.dwItemID == ProtocolMacros.EVTID_STATION_KEY)
			{
				m_Record.StationKey += (uint)award.stContent.stItemValue.iItemValue;
			}
		}
	}

	/// <summary>
	/// Station id's config: the first is open, each next one takes two keys to unlock; the first has a talk before its
	/// first race; the second is a flight station (its race a shooting one, the player's weapon on the car). Four
	/// rates (the standard race and three stars), each a run of 1000 more than the one before that
	/// ends and is won at that mileage, for energy 10 + 5 a star; winning a rate the first time pays 200 gold and a key.
	/// </summary>
	private static SingleStationCfg StationCfg(int id)
	{
		SingleStationCfg cfg = new SingleStationCfg();
		cfg.dwStationID = (uint)id;
		cfg.iPosX = 150 + 200 * id;
		cfg.iPosY = 200;
		SetText(cfg.szTitle, "Station " + (id + 1));
		SetText(cfg.szDesc, "Reach the mileage before the gas runs out.");
		SetText(cfg.szFailTips, "Pick up gas on the way.");
		cfg.wKeyNum = (ushort)(id > 0 ? 2 : 0);
		cfg.wDialogID = (ushort)(id == 0 ? 3 : 0);
		cfg.bIsDFMode = (byte)(id == FlightStation ? 1 : 0);
		if (cfg.bIsDFMode == 1)
		{
			SetText(cfg.szDesc, "Reach the mileage shooting your way through.");
		}
		cfg.bRateNum = 4;
		for (byte r = 0; r < cfg.bRateNum; r++)
		{
			SingleRateCfg rate = cfg.astRateCfgs[r];
			uint mileage = 1000u * (uint)(r + 1);
			rate.bRateStar = r;
			rate.bLogicType = (byte)(cfg.bIsDFMode == 1 ? ProtocolMacros.ESLT_DF_MODE : ProtocolMacros.ESLT_LIMITMILAGE_BARRIER);
			// a flight station's traffic comes in the rows of the station formation group 2 (StationBaseFormation)
			rate.dwFormationID = (uint)(cfg.bIsDFMode == 1 ? 2 : 0);
			rate.wEnergyCost = (ushort)(10 + 5 * r);
			rate.stEndConds.bCondNum = 1;
			rate.stEndConds.astConds[0].bParamType = ProtocolMacros.ECPT_MILAGE;
			rate.stEndConds.astConds[0].bParamOp = 1;
			rate.stEndConds.astConds[0].dwParamValue = mileage;
			rate.stWinConds.bCondNum = 1;
			rate.stWinConds.astConds[0].bParamType = ProtocolMacros.ECPT_MILAGE;
			rate.stWinConds.astConds[0].bParamOp = 1;
			rate.stWinConds.astConds[0].dwParamValue = mileage;
			rate.stFirstReachAwards.bAwardNum = 2;
			rate.stFirstReachAwards.astAwards[0].bContentType = ProtocolMacros.EACT_GOLD;
			rate.stFirstReachAwards.astAwards[0].stContent.dwGoldNum = 200;
			rate.stFirstReachAwards.astAwards[1].bContentType = ProtocolMacros.EACT_ITEM;
			rate.stFirstReachAwards.astAwards[1].stContent.stItemValue = new ItemValueInfo();
			rate.stFirstReachAwards.astAwards[1].stContent.stItemValue.dwItemID = ProtocolMacros.EVTID_STATION_KEY;
			rate.stFirstReachAwards.astAwards[1].stContent.stItemValue.iItemValue = 1;
			SetText(rate.szGoalDesc, "Run " + mileage);
		}
		return cfg;
	}
}

// Stand-in for the game server's garage answers: car refits, upgrades and power change, racer and weapon levels, car skills.
using System;
using System.Collections.Generic;
using Protocol;

public partial class Responder
{
	private const uint PowerChangeSeconds = 600;
	private const uint SkillCarID = 10050;

	/// <summary>
	/// Fills the answer to a garage request from the player record, as bookkeeping: a refit, upgrade or level-up raises
	/// the level it names by one; a price is paid only where the request carries it (R-car refit, power change).
	/// </summary>
	private void FillGarage(CSMSGIDS reqID, CSMsgPara reqPara, CSMsgPara resPara)
	{
		uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		switch (reqID)
		{
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO:
				FillCars(resPara.stResPlayerInfoPara.stPlayerBaseInfo);
				return;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_VEHICLE:
				{
					PlayerRecord.Car car = CarOf(reqPara.stReqRefitVehiclePara.dwVehicleID);
					CSResRefitVehiclePara res = resPara.stResRefitVehiclePara;
					res.bLevel = ++car.Levels[reqPara.stReqRefitVehiclePara.bRefitType];
					res.stVehicleID.dwVehicleID = car.ID;
					res.stVehicleID.bRate = car.Rate;
				}
				break;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_UPGRADE_VEHICLE:
				{
					// The upgraded car is the next rate of the same car, its stats from level 0 again.
					PlayerRecord.Car car = CarOf(reqPara.stReqUpgradeVehiclePara.dwVehicleID);
					CSResUpgradeVehiclePara res = resPara.stResUpgradeVehiclePara;
					res.stOldVehicleID.dwVehicleID = car.ID;
					res.stOldVehicleID.bRate = car.Rate++;
					res.stNewVehicleID.dwVehicleID = car.ID;
					res.stNewVehicleID.bRate = car.Rate;
					car.Levels = new List<byte> { 0, 0, 0 };
					if (m_Record.CarID == car.ID)
					{
						m_Record.CarRate = car.Rate;
					}
				}
				break;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_RCAR:
				{
					CSReqSpecialCarRefitPara req = reqPara.stCSReqSpecialCarRefitPara;
					CSResSpecialCarRefitPara res = resPara.stCSResSpecialCarRefitPara;
					res.bRefitLv = ++CarOf(req.dwVehicleID).RefitLevel;
					res.dwConsumedGold = Pay(req.dwPaidGod, req.dwPaidTrophy);
					res.dwConsumedTrophy = req.dwPaidTrophy;
				}
				break;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_GET_CHANGE_POWER_CFG:
				{
					// One power level for each step of a car's run-in: ten minutes, 1000 gold to start, 10 diamonds to finish at once.
					VehicleChangePowerArray cfg = resPara.stCSResGetVehicleChangePowerCfgPara.stVehicleChangePowerArray;
					resPara.stCSResGetVehicleChangePowerCfgPara.bNeedUpdate = 1;
					cfg.dwVersion = 1;
					cfg.wPowerLvlNum = 3;
					for (int i = 0; i < cfg.wPowerLvlNum; i++)
					{
						cfg.astVehiclePowerLvlCfg[i].dwNeedTime = PowerChangeSeconds;
						cfg.astVehiclePowerLvlCfg[i].dwSlowPaidGold = 1000;
						cfg.astVehiclePowerLvlCfg[i].dwFastPaidTrophy = 10;
					}
				}
				return;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_CHANGE_POWER:
				{
					// Mode 1 starts the run-in, mode 2 (ECPF_ADVANCE) finishes it at the next power level.
					CSReqChangePowerPara req = reqPara.stCSReqChangePowerPara;
					CSResChangePowerPara res = resPara.stCSResChangePowerPara;
					PlayerRecord.Car car = CarOf(req.dwVehicleID);
					if (req.bChangePowerMode == (byte)ENMCHANGEPOWERFUNCTIONCODE.ECPF_ADVANCE)
					{
						car.PowerLvl++;
						car.PowerStartTime = 0;
					}
					else
					{
						car.PowerStartTime = now;
					}
					Pay(req.dwPaidGold, req.dwPaidTrophy);
					res.bPowerLevel = car.PowerLvl;
					res.dwPowerStartTime = car.PowerStartTime;
					res.dwConsumedTrophy = req.dwPaidTrophy;
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_UPGRADE_RACER_SKILL:
				{
					RacerInfo racer = resPara.stResUpgradeRacerSkillPara.stRacerInfo;
					racer.dwID = reqPara.stReqUpgradeRacerSkillPara.dwRacerID;
					racer.bLevel = ++OwnedOf(m_Record.Racers, racer.dwID).Level;
					racer.bSkillInfoNum = ProtocolMacros.ERST_MAX;
					for (int i = 0; i < racer.bSkillInfoNum; i++)
					{
						racer.astRacerSkillInfo[i].bID = (byte)i;
						racer.astRacerSkillInfo[i].bLevel = racer.bLevel;
					}
				}
				break;
			case CSMSGIDS.CS_MSG_ITEM_REQ_UPGRADE_WEAPON:
				resPara.stResUpgradeWeaponPara.bCurLevel = ++OwnedOf(m_Record.Weapons, reqPara.stReqUpgradeWeaponPara.dwWeaponID).Level;
				break;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_DEFAULT_SKILL_INFO:
				// Car 2 comes with a skill of its own.
				resPara.stCSResGetVehicleDefSkillInfoPara.bNeedUpdate = 1;
				resPara.stCSResGetVehicleDefSkillInfoPara.stVehicleSkillInfoArray.dwVersion = 1;
				resPara.stCSResGetVehicleDefSkillInfoPara.stVehicleSkillInfoArray.wNum = 1;
				SetCarSkill(resPara.stCSResGetVehicleDefSkillInfoPara.stVehicleSkillInfoArray.astVehicleSkillInfo[0], 1, 10);
				return;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_ACTIVITY_INFO:
				{
					// This week's special: car 2 with one more skill, begun a day ago, for a week.
					VehicleSkillActivityInfo week = resPara.stResGetVehicleActivityInfoPara.astActivityInfo[0];
					resPara.stResGetVehicleActivityInfoPara.bActivityNum = 1;
					week.dwBeginDateTime = now - 86400;
					week.dwEndDateTime = now + 7 * 86400;
					week.bVehicleNum = 1;
					SetCarSkill(week.astActivityVehicleSkillInfo[0], 2, 20);
				}
				return;
			default:
				return;
		}
		m_Record.Save();
		FillFromRecord(resPara.select((long)reqID + 1), 0);
	}

	/// <summary>
	/// The player's cars as the player info shows them (their rates, stat, refit and power levels), the
	/// races finished and the gold-buy race counts.
	/// </summary>
	private void FillCars(PlayerBaseInfo info)
	{
		VehicleRefitArray cars = info.stVisibleInfo.stVehicleRefitDisplayInfo;
		cars.wVehicleRefitNum = (ushort)m_Record.Cars.Count;
		for (int i = 0; i < m_Record.Cars.Count; i++)
		{
			PlayerRecord.Car car = m_Record.Cars[i];
			VehicleRefit refit = cars.astVehicleRefit[i];
			refit.dwVehicleID = car.ID;
			refit.bRate = car.Rate;
			refit.bRefitLevel = car.RefitLevel;
			car.Levels.CopyTo(refit.szComponentLevel);
			refit.bPowerLvl = car.PowerLvl;
			refit.dwPowerStartTime = car.PowerStartTime;
		}
		info.stVisibleInfo.dwSingleGameCount = m_Record.SingleGames;
		info.stPlayerGoldBuyUnlockInfoArray.bPlayerGoldBuyUnlockInfoLen = (byte)m_Record.GoldBuyUnlocks.Count;
		for (int i = 0; i < m_Record.GoldBuyUnlocks.Count; i++)
		{
			info.stPlayerGoldBuyUnlockInfoArray.astPlayerGoldBuyUnlockInfo[i].dwCommodityID = m_Record.GoldBuyUnlocks[i];
		}
	}

	private PlayerRecord.Car CarOf(uint id)
	{
		PlayerRecord.Car car = m_Record.Cars.Find(c => c.ID == id);
		if (car == null)
		{
			car = new PlayerRecord.Car();
			car.ID = id;
			m_Record.Cars.Add(car);
		}
		return car;
	}

	private static PlayerRecord.Owned OwnedOf(List<PlayerRecord.Owned> list, uint id)
	{
		PlayerRecord.Owned owned = list.Find(o => o.ID == id);
		if (owned == null)
		{
			owned = new PlayerRecord.Owned();
			owned.ID = id;
			owned.Level = 1;
			list.Add(owned);
		}
		return owned;
	}

	/// <summary>
	/// Takes the gold and diamonds the client says it pays; returns the gold taken.
	/// </summary>
	private uint Pay(uint gold, uint trophy)
	{
		m_Record.Gold -= gold;
		m_Record.Diamonds -= (int)trophy;
		return gold;
	}

	private static void SetCarSkill(ActivityVehicleSkillInfo car, ushort skillID, int para)
	{
		car.dwVehicleID = SkillCarID;
		car.bSkillNum = 1;
		car.astSkill[0].wID = skillID;
		car.astSkill[0].iPara1 = para;
	}
}

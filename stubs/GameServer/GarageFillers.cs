// Stand-in for the game server's garage answers: car refits, upgrades and power change, racer and weapon levels, car skills.
using System;
using System.Collections.Generic;
using System.IO;
using Protocol;
using SSRes;
using tsf4g_tdr_csharp;

public partial class Responder
{
	private const uint PowerChangeSeconds = 600;
	private const uint SkillCarID = 10050;

	private static readonly RacerLevel[] RacerLevels = Table<RacerLevel>("RacerLevel.bytes");
	private static readonly FlightModeWeaponLevel[] WeaponLevels = Table<FlightModeWeaponLevel>("FlightModeWeaponLevel.bytes");

	/// <summary>
	/// Fills the answer to a garage request from the player record, as bookkeeping: a refit, upgrade or level-up raises
	/// the level it names by one at the price of the tables the client shows it from (the car table's enhance and upgrade
	/// prices, the racer and weapon level tables), refused when the record can't pay it; the R-car refit and power change
	/// pay what the request carries.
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
					byte type = reqPara.stReqRefitVehiclePara.bRefitType;
					res.dwConsumedGold = (uint)CarRow(car).EnhanceGold[car.Levels[type]];
					if (!PayPrice(ProtocolMacros.EPT_PAY_GOLD, res.dwConsumedGold, 0, res.stResultInfo))
					{
						break;
					}
					res.bLevel = ++car.Levels[type];
					res.stVehicleID.dwVehicleID = car.ID;
					res.stVehicleID.bRate = car.Rate;
				}
				break;
			case CSMSGIDS.CS_MSG_VEHICLE_REQ_UPGRADE_VEHICLE:
				{
					// The upgraded car is the next rate of the same car, its stats from level 0 again.
					PlayerRecord.Car car = CarOf(reqPara.stReqUpgradeVehiclePara.dwVehicleID);
					CSResUpgradeVehiclePara res = resPara.stResUpgradeVehiclePara;
					byte payType = reqPara.stReqUpgradeVehiclePara.bPayType;
					VehicleParam row = CarRow(car);
					res.dwConsumedGold = payType == ProtocolMacros.EPT_PAY_GOLD ? (uint)row.iUpgradeGold : 0;
					res.dwConsumedTrophy = payType == ProtocolMacros.EPT_PAY_GOLD ? 0 : (uint)row.iUpgradeTrophy;
					if (!PayPrice(payType, res.dwConsumedGold, res.dwConsumedTrophy, res.stResultInfo))
					{
						break;
					}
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
					PlayerRecord.Owned owned = OwnedOf(m_Record.Racers, racer.dwID);
					RacerLevel next = Array.Find(RacerLevels, r => r.dwRacerID == racer.dwID && r.bLevel == owned.Level + 1);
					if (!PayPrice(ProtocolMacros.EPT_PAY_GOLD, next != null ? next.dwUpgradeGold : 0, 0, resPara.stResUpgradeRacerSkillPara.stResultInfo))
					{
						break;
					}
					racer.bLevel = ++owned.Level;
					FillRacerSkills(racer);
				}
				break;
			case CSMSGIDS.CS_MSG_ITEM_REQ_UPGRADE_WEAPON:
				{
					// The cost of going up from the weapon's level, in the currency the client picked.
					CSReqUpgradeWeaponPara req = reqPara.stReqUpgradeWeaponPara;
					CSResUpgradeWeaponPara res = resPara.stResUpgradeWeaponPara;
					PlayerRecord.Owned weapon = OwnedOf(m_Record.Weapons, req.dwWeaponID);
					FlightModeWeaponLevel level = Array.Find(WeaponLevels, w => w.dwWeaponID == weapon.ID && w.dwLevel == weapon.Level);
					res.dwConsumedGold = req.bPayType == ProtocolMacros.EPT_PAY_GOLD && level != null ? level.dwUpgradeGold : 0;
					res.dwConsumedTrophy = req.bPayType != ProtocolMacros.EPT_PAY_GOLD && level != null ? level.dwUpgradeDiamond : 0;
					if (!PayPrice(req.bPayType, res.dwConsumedGold, res.dwConsumedTrophy, res.stResultInfo))
					{
						break;
					}
					res.bCurLevel = ++weapon.Level;
				}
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

	/// <summary>
	/// The racer's skills at its level, by ENMRACERSKILLTYPE: each value the sum of that skill's gains in the racer
	/// level table's rows of the levels reached.
	/// </summary>
	private static void FillRacerSkills(RacerInfo racer)
	{
		racer.bSkillInfoNum = ProtocolMacros.ERST_MAX;
		for (int i = 0; i < racer.bSkillInfoNum; i++)
		{
			racer.astRacerSkillInfo[i].bID = (byte)i;
			racer.astRacerSkillInfo[i].bLevel = racer.bLevel;
		}
		foreach (RacerLevel row in Array.FindAll(RacerLevels, r => r.dwRacerID == racer.dwID && r.bLevel <= racer.bLevel))
		{
			int[] gains = { row.iAddShootBonusScoreRatio, row.iAddSuperJetExtraTime, row.iAddMagnetExtraTime, row.iAddEnergyBombBonusScoreRatio,
				row.iAddInvisibleExtraTime, row.iAddScoreBonusRatio, row.iAddExpBonusRatio };
			for (int i = 0; i < gains.Length; i++)
			{
				racer.astRacerSkillInfo[i].iPara1 += gains[i];
			}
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

	/// <summary>The car table's row of the car at its rate.</summary>
	private static VehicleParam CarRow(PlayerRecord.Car car)
	{
		return Array.Find(Cars, r => r.iVehicleID == car.ID + car.Rate - car.ID % 10);
	}

	/// <summary>
	/// Takes a price in the currency asked (ENMPAYTYPE), or, when the record can't pay it, refuses as the client's own
	/// checks do: the result names the currency short. True when paid.
	/// </summary>
	private bool PayPrice(int payType, uint gold, uint trophy, PromptInfo result)
	{
		bool byGold = payType == ProtocolMacros.EPT_PAY_GOLD;
		if (byGold ? m_Record.Gold < gold : m_Record.Diamonds < trophy)
		{
			result.wID = (ushort)(byGold ? ProtocolMacros.ERR_CLIENT_GOLD_NOT_ENOUGH : ProtocolMacros.ERR_CLIENT_TROPHY_NOT_ENOUGH);
			return false;
		}
		Pay(byGold ? gold : 0, byGold ? 0 : trophy);
		return true;
	}

	/// <summary>A table bundled beside the program as the client reads it: a big-endian row count, then the rows.</summary>
	private static T[] Table<T>(string file) where T : tsf4g_csharp_interface, new()
	{
		byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, file));
		TdrReadBuf buf = new TdrReadBuf(ref data, data.Length);
		uint count = 0;
		buf.readUInt32(ref count);
		T[] rows = new T[count];
		for (int i = 0; i < count; i++)
		{
			rows[i] = new T();
			rows[i].unpack(ref buf, 0);
		}
		return rows;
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

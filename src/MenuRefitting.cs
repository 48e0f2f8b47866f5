using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Garage refit screen of a special (R) car: one refit level at a time from the RCarLevel table,
/// with the car's stats at the current and the next level, the cost of the next level and a pip
/// per level. Pip i stands for level i + 1.
/// </summary>
public class MenuRefitting : MenuComponent<MenuRefitting> {

	/// <summary>
	/// The stats of a refit level. Each has a row under Attributes named after the value.
	/// </summary>
	public enum SPERCARSKILLREADTYPE
	{
		SPEED,
		ACCEL,
		GAS,
		WEIGHT,
		CHANGEROADSPEED,
		EXTRAGOLDRATIO,
		MILEGEEXTRASCORE,
		SPECIALSKILL,
	}

	public UILabel m_SkillName;
	public UILabel m_SkillDes;
	public UILabel m_Level;
	public UIFilledSprite m_LevelBar;
	public Transform m_Levels;			//Level pips "0", "1", ... each with "On" and "Effect"
	public Transform m_Attributes;		//One row per SPERCARSKILLREADTYPE with "Value", "Next", "Up" and "Lock"
	public UILabel m_Gold;				//Gold for the next level
	public UILabel m_Trophy;			//Trophies for the next level
	public GameObject m_ButtonRefit;
	public GameObject m_RefitFull;

	/// <summary>
	/// Set by the refit reply before it refreshes; the rebuild then marks the stats the new level
	/// raised, and clears it.
	/// </summary>
	[HideInInspector] public bool bUpgradeRefresh = false;

	int m_LevelUpIndex = 0;

	/// <summary>
	/// The pip the next refit lights, i.e. the current level of the shown car.
	/// </summary>
	public int LevelUpIndex
	{
		get { return m_LevelUpIndex; }
	}

	uint CurCarID
	{
		get
		{
			List<uint> carsTypeList = Garage.Instance.m_CurCarsTypeList;
			return carsTypeList[Garage.Instance.m_CurrentIndex];
		}
	}

	public override void RebuildWidget()
	{
		uint carID = CurCarID;
		ssPlayerProfile profile = ssGame.Instance.m_PlayerProfile;
		uint maxLevel = profile.GetRCarMaxLevel(carID);

		// A car the player does not own shows level 0 and cannot be refitted.
		ssVehicleInfo vehicleInfo = ssVehicleData.QueryVehicleInfo(carID, false);
		uint curLevel = vehicleInfo != null ? (uint)vehicleInfo.bRefitLevel : 0;
		if (curLevel > maxLevel)
		{
			curLevel = maxLevel;
		}
		m_LevelUpIndex = (int)curLevel;

		SSRes.RCarLevelCfg baseCfg = profile.GetRCarLevelInfo(carID, 0);
		if (baseCfg != null)
		{
			m_SkillName.text = StringUtility.UTF8BytesToString(ref baseCfg.szSkillName);
			m_SkillDes.text = StringUtility.UTF8BytesToString(ref baseCfg.szSkillDes);
		}

		if (curLevel < maxLevel)
		{
			m_Level.text = "Lv." + curLevel.ToString() + "/" + maxLevel.ToString();
		}
		else
		{
			m_Level.text = "Lv.Max";
		}
		m_LevelBar.fillAmount = maxLevel > 0 ? (float)curLevel / (float)maxLevel : 1f;

		// Pips past the car's highest level are hidden. The level-up effects are turned off on each
		// rebuild; PlayLevelUpEffect turns one back on after a refit.
		for (int i = 0; ; ++i)
		{
			Transform pip = m_Levels.Find(i.ToString());
			if (pip == null)
			{
				break;
			}
			pip.gameObject.SetActiveRecursively(i < maxLevel);
			if (i < maxLevel)
			{
				pip.Find("On").gameObject.SetActiveRecursively(i < curLevel);
				pip.Find("Effect").gameObject.SetActiveRecursively(false);
			}
		}

		SSRes.RCarLevelCfg curCfg = profile.GetRCarLevelInfo(carID, curLevel);
		SSRes.RCarLevelCfg nextCfg = curLevel < maxLevel ? profile.GetRCarLevelInfo(carID, curLevel + 1) : null;
		string skillUnit = baseCfg != null ? StringUtility.UTF8BytesToString(ref baseCfg.szSkillUnit) : string.Empty;

		for (int i = 0; i <= (int)SPERCARSKILLREADTYPE.SPECIALSKILL; ++i)
		{
			SPERCARSKILLREADTYPE type = (SPERCARSKILLREADTYPE)i;
			Transform row = m_Attributes.Find(type.ToString());

			// A stat that first rises at level n + 1 stays locked up to level n; speed, accel and
			// gas are never locked.
			uint unlockLevel = profile.GetRCarSkillUnLockLevel(carID, type);
			bool locked = unlockLevel > 0 && curLevel <= unlockLevel;
			GameObject lockObj = row.Find("Lock").gameObject;
			lockObj.SetActiveRecursively(locked);
			if (locked)
			{
				lockObj.GetComponentInChildren<UILabel>().text = string.Format(Localization.instance.Get("RefitUnlockLevel"), unlockLevel + 1);
			}

			UILabel value = row.Find("Value").GetComponent<UILabel>();
			value.gameObject.SetActiveRecursively(!locked && curCfg != null);
			if (!locked && curCfg != null)
			{
				value.text = GetShowValue(curCfg, type, skillUnit);
			}

			UILabel next = row.Find("Next").GetComponent<UILabel>();
			next.gameObject.SetActiveRecursively(nextCfg != null);
			if (nextCfg != null)
			{
				next.text = GetShowValue(nextCfg, type, skillUnit);
			}

			// After a refit, the stats the new level raised are marked.
			bool up = bUpgradeRefresh && curLevel > 0
				&& profile.CalcRCarSkillPowerUpNum(carID, type, curLevel) > profile.CalcRCarSkillPowerUpNum(carID, type, curLevel - 1);
			row.Find("Up").gameObject.SetActiveRecursively(up);
		}
		bUpgradeRefresh = false;

		// The costs are those of the next level's row; a cost of zero hides its label.
		m_ButtonRefit.SetActiveRecursively(nextCfg != null && vehicleInfo != null);
		m_RefitFull.SetActiveRecursively(nextCfg == null);
		m_Gold.gameObject.SetActiveRecursively(nextCfg != null && nextCfg.dwUpgrateGold > 0);
		m_Trophy.gameObject.SetActiveRecursively(nextCfg != null && nextCfg.dwUpgrateTrophy > 0);
		if (nextCfg != null)
		{
			m_Gold.text = ssUtil.FmtNum(nextCfg.dwUpgrateGold);
			m_Trophy.text = ssUtil.FmtNum(nextCfg.dwUpgrateTrophy);
		}
	}

	/// <summary>
	/// The special skill's value is written into the skill unit text ("{0}", or "{-0}" for a skill
	/// that improves as the value falls); a unit without a place holder follows the value.
	/// </summary>
	string GetShowValue(SSRes.RCarLevelCfg cfg, SPERCARSKILLREADTYPE type, string skillUnit)
	{
		switch (type)
		{
			case SPERCARSKILLREADTYPE.SPEED:
				return cfg.fSpeedShow.ToString() + " Km/h";
			case SPERCARSKILLREADTYPE.ACCEL:
				return cfg.fAcclerateShow.ToString() + " Km/s";
			case SPERCARSKILLREADTYPE.GAS:
				return cfg.fGasShow.ToString() + " Km";
			case SPERCARSKILLREADTYPE.WEIGHT:
				return cfg.fWeightShow.ToString();
			case SPERCARSKILLREADTYPE.CHANGEROADSPEED:
				return cfg.fChangeRoadSpeedShow.ToString();
			case SPERCARSKILLREADTYPE.EXTRAGOLDRATIO:
				return cfg.dwExtraGoldRatio.ToString() + "%";
			case SPERCARSKILLREADTYPE.MILEGEEXTRASCORE:
				return cfg.dwMilegeExtraScore.ToString();
			default:
				string unit = skillUnit.Replace("{-", "{");
				if (unit.Contains("{0}"))
				{
					return string.Format(unit, cfg.dwSkillPara1);
				}
				return cfg.dwSkillPara1.ToString() + unit;
		}
	}

	/// <summary>
	/// Lights the effect of pip index, the pip the last refit reached.
	/// </summary>
	public void PlayLevelUpEffect(int index)
	{
		Transform pip = m_Levels.Find(index.ToString());
		if (pip != null)
		{
			pip.Find("Effect").gameObject.SetActiveRecursively(true);
		}
	}

	void OnClose()
	{
		MenuComponent<MenuGarage>.Instance.SwitchModi();
	}

	void OnRefit(GameObject sender)
	{
		ssVehicleData.RequestVehicleRefitting(CurCarID);
	}
}

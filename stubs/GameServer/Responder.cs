// Stand-in for the game server's message handling: each request gets its response, result 0, filled from the request and the player record.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Protocol;

/// <summary>
/// The response to request id N is message N + 1. Its slot is built by select, so its result
/// fields stay 0; fields of the request's slot with the same name and type are copied; the
/// player's own fields (name, gold, car ...) come from the record wherever the slot holds them.
/// No game rules beyond the shop's (ShopFillers.cs): only purchases and lottery draws spend or win, and
/// claimed mail, friend funds and invitation awards give (SocialFillers.cs), garage refits and level-ups spend at the
/// tables' prices (GarageFillers.cs), match, quest and versus awards give (MatchFillers.cs), and races spend hearts,
/// energy and the items used and pay (RaceFillers.cs).
/// </summary>
public partial class Responder
{
	private const int StarTeamNum = 3;

	private PlayerRecord m_Record;
	private uint m_SessionID;

	public Responder(PlayerRecord record, uint sessionID)
	{
		m_Record = record;
		m_SessionID = sessionID;
	}

	public List<CSMsg> Answer(CSMsg req)
	{
		List<CSMsg> answers = new List<CSMsg>();
		List<CSMsg> notices = new List<CSMsg>();
		int reqID = req.stHead.wMsgID;
		string resName = Enum.GetName(typeof(CSMSGIDS), reqID + 1);
		if (resName == null || !resName.Contains("_RES_"))
		{
			return answers;
		}

		object reqPara = req.stMsgPara.select(reqID);
		CSMsg res = NewMsg(reqID + 1);
		object resPara = res.stMsgPara.select(reqID + 1);
		lock (m_Record)
		{
			FillFromRecord(resPara, 0);
			CopyFields(reqPara, resPara);
			FillSocial((CSMSGIDS)reqID, req.stMsgPara, res.stMsgPara, notices);
			FillShop((CSMSGIDS)reqID, req.stMsgPara, res.stMsgPara, notices);
			FillMatches((CSMSGIDS)reqID, req.stMsgPara, res.stMsgPara, notices);
			FillGarage((CSMSGIDS)reqID, req.stMsgPara, res.stMsgPara);
			FillRace((CSMSGIDS)reqID, req.stMsgPara, res.stMsgPara);
			switch ((CSMSGIDS)reqID)
			{
				case CSMSGIDS.CS_MSG_REQ_HELLO:
					res.stMsgPara.stResHelloPara.wNextHelloInterval = 60;
					break;
				case CSMSGIDS.CS_MSG_REQ_LOGIN:
					m_Record.LoginCount++;
					m_Record.Save();
					res.stMsgPara.stResLoginPara.dwLoginCount = m_Record.LoginCount;
					res.stMsgPara.stResLoginPara.ullServerTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
					FillServerList(res.stMsgPara.stResLoginPara);
					break;
				case CSMSGIDS.CS_MSG_REQ_SWITCH_LANGUAGE:
					res.stMsgPara.stResSwitchLanguagePara.bCurLanguage = req.stMsgPara.stReqSwitchLanguagePara.bLanguage;
					break;
				case CSMSGIDS.CS_MSG_REQ_GET_FLOATING_LAYER_AD:
					FillFloatingLayerAD(res.stMsgPara.stResGetFloatingLayerADPara);
					break;
				case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO:
					FillPlayerInfo(res.stMsgPara.stResPlayerInfoPara);
					break;
				case CSMSGIDS.CS_MSG_MATCH_REQ_MATCH_INFO:
					FillStarRace(res.stMsgPara.stResGetMatchBaseInfoPara);
					break;
				case CSMSGIDS.CS_MSG_MATCH_REQ_TEAM_RANK_LIST:
					res.stMsgPara.stResGetMatchTeamListPara.bTeamNum = StarTeamNum;
					for (int i = 0; i < StarTeamNum; i++)
					{
						res.stMsgPara.stResGetMatchTeamListPara.astTeamList[i].wTeamID = (ushort)(i + 1);
					}
					break;
				case CSMSGIDS.CS_MSG_MATCH_REQ_TASK_PACKAGES:
					// Three tasks for each package stage; only the first stage is open.
					res.stMsgPara.stResGetMatchTaskPackagesPara.bTaskNum = ProtocolMacros.MAX_CLIENT_MATCH_TASK_NUM;
					for (int i = 0; i < ProtocolMacros.MAX_CLIENT_MATCH_TASK_NUM; i++)
					{
						MatchTaskInfoForClient task = res.stMsgPara.stResGetMatchTaskPackagesPara.astTaskList[i];
						task.bPackageStage = (byte)(i / 3);
						task.bIsOpen = (byte)(i < 3 ? 1 : 0);
						task.stTaskInfo.dwID = (uint)(i + 1);
					}
					break;
				case CSMSGIDS.CS_MSG_GAME_REQ_START_GAME:
					// a flight mission, or a flight station's race (its shooting car takes the same weapon data)
					if (req.stMsgPara.stReqStartGamePara.bGameMode == ProtocolMacros.GM_DF
						|| req.stMsgPara.stReqStartGamePara.bGameMode == ProtocolMacros.GM_STATION && StationCfg(req.stMsgPara.stReqStartGamePara.wStartStationID).bIsDFMode == 1)
					{
						FillDFStart(req.stMsgPara.stReqStartGamePara, res.stMsgPara.stResStartGamePara.stStartGameData);
					}
					break;
			}
		}
		answers.Add(res);
		answers.AddRange(notices);

		return answers;
	}

	private CSMsg NewMsg(int msgID)
	{
		CSMsg msg = new CSMsg();
		msg.stHead.wMsgID = (ushort)msgID;
		msg.stHead.dwUID = m_Record.UID;
		msg.stHead.dwSessionID = m_SessionID;
		return msg;
	}

	private void FillPlayerInfo(CSResPlayerInfoPara para)
	{
		para.wItemNum = (ushort)Math.Min(m_Record.Items.Count, para.astItemInfo.Length);
		for (int i = 0; i < para.wItemNum; i++)
		{
			para.astItemInfo[i].bItemType = m_Record.Items[i].Type;
			para.astItemInfo[i].dwItemID = m_Record.Items[i].ID;
			para.astItemInfo[i].iItemValue = m_Record.Items[i].Value;
		}
		para.bRacerInfoNum = (byte)Math.Min(m_Record.Racers.Count, para.astRacerInfo.Length);
		for (int i = 0; i < para.bRacerInfoNum; i++)
		{
			para.astRacerInfo[i].dwID = m_Record.Racers[i].ID;
			para.astRacerInfo[i].bLevel = m_Record.Racers[i].Level;
			FillRacerSkills(para.astRacerInfo[i]);
		}
		para.bWeaponInfoNum = (byte)Math.Min(m_Record.Weapons.Count, para.astWeaponInfo.Length);
		for (int i = 0; i < para.bWeaponInfoNum; i++)
		{
			para.astWeaponInfo[i].dwID = m_Record.Weapons[i].ID;
			para.astWeaponInfo[i].bLevel = m_Record.Weapons[i].Level;
		}
	}

	/// <summary>
	/// The world servers of the setting GAME_SERVER_LIST ("host:port,host:port"), when set, as the reply's new IP list.
	/// </summary>
	private static void FillServerList(CSResLoginPara para)
	{
		string setting = Environment.GetEnvironmentVariable("GAME_SERVER_LIST");
		if (string.IsNullOrEmpty(setting))
		{
			return;
		}
		string[] servers = setting.Split(',');
		para.bNeedUpdateIPList = 1;
		para.stIPListInfo.bIPNum = (byte)servers.Length;
		for (int i = 0; i < servers.Length; i++)
		{
			byte[] addr = Encoding.UTF8.GetBytes(servers[i].Trim());
			Array.Copy(addr, para.stIPListInfo.astIPAddr[i].szIPAddr, addr.Length);
		}
	}

	/// <summary>
	/// The floating layer of the settings GAME_SERVER_AD_PAGE (a web page's address) and GAME_SERVER_AD
	/// ("title|text|link", the link optional), when set; none otherwise.
	/// </summary>
	private static void FillFloatingLayerAD(CSResGetFloatingLayerADPara para)
	{
		string page = Environment.GetEnvironmentVariable("GAME_SERVER_AD_PAGE");
		string ad = Environment.GetEnvironmentVariable("GAME_SERVER_AD");
		if (!string.IsNullOrEmpty(page))
		{
			para.bURLNum = 1;
			SetText(para.astStURL[0].szStrURL, page);
		}
		if (!string.IsNullOrEmpty(ad))
		{
			string[] parts = ad.Split('|');
			para.bContentNum = 1;
			SetText(para.astStContent[0].szTitle, parts[0]);
			SetText(para.astStContent[0].szStrContent, parts.Length > 1 ? parts[1] : string.Empty);
			SetText(para.astStContent[0].szURL, parts.Length > 2 ? parts[2] : string.Empty);
		}
	}

	/// <summary>
	/// A flight-mode start: the asked weapons at the record's levels, the bomb and attack-item values, and the map: one block
	/// for each row of the bundled FlightModeEvent table (waves, boss 60010, award mechas, a wave, boss 60020), looping.
	/// </summary>
	private void FillDFStart(CSReqStartGamePara req, StartGameData data)
	{
		DFModeInfo df = data.stDFModeInfo;
		data.bHasDFModeInfo = 1;
		df.bWeaponNum = req.bWeaponNum;
		for (int i = 0; i < req.bWeaponNum; i++)
		{
			PlayerRecord.Owned owned = m_Record.Weapons.Find(w => w.ID == req.WeaponIDArray[i]);
			df.astWeaponParam[i].dwWeaponID = req.WeaponIDArray[i];
			df.astWeaponParam[i].dwLevel = owned != null ? owned.Level : 1u;
		}
		df.dwNuclearBoomDamage = 1000;
		df.dwNuclearBoomCDFlushTime = 10000;
		df.dwHPRecoveryRatio = 30;
		df.bMaxHPRecoveryGenNum = 1;
		df.dwOneMissileDamage = 500;
		df.bMaxMissileGenNum = 6;
		uint[] distances = { 300, 600, 1000, 1300, 1600, 2000 };
		ushort[] types = { 1, 1, 3, 2, 1, 3 };
		uint[] bosses = { 0, 0, 60010, 0, 0, 60020 };
		df.stDFModeMapEvent.dwMapBlockNum = (uint)types.Length;
		for (int i = 0; i < types.Length; i++)
		{
			MapBlockEvent block = df.stDFModeMapEvent.astMapBlockEvent[i];
			block.dwDistance = distances[i];
			block.dwEventID = (uint)(i + 1);
			block.wEventType = types[i];
			block.dwBossID = bosses[i];
		}
	}

	/// <summary>
	/// A star race that began a day ago and runs for a week, its end page a day more, with a note and a few
	/// teams (ids from 1) that the team list ranks in id order.
	/// </summary>
	private void FillStarRace(CSResGetMatchBaseInfoPara para)
	{
		uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		para.dwBeginTime = now - 86400;
		para.dwEndTime = now + 7 * 86400;
		para.dwCloseTime = para.dwEndTime + 86400;
		SetText(para.szStarNoteContent, "Race for your team: each race adds your score to its total.");
		para.bTeamNum = StarTeamNum;
		for (int i = 0; i < StarTeamNum; i++)
		{
			para.astTeamInfo[i].wTeamID = (ushort)(i + 1);
			byte[] name = Encoding.UTF8.GetBytes("Team " + (i + 1));
			Array.Copy(name, para.astTeamInfo[i].szName, name.Length);
		}
	}

	/// <summary>
	/// Sets the player's fields by name in the slot and in the structs it holds (not in arrays,
	/// which list other players or things).
	/// </summary>
	private void FillFromRecord(object para, int depth)
	{
		foreach (FieldInfo f in para.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value = RecordValue(f.Name);
			if (f.Name == "szName" && f.FieldType == typeof(byte[]))
			{
				byte[] name = (byte[])f.GetValue(para);
				Array.Clear(name, 0, name.Length);
				byte[] text = Encoding.UTF8.GetBytes(m_Record.Name);
				Array.Copy(text, name, Math.Min(text.Length, name.Length - 1));
			}
			else if (value != null && value.GetType() == f.FieldType)
			{
				f.SetValue(para, value);
			}
			else if (f.FieldType == typeof(PlayerID) && (f.Name == "stID" || f.Name == "stPlayerID"))
			{
				((PlayerID)f.GetValue(para)).dwUID = m_Record.UID;
			}
			else if (f.FieldType == typeof(VehicleIDInfo) && f.Name == "stCurCar")
			{
				VehicleIDInfo car = (VehicleIDInfo)f.GetValue(para);
				car.dwVehicleID = m_Record.CarID;
				car.bRate = m_Record.CarRate;
			}
			else if (depth < 4 && f.FieldType.IsClass && !f.FieldType.IsArray && f.FieldType.Namespace == "Protocol" && f.GetValue(para) != null)
			{
				FillFromRecord(f.GetValue(para), depth + 1);
			}
		}
	}

	private object RecordValue(string fieldName)
	{
		switch (fieldName)
		{
			case "bGender": return m_Record.Gender;
			case "dwGold": return m_Record.Gold;
			case "iBalance": return m_Record.Diamonds;
			case "dwLuckPoint": return m_Record.LuckPoint;
			case "ullExp": return m_Record.Exp;
			case "dwTire": return m_Record.Tire;
			case "dwNewTireNum": return m_Record.Tire;
			case "dwEnergy": return m_Record.Energy;
			case "dwCurEnergy": return m_Record.Energy;
			case "dwRemainGold": return m_Record.Gold;
			case "dwRemainTrophy": return (uint)m_Record.Diamonds;
			case "dwCurTrophy": return (uint)m_Record.Diamonds;
			case "dwCurGold": return m_Record.Gold;
			case "dwCurTire": return m_Record.Tire;
			case "dwRemainLuckPoint": return m_Record.LuckPoint;
			case "dwCurLuckPoint": return m_Record.LuckPoint;
			case "dwCurStationKey": return m_Record.StationKey;
			case "dwStationKey": return m_Record.StationKey;
			case "dwCurRacerID": return m_Record.RacerID;
			case "dwCurWeaponID": return m_Record.WeaponID;
			case "dwMaxSingleGameScore": return m_Record.BestScore;
			case "dwMaxSingleGameScoreThisWeek": return m_Record.BestScore;
			case "szPrivacyFlag": return m_Record.PrivacyFlag;
		}
		return null;
	}

	private static void CopyFields(object from, object to)
	{
		if (from == null || to == null)
		{
			return;
		}
		foreach (FieldInfo f in to.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			FieldInfo source = from.GetType().GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
			if (source != null && source.FieldType == f.FieldType)
			{
				f.SetValue(to, source.GetValue(from));
			}
		}
	}
}

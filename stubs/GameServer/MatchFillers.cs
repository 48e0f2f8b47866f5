// Stand-in for the game server's match answers: world versus, prix, star race team, world rank, quests, login awards and achievements.
using System;
using System.Collections.Generic;
using Protocol;

public partial class Responder
{
	// The rooms of world versus: the first finds the rival (the record's first nearby player), the second none, so joining it times out.
	private const uint PVPRoomID = 1;
	private const uint PVPEmptyRoomID = 2;
	private const uint PrixMatchID = 1;
	private const uint PrixGoldToll = 100;
	private const uint PrixHistoryAward = 500;
	private const uint RivalScore = 47500;
	private const uint VersusGoldAward = 1000;
	private const int VersusLuckAward = 20;
	private const uint LuckPointID = ProtocolMacros.EVTID_LUCK_POINT;

	/// <summary>The prix match and the versus room of the race this session started (0: another race).</summary>
	private uint m_PrixRace;
	private uint m_VersusRace;

	/// <summary>The day's login awards (a login's) were offered this session: later garage start-ups find them taken.</summary>
	private bool m_DailyAwardOffered;
	private bool m_TotalAwardOffered;

	// The quests: ID, type (TASK_TYPE), progress, total, gold award; title and text by index.
	private static readonly uint[,] Tasks = { { 1, 1, 1, 1, 200 }, { 2, 0, 3, 3, 500 }, { 3, 0, 2, 5, 800 } };
	private static readonly string[] TaskTitles = { "Daily race", "Collector", "Marathon" };
	private static readonly string[] TaskTexts = { "Finish a race today.", "Pick up 3 items in races.", "Finish 5 races." };

	/// <summary>
	/// Fills the answer to a match, rank, quest or login-award request from fixed rooms, matches and quests and
	/// the record; the notices that follow the answer (a versus match ready or timed out, quests changed) go to notices.
	/// </summary>
	private void FillMatches(CSMSGIDS reqID, CSMsgPara reqPara, CSMsgPara resPara, List<CSMsg> notices)
	{
		uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		switch (reqID)
		{
			case CSMSGIDS.CS_MSG_GAME_REQ_GET_PVP_MATCH_INFO:
				{
					CSResGetPVPMatchInfoPara res = resPara.stResGetPVPMatchInfoPara;
					res.bMatchNum = 2;
					res.dwTimeStamp = now;
					for (uint i = 0; i < res.bMatchNum; i++)
					{
						PVPMatchInfo room = res.astPVPMatchInfo[i];
						room.dwID = PVPRoomID + i;
						room.bGamePlay = 1;
						room.dwOpenTime = now - 3600;
						room.dwCloseTime = now + 86400;
						room.dwGoldToll = i == 0 ? 100u : 0u;
						room.dwTrophyToll = i == 0 ? 0u : 5u;
						room.bAwardNum = 2;
						SetAward(room.astAwardInfo[0], i == 0 ? ENMAWARDCONTENTTYPE.EACT_GOLD : ENMAWARDCONTENTTYPE.EACT_TROPHY, i == 0 ? 1000u : 20u);
						SetItemAward(room.astAwardInfo[1], LuckPointID, 20 * (int)(i + 1));
					}
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_GET_MATCH_PLAYER_NUM_INFO:
				resPara.stResGetMatchPlayerNumInfoPara.dwPVPMatchPlayerNum = 128;
				resPara.stResGetMatchPlayerNumInfoPara.dwMatchPlayerNum = 64;
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_JOIN_PVP_MATCH:
				{
					uint roomID = reqPara.stReqJoinPVPMatchPara.dwMatchID;
					DataVersion version = resPara.stResJoinPVPMatchPara.stReqVersion;
					version.dwMajor = now;
					version.dwMinor = roomID;
					CSMSGIDS ntyID = roomID == PVPEmptyRoomID ? CSMSGIDS.CS_MSG_GAME_NTY_PVP_MATCHING_TIMEOUT : CSMSGIDS.CS_MSG_GAME_NTY_PVP_MATCH_READY;
					CSMsg nty = Notice(ntyID);
					object ntyPara = nty.stMsgPara.select((long)ntyID);
					CopyFields(reqPara.stReqJoinPVPMatchPara, ntyPara);
					CopyFields(resPara.stResJoinPVPMatchPara, ntyPara);
					notices.Add(nty);
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_GET_PVP_MATCH_RIVAL_INFO:
				SetRival(resPara.stResGetPVPMatchRivalInfoPara.stRivalInfo);
				// the first room's gold toll is paid once the rival is found; the client takes the gold left from the first slot
				if (reqPara.stReqGetPVPMatchRivalInfoPara.dwMatchID == PVPRoomID)
				{
					MoneyUseInfoArray paid = resPara.stResGetPVPMatchRivalInfoPara.stMoneyUseInfoArray;
					paid.bNum = 1;
					paid.astMoneyUseInfo[0].dwUseValue = Math.Min(m_Record.Gold, 100u);
					m_Record.Gold -= paid.astMoneyUseInfo[0].dwUseValue;
					paid.astMoneyUseInfo[0].dwRemainValue = m_Record.Gold;
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_DELETE_MAIL:
				// The only versus mail the client deletes is the result it settled: a won race's awards are the player's.
				if (reqPara.stReqDeleteMailPara.bType == ProtocolMacros.EMT_PVP_MATCH_INFO && !m_Record.VersusSettled)
				{
					m_Record.VersusSettled = true;
					if (m_Record.VersusScore > RivalScore)
					{
						m_Record.Gold += VersusGoldAward;
						m_Record.LuckPoint += VersusLuckAward;
					}
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_GET_MAIL:
				if (resPara.stResGetMailPara.bType == ProtocolMacros.EMT_PVP_MATCH_INFO)
				{
					FillPVPResultMails(resPara.stResGetMailPara, now);
				}
				else if (resPara.stResGetMailPara.bType == ProtocolMacros.EMT_MATCH_RESULT)
				{
					FillPrixHistoryMail(resPara.stResGetMailPara, now);
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_START_GAME:
				m_PrixRace = reqPara.stReqStartGamePara.dwMatchID;
				m_VersusRace = reqPara.stReqStartGamePara.dwPVPMatchID;
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_END_GAME:
				// A prix race keeps its best score and names its match; a versus race's score is settled in its result mail.
				if (reqPara.stReqEndGamePara.bHasEndGameData == 1)
				{
					uint score = reqPara.stReqEndGamePara.stEndGameData.dwScore;
					resPara.stResEndGamePara.dwMatchID = m_PrixRace;
					if (m_PrixRace != 0)
					{
						m_Record.PrixScore = Math.Max(m_Record.PrixScore, score);
					}
					if (m_VersusRace != 0)
					{
						m_Record.VersusScore = score;
						m_Record.VersusSettled = false;
					}
					m_Record.Save();
				}
				m_PrixRace = m_VersusRace = 0;
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_GET_MATCH_INFO:
				resPara.stResGetMatchInfoPara.bMatchNum = 1;
				FillPrix(resPara.stResGetMatchInfoPara.astMatchDetailInfo[0], now);
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_JOIN_MATCH:
				{
					// the join toll is paid, or the join refused when the record can't pay it; the client takes the gold left from the first slot
					if (!PayPrice(ProtocolMacros.EPT_PAY_GOLD, PrixGoldToll, 0, resPara.stResJoinMatchPara.stResultInfo))
					{
						break;
					}
					m_Record.PrixJoined = true;
					resPara.stResJoinMatchPara.bHasMatchInfo = 1;
					FillPrix(resPara.stResJoinMatchPara.stMatchDetailInfo, now);
					MoneyUseInfoArray toll = resPara.stResJoinMatchPara.stMoneyUseInfoArray;
					toll.bNum = 1;
					toll.astMoneyUseInfo[0].dwUseValue = PrixGoldToll;
					toll.astMoneyUseInfo[0].dwRemainValue = m_Record.Gold;
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_GET_MATCH_AWARD:
				if (!m_Record.PrixAwardTaken)
				{
					m_Record.PrixAwardTaken = true;
					m_Record.Gold += PrixHistoryAward;
					m_Record.Save();
					resPara.stResTakeMatchAwardPara.bAttachAwardNum = 1;
					SetAward(resPara.stResTakeMatchAwardPara.astAttachAward[0], ENMAWARDCONTENTTYPE.EACT_GOLD, PrixHistoryAward);
				}
				break;
			case CSMSGIDS.CS_MSG_MATCH_REQ_CHANGE_TEAM:
				m_Record.StarTeamID = reqPara.stReqChangeMatchTeamPara.wTeamID;
				m_Record.Save();
				break;
			case CSMSGIDS.CS_MSG_MATCH_REQ_MATCH_INFO:
				resPara.stResGetMatchBaseInfoPara.wMyTeamID = m_Record.StarTeamID;
				SetText(resPara.stResGetMatchBaseInfoPara.szMenuStarSelectDesc, "Pick a team: your race scores count for it.");
				SetText(resPara.stResGetMatchBaseInfoPara.szMenuStarSelectTime, "The star race runs for a week.");
				break;
			case CSMSGIDS.CS_MSG_MATCH_REQ_SUBMIT:
				// The submitted score finishes the first bronze task.
				m_Record.StarScore = Math.Max(m_Record.StarScore, reqPara.stReqMatchSubmitPara.dwScore);
				m_Record.Save();
				notices.Add(Notice(CSMSGIDS.CS_MSG_MATCH_NTY_TASK_STATUS));
				break;
			case CSMSGIDS.CS_MSG_MATCH_REQ_TASK_PACKAGES:
				{
					TaskInfo first = resPara.stResGetMatchTaskPackagesPara.astTaskList[0].stTaskInfo;
					first.dwProgress = m_Record.StarScore;
					first.bStatus = (byte)(m_Record.StarScore > 0 ? 1 : 0);
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_WORLD_RANKING:
				FillWorldRank(reqPara.stReqMatchWorldRankingPara, resPara.stResMatchWorldRankingPara, now);
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FRIEND_LIST:
				if (m_Record.LastWeekRank != 0 || m_Record.LastWeekRankDF != 0)
				{
					resPara.stResGetFriendListPara.bNeedWeekSummary = 1;
					resPara.stResGetFriendListPara.wLastWeekRank = m_Record.LastWeekRank;
					resPara.stResGetFriendListPara.wDFLastWeekRank = m_Record.LastWeekRankDF;
				}
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_CLEAR_LAST_WEEK_RANK:
				m_Record.LastWeekRank = 0;
				m_Record.LastWeekRankDF = 0;
				m_Record.Save();
				break;
			case CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_LIST:
				FillTasks(resPara.stResGetTaskListPara, now);
				break;
			case CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_AWARD:
				{
					uint taskID = reqPara.stReqGetTaskAwardPara.dwTaskID;
					for (int i = 0; i < Tasks.GetLength(0); i++)
					{
						if (Tasks[i, 0] == taskID && Tasks[i, 2] >= Tasks[i, 3] && !m_Record.AwardedTasks.Contains(taskID))
						{
							m_Record.AwardedTasks.Add(taskID);
							m_Record.Gold += Tasks[i, 4];
							m_Record.Save();
							resPara.stResGetTaskAwardPara.bAwardNum = 1;
							SetAward(resPara.stResGetTaskAwardPara.astAwardInfo[0], ENMAWARDCONTENTTYPE.EACT_GOLD, Tasks[i, 4]);
							notices.Add(Notice(CSMSGIDS.CS_MSG_NTY_TASK_UPDATED));
						}
					}
				}
				break;
			case CSMSGIDS.CS_MSG_TASK_REQ_GET_ACC_LOGIN_TASK_INFO:
				{
					CSResGetAccLoginTaskInfoPara res = resPara.stResGetAccLoginTaskInfoPara;
					if (m_DailyAwardOffered)
					{
						res.bAlreadyTakenAwardToday = 1;
						break;
					}
					m_DailyAwardOffered = true;
					res.bDayNum = ProtocolMacros.MAX_ACC_LOGIN_TASK_DAY_NUM;
					res.bCurAwardIdx = (byte)((m_Record.LoginCount + res.bDayNum - 1) % res.bDayNum);
					for (int i = 0; i < res.bDayNum; i++)
					{
						SetLoginAward(res.astDayAward[i], i);
					}
					SetLoginAward(res.stAward, res.bCurAwardIdx);
					res.dwCurTotalValue = (uint)m_Record.Exp + res.stAward.stContent.dwExpNum;
					// today's award is the player's once offered: the client takes this total
					m_Record.Exp = res.dwCurTotalValue;
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_TASK_REQ_GET_CONTINUED_LOGIN_AWARD:
				{
					CSResGetContinuedLoginAwardPara res = resPara.stResGetContinuedLoginAwardPara;
					if (m_TotalAwardOffered)
					{
						res.bAlreadyTakenAwardToday = 1;
						break;
					}
					m_TotalAwardOffered = true;
					res.bDayNum = ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM;
					res.bCurAwardIdx = (byte)((m_Record.LoginCount + res.bDayNum - 1) % res.bDayNum);
					for (int i = 0; i < res.bDayNum; i++)
					{
						SetLoginAward(res.astAwardInfo[i], i);
					}
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_GET_CONTINUED_LOGIN_AWARD_IMPL:
				{
					// today's continuous login award taken (the client adds it to its own count)
					AwardInfo today = new AwardInfo();
					SetLoginAward(today, (int)((m_Record.LoginCount + ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM - 1) % ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM));
					m_Record.Exp += today.stContent.dwExpNum;
					m_Record.Save();
				}
				break;
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO:
				SetAchievements(resPara.stResPlayerInfoPara.stPlayerBaseInfo.stVisibleInfo);
				break;
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO:
				if (reqPara.stReqGetPlayerVisibleInfoPara.dwUID == m_Record.UID)
				{
					PlayerVisibleBaseInfo info = resPara.stResGetPlayerVisibleInfoPara.stInfo;
					SetAchievements(info);
					// The prix honour: one record for the prix the player took part in.
					info.bMatchHonorTitleID = 1;
					info.dwMatchHonor = 120;
					info.stPlayerMatchRecordArray.bNum = 1;
					info.stPlayerMatchRecordArray.astMatchRecord[0].dwMatchID = PrixMatchID;
					info.stPlayerMatchRecordArray.astMatchRecord[0].dwRank2Count = 1;
					info.stPlayerMatchRecordArray.astMatchRecord[0].dwBestScore = 34560;
				}
				break;
		}
	}

	private CSMsg Notice(CSMSGIDS ntyID)
	{
		CSMsg nty = NewMsg((int)ntyID);
		nty.stMsgPara.select((long)ntyID);
		return nty;
	}

	private static void SetAward(AwardInfo award, ENMAWARDCONTENTTYPE type, uint value)
	{
		award.bContentType = (byte)type;
		award.stContent.dwGoldNum = type == ENMAWARDCONTENTTYPE.EACT_GOLD ? value : 0;
		award.stContent.dwTrophyNum = type == ENMAWARDCONTENTTYPE.EACT_TROPHY ? value : 0;
		award.stContent.dwExpNum = type == ENMAWARDCONTENTTYPE.EACT_EXP ? value : 0;
	}

	private static void SetItemAward(AwardInfo award, uint itemID, int value)
	{
		award.bContentType = (byte)ENMAWARDCONTENTTYPE.EACT_ITEM;
		ItemValueInfo item = (ItemValueInfo)award.stContent.select(award.bContentType);
		item.dwItemID = itemID;
		item.iItemValue = value;
	}

	/// <summary>
	/// Day i of a login award row: experience, growing by the day.
	/// </summary>
	private static void SetLoginAward(AwardInfo award, int day)
	{
		SetAward(award, ENMAWARDCONTENTTYPE.EACT_EXP, (uint)(100 * (day + 1)));
	}

	private void SetRival(PlayerVisibleBaseInfoForPVPMatch rival)
	{
		PlayerRecord.Other other = m_Record.NearPlayers[0];
		rival.dwUID = other.UID;
		SetText(rival.szName, other.Name);
		rival.dwCarID = other.CarID;
		rival.dwRacerID = other.RacerID;
	}

	/// <summary>
	/// The last versus: until it is settled, a result to settle (kind 2: its score against the rival's, the room's awards
	/// attached when it won), and its line in the player's history (kind 0).
	/// </summary>
	private void FillPVPResultMails(CSResGetMailPara res, uint now)
	{
		res.wNum = 0;
		for (int i = m_Record.VersusSettled ? 1 : 0; i < 2; i++)
		{
			MailInfo mail = res.astMailInfo[res.wNum++];
			mail.stHead.stVersion.dwMajor = now;
			mail.stHead.stVersion.dwMinor = (uint)(i + 1);
			mail.stContent.bType = ProtocolMacros.EMT_PVP_MATCH_INFO;
			PVPMatchMailInfo pvp = (PVPMatchMailInfo)mail.stContent.stData.select(mail.stContent.bType);
			pvp.bType = (byte)(i == 0 ? 2 : 0);
			object info = pvp.stInfo.select(pvp.bType);
			if (info is PVPMatchMailResultInfo)
			{
				PVPMatchMailResultInfo result = (PVPMatchMailResultInfo)info;
				result.dwMyScore = m_Record.VersusScore;
				result.dwRivalScore = RivalScore;
				SetRival(result.stRivalInfo);
				if (m_Record.VersusScore > RivalScore)
				{
					mail.stContent.bAttachAwardNum = 2;
					SetAward(mail.stContent.astAttachAward[0], ENMAWARDCONTENTTYPE.EACT_GOLD, VersusGoldAward);
					SetItemAward(mail.stContent.astAttachAward[1], LuckPointID, VersusLuckAward);
				}
			}
			else
			{
				PVPMatchMailMyResultInfo mine = (PVPMatchMailMyResultInfo)info;
				mine.dwScore = m_Record.VersusScore;
				SetRival(mine.stRivalInfo);
				mine.bWinAwardNum = 2;
				SetAward(mine.astWinAward[0], ENMAWARDCONTENTTYPE.EACT_GOLD, VersusGoldAward);
				SetItemAward(mine.astWinAward[1], LuckPointID, VersusLuckAward);
			}
		}
	}

	/// <summary>
	/// The prix of the week, open for a day more, with three award places; once joined, its racers are the
	/// record's friends and the player.
	/// </summary>
	private void FillPrix(MatchDetailInfo detail, uint now)
	{
		MatchInfo match = detail.stMatchInfo;
		match.dwID = PrixMatchID;
		SetText(match.szName, "Weekend Cup");
		SetText(match.szDesc, "Race as far as you can; the best score counts.");
		SetText(match.szConditionDesc, "Any car");
		match.dwIconID = 1;
		match.bGamePlay = 1;
		match.dwBeginTime = now - 3600;
		match.dwEndTime = now + 86400;
		match.dwTotalPlayerNum = (uint)m_Record.Friends.Count + (m_Record.PrixJoined ? 1u : 0u);
		match.bMaxPlayerNum = 10;
		match.nRemainGameNum = 3;
		match.stMatchCondition.dwGoldToll = PrixGoldToll;
		match.bAwardRankNum = 3;
		for (int i = 0; i < match.bAwardRankNum; i++)
		{
			match.astMatchAwardInfo[i].bAwardNum = 1;
			SetAward(match.astMatchAwardInfo[i].astAwardInfo[0], ENMAWARDCONTENTTYPE.EACT_GOLD, (uint)(3000 - 1000 * i));
		}
		detail.bHasJoinMatch = (byte)(m_Record.PrixJoined ? 1 : 0);
		MatchPlayerInfoArray players = detail.stPlayerInfoArray;
		players.bPlayerNum = 0;
		if (!m_Record.PrixJoined)
		{
			return;
		}
		foreach (PlayerRecord.Other friend in m_Record.Friends)
		{
			PlayerVisibleBaseInfoForMatch player = players.astPlayerInfo[players.bPlayerNum++];
			player.dwUID = friend.UID;
			SetText(player.szName, friend.Name);
			player.dwScore = friend.Score / 4;
			player.dwCarID = friend.CarID;
			player.dwRacerID = friend.RacerID;
		}
		PlayerVisibleBaseInfoForMatch me = players.astPlayerInfo[players.bPlayerNum++];
		me.dwUID = m_Record.UID;
		SetText(me.szName, m_Record.Name);
		me.dwScore = m_Record.PrixScore;
		me.dwCarID = m_Record.CarID;
		me.dwRacerID = m_Record.RacerID;
		me.bMatchHonorTitleID = 1;
	}

	/// <summary>
	/// Last week's prix: the player came second and may take the award once.
	/// </summary>
	private void FillPrixHistoryMail(CSResGetMailPara res, uint now)
	{
		res.wNum = 1;
		MailInfo mail = res.astMailInfo[0];
		mail.stHead.stVersion.dwMajor = now - 7 * 86400;
		mail.stHead.stVersion.dwMinor = PrixMatchID;
		mail.stContent.bType = ProtocolMacros.EMT_MATCH_RESULT;
		mail.stContent.bAttachAwardNum = 1;
		SetAward(mail.stContent.astAttachAward[0], ENMAWARDCONTENTTYPE.EACT_GOLD, PrixHistoryAward);
		MatchResultInfo result = (MatchResultInfo)mail.stContent.stData.select(mail.stContent.bType);
		SetText(result.szName, "Weekend Cup");
		result.dwIconID = 1;
		result.bGamePlay = 1;
		result.dwBeginTime = now - 7 * 86400;
		result.bMyRank = 2;
		result.dwFinalScore = 34560;
		result.bAwardStatus = (byte)(m_Record.PrixAwardTaken ? 2 : 1);
	}

	/// <summary>
	/// The world board of the week (updated hourly): the record's friends and nearby players by score, and the
	/// player once a race gave a best score.
	/// </summary>
	private void FillWorldRank(CSReqMatchWorldRankingPara req, CSResMatchWorldRankingPara res, uint now)
	{
		res.bIsOpen = 1;
		STClientWRData data = res.stWRData;
		data.bFlag0 = (byte)(req.bReqFlag & 0x01);
		data.bFlag1 = (byte)(req.bReqFlag & 0x02);
		data.bFlag2 = (byte)(req.bReqFlag & 0x04);
		data.stBaseInfo.dwSvrTime = now;
		data.stBaseInfo.dwBeginTime = now - now % 3600;
		data.stBaseInfo.dwUpdateCycle = 3600;
		data.stBaseInfo.dwPhase1Len = 7 * 86400;
		data.stBaseInfo.dwPhase2Len = 3600;
		data.stBaseInfo.dwPhase3Len = 3600;
		List<PlayerRecord.Other> board = new List<PlayerRecord.Other>(m_Record.Friends);
		board.AddRange(m_Record.NearPlayers);
		if (m_Record.BestScore > 0)
		{
			board.Add(new PlayerRecord.Other { UID = m_Record.UID, Name = m_Record.Name, Score = m_Record.BestScore, CarID = m_Record.CarID, RacerID = m_Record.RacerID });
		}
		board.Sort((a, b) => b.Score.CompareTo(a.Score));
		data.stBoard.dwTimestamp = data.stBaseInfo.dwBeginTime;
		data.stBoard.dwMaxLimitIdx = (uint)board.Count;
		data.stBoard.dwBoardLen = 0;
		for (uint i = req.dwOffset; i < board.Count && i < req.dwOffset + req.dwLength && data.stBoard.dwBoardLen < data.stBoard.astBoard.Length; i++)
		{
			WRankItem item = data.stBoard.astBoard[data.stBoard.dwBoardLen++];
			item.dwIndex = i + 1;
			item.dwPlace = i + 1;
			item.dwUID = board[(int)i].UID;
			SetText(item.szNickName, board[(int)i].Name);
			item.dwScore = board[(int)i].Score;
			item.dwCarID = board[(int)i].CarID;
			item.dwRacerID = board[(int)i].RacerID;
		}
		data.stMe.dwUID = m_Record.UID;
		SetText(data.stMe.szNickName, m_Record.Name);
		int me = board.FindIndex(x => x.UID == m_Record.UID);
		if (me >= 0)
		{
			data.stMe.dwIndex = data.stMe.dwPlace = (uint)me + 1;
			data.stMe.dwScore = m_Record.BestScore;
			data.stMe.dwCarID = m_Record.CarID;
			data.stMe.dwRacerID = m_Record.RacerID;
		}
	}

	private void FillTasks(CSResGetTaskListPara res, uint now)
	{
		res.bTaskNum = (byte)Tasks.GetLength(0);
		for (int i = 0; i < res.bTaskNum; i++)
		{
			TaskInfoForClient task = res.astTaskInfoForClient[i];
			task.stTaskInfo.dwID = Tasks[i, 0];
			task.stTaskInfo.dwProgress = Tasks[i, 2];
			task.stTaskInfo.bStatus = (byte)(m_Record.AwardedTasks.Contains(Tasks[i, 0]) ? 2 : (Tasks[i, 2] >= Tasks[i, 3] ? 1 : 0));
			task.bHasDescInfo = 1;
			TaskDescInfo desc = task.stDescInfo;
			desc.dwID = Tasks[i, 0];
			desc.bType = (byte)Tasks[i, 1];
			SetText(desc.szTitle, TaskTitles[i]);
			SetText(desc.szDesc, TaskTexts[i]);
			desc.dwTotalProgress = Tasks[i, 3];
			desc.dwActiveTaskBeginTime = now - now % 86400;
			desc.dwActiveTaskEndTime = desc.dwActiveTaskBeginTime + 86400;
			desc.bAwardNum = 1;
			SetAward(desc.astAwardInfo[0], ENMAWARDCONTENTTYPE.EACT_GOLD, Tasks[i, 4]);
		}
	}

	private void SetAchievements(PlayerVisibleBaseInfo info)
	{
		AchievementArray array = info.stAchievementArray;
		array.wNum = (ushort)Math.Min(m_Record.Achievements.Count, array.astInfo.Length);
		for (int i = 0; i < array.wNum; i++)
		{
			array.astInfo[i].wID = m_Record.Achievements[i].ID;
			array.astInfo[i].bLevel = m_Record.Achievements[i].Level;
			array.astInfo[i].dwValue = m_Record.Achievements[i].Value;
		}
	}
}

// Stand-in for the game server's mail, friend, challenge and nearby-player answers, filled from the player record's lists.
using System;
using System.Collections.Generic;
using System.Text;
using Protocol;

public partial class Responder
{
	private const ushort GiftInterval = 3600;
	private const ushort FundNumPerDay = 3;
	private const byte RecvEnergyPerDay = 3;
	// A refusal: no tip of this id reports a success.
	private const ushort NoStarRaceTip = 15011;
	// A bound friend drives the first seconds of a race for some gold; the same friend can be bound again after the interval.
	private const uint RelayTime = 10;
	private const ushort RelayGold = 100;
	private const ushort RelayInterval = 3600;

	private const double EarthRadius = 6371000;

	/// <summary>The friend whose challenge the race of this session runs against (0: none).</summary>
	private uint m_ChallengedUID;
	/// <summary>The friend bound to relay the next race of this session (0: none).</summary>
	private uint m_RelayUID;
	/// <summary>The player's position as last set, in degrees.</summary>
	private double m_Longitude;
	private double m_Latitude;

	/// <summary>
	/// Fills the answer to a mail, friend, challenge or nearby-player request from the record. A mail
	/// deleted or claimed leaves the inbox; the notice that its type changed follows the answer.
	/// </summary>
	private void FillSocial(CSMSGIDS reqID, CSMsgPara reqPara, CSMsgPara resPara, List<CSMsg> notices)
	{
		switch (reqID)
		{
			case CSMSGIDS.CS_MSG_REQ_LOGIN:
				resPara.stResLoginPara.dwFlag |= 1u << ProtocolMacros.ELFI_CAN_SHARE_SNS;
				break;
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO:
				// With no score this week yet, the car shown beside the player's (zero) score is the current one.
				resPara.stResPlayerInfoPara.stPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreVehicleThisWeek = m_Record.CarID;
				resPara.stResPlayerInfoPara.stPlayerBaseInfo.bRecvEnergyRemainNum = (byte)(RecvEnergyPerDay - EnergyGiftsToday());
				break;
			case CSMSGIDS.CS_MSG_MATCH_REQ_MATCH_INFO:
				// GAME_SERVER_STAR_RACE=0: no star race runs, so the home board shows its usual buttons.
				if (Environment.GetEnvironmentVariable("GAME_SERVER_STAR_RACE") == "0")
				{
					resPara.stResGetMatchBaseInfoPara.stResultInfo.wID = NoStarRaceTip;
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_GET_MAIL:
				FillMails(resPara.stResGetMailPara);
				break;
			case CSMSGIDS.CS_MSG_REQ_DELETE_MAIL:
				TakeMail(reqPara.stReqDeleteMailPara.stMailVersion, null);
				notices.Add(MailNotice(reqPara.stReqDeleteMailPara.bType));
				break;
			case CSMSGIDS.CS_MSG_REQ_DELETE_MAIL_BATCH:
				{
					CSReqDeleteMailBatchPara req = reqPara.stReqDeleteMailBatchPara;
					CSResDeleteMailBatchPara res = resPara.stResDeleteMailBatchPara;
					for (int i = 0; i < req.wNum; i++)
					{
						TakeMail(req.astMailVersion[i], res);
					}
					notices.Add(MailNotice(req.bType));
				}
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FRIEND_LIST:
				FillFriendList(resPara.stResGetFriendListPara);
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT:
				{
					PlayerRecord.Other friend = m_Record.Friends.Find(x => x.UID == reqPara.stReqSendFriendTireGiftPara.dwFriendUID);
					if (friend != null)
					{
						friend.GiftTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
						m_Record.Save();
					}
					resPara.stResSendFriendTireGiftPara.wTimeToNextGift = GiftInterval;
					resPara.stResSendFriendTireGiftPara.bCanShareTips = 1;
				}
				break;
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_SET_PRIVACY_FLAG:
				m_Record.PrivacyFlag = reqPara.stReqSetPrivacyFlagPara.szPrivacyFlag;
				m_Record.Save();
				break;
			case CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS:
				{
					// A friend invited from the fund page is awaited: no more tips to them.
					CSReqSendOpenPlatTipsPara req = reqPara.stReqSendOpenPlatTipsPara;
					PlayerRecord.Other friend = m_Record.Friends.Find(x => x.UID == req.dwFriendUID);
					if (friend != null && req.wID == ProtocolMacros.EOPTT_FRIEND_FUND_INVITE)
					{
						friend.FundStatus = ProtocolMacros.FFS_FRIEND_NOT_LOGIN_TODAY_CAN_NOT_SEND_TIPS;
						m_Record.Save();
					}
				}
				break;
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO:
				{
					// The card shows one car: the one of the player's best score this week.
					PlayerVisibleBaseInfo info = resPara.stResGetPlayerVisibleInfoPara.stInfo;
					PlayerRecord.Other other = FindOther(reqPara.stReqGetPlayerVisibleInfoPara.dwUID);
					if (other != null)
					{
						FillVisibleInfo(info, other);
					}
					info.stVehicleRefitDisplayInfo.wVehicleRefitNum = 1;
					info.stVehicleRefitDisplayInfo.astVehicleRefit[0].dwVehicleID = other != null ? other.CarID : m_Record.CarID;
					info.stVehicleRefitDisplayInfo.astVehicleRefit[0].bRate = other != null ? (byte)0 : m_Record.CarRate;
				}
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FUND:
				{
					// A fund a friend gave is the player's once, today.
					PlayerRecord.Other friend = m_Record.Friends.Find(x => x.UID == reqPara.stReqFriendGetFundPara.dwFriendUID);
					if (friend != null && friend.FundStatus == ProtocolMacros.FFS_CAN_TAKE)
					{
						m_Record.Gold += friend.FundGold;
						friend.FundStatus = ProtocolMacros.FFS_ALREADY_TAKEN_TODAY;
						m_Record.Save();
					}
					resPara.stResFriendGetFundPara.dwCurGold = m_Record.Gold;
				}
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_INVITATION_INFO:
				{
					CSResFriendGetInvitationInfoPara res = resPara.stResFriendGetInvitationInfoPara;
					res.bInfoNum = (byte)Math.Min(m_Record.Invitations.Count, res.astFriendInvitationAwardInfo.Length);
					for (int i = 0; i < res.bInfoNum; i++)
					{
						PlayerRecord.Invitation invitation = m_Record.Invitations[i];
						res.astFriendInvitationAwardInfo[i].bAwardID = invitation.ID;
						res.astFriendInvitationAwardInfo[i].wTgtFriendNum = invitation.Friends;
						res.astFriendInvitationAwardInfo[i].dwAwardTrophyNum = invitation.Trophy;
						res.astFriendInvitationAwardInfo[i].bAwardStatus = invitation.Status;
					}
				}
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_INVITATION_AWARD:
				{
					// The award's diamonds are the player's once; the client reads its new balance on the notice that follows.
					PlayerRecord.Invitation invitation = m_Record.Invitations.Find(x => x.ID == reqPara.stReqFriendGetInvitationAwardPara.bAwardID);
					if (invitation != null && invitation.Status == 1)
					{
						invitation.Status = 2;
						m_Record.Diamonds += (int)invitation.Trophy;
						m_Record.Save();
						notices.Add(Notice(CSMSGIDS.CS_MSG_NTY_TRIGGER_UPDATE_TROPHY));
					}
				}
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_RELAYINFO:
				resPara.stResGetFriendRelayInfoPara.dwRelayBaseTime = RelayTime;
				resPara.stResGetFriendRelayInfoPara.wRelayGoldConsume = RelayGold;
				resPara.stResGetFriendRelayInfoPara.wRelayInterval = RelayInterval;
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_RELAY_BIND:
				m_RelayUID = reqPara.stReqFriendRelayBindPara.dwFriendUID;
				resPara.stResFriendRelayBindPara.dwTimeToNextBind = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + RelayInterval;
				break;
			case CSMSGIDS.CS_MSG_FRIEND_REQ_GET_CHALLENGE_INFO:
				FillChallenges(resPara.stResGetFriendChallengeInfoPara);
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_START_GAME:
				m_ChallengedUID = reqPara.stReqStartGamePara.dwChallengeFriendUID;
				// A binding serves the one race started after it: the friend's car (its best this week) takes over
				// when the gas runs out, for the relay gold (the client takes it off its own count too). The
				// player's car is filled after this one, so the race's tank stays the player's.
				PlayerRecord.Other relay = m_Record.Friends.Find(x => x.UID == m_RelayUID);
				if (relay != null && reqPara.stReqStartGamePara.dwFriendIDofRelay == m_RelayUID)
				{
					StartGameData data = resPara.stResStartGamePara.stStartGameData;
					data.bHasFriendRelayCarParam = 1;
					FillCar(relay.CarID, data.stFriendRelayCarVehicleParam);
					m_Record.Gold -= Math.Min(m_Record.Gold, RelayGold);
					m_Record.Save();
				}
				m_RelayUID = 0;
				break;
			case CSMSGIDS.CS_MSG_GAME_REQ_END_GAME:
				if (m_ChallengedUID != 0)
				{
					EndChallenge(reqPara.stReqEndGamePara, resPara.stResEndGamePara);
				}
				break;
			case CSMSGIDS.CS_MSG_LBS_REQ_SET_PLAYERPOSITION:
				m_Longitude = reqPara.stReqSetPlayerPositionPara.iLongitude / 1000000.0;
				m_Latitude = reqPara.stReqSetPlayerPositionPara.iLatitude / 1000000.0;
				break;
			case CSMSGIDS.CS_MSG_LBS_REQ_GET_NEARPLAYERLIST:
				{
					CSResGetNearPlayerListPara res = resPara.stResGetNearPlayerListPara;
					res.bPlayerNum = (byte)Math.Min(m_Record.NearPlayers.Count, res.astPlayerList.Length);
					for (int i = 0; i < res.bPlayerNum; i++)
					{
						PlayerRecord.Other other = m_Record.NearPlayers[i];
						FillLbsInfo(res.astPlayerList[i].stPlayerVisibleBaseInfoForLbsList, other);
						res.astPlayerList[i].stLBSPlayerPos.iDistance = DistanceTo(other);
						res.astPlayerList[i].bRemainSendMsgNum = 3;
					}
				}
				break;
		}
	}

	/// <summary>
	/// A challenge race against a friend's score is won by a higher score; the challenge is then done. A new
	/// challenge (no score of the friend's yet) has no winner.
	/// </summary>
	private void EndChallenge(CSReqEndGamePara req, CSResEndGamePara res)
	{
		PlayerRecord.Challenge taken = m_Record.Challenges.Find(x => x.FriendUID == m_ChallengedUID && x.Type == ProtocolMacros.FCIT_CHALLENGED);
		res.bHasFriendChallengeResult = 1;
		res.stFriendChallengeResult.dwFriendUID = m_ChallengedUID;
		res.stFriendChallengeResult.bWin = (byte)(taken != null && req.stEndGameData.dwScore > taken.Score ? 1 : 0);
		if (taken != null)
		{
			m_Record.Challenges.Remove(taken);
			m_Record.Save();
		}
		m_ChallengedUID = 0;
	}

	private CSMsg MailNotice(byte mailType)
	{
		CSMsg nty = NewMsg((int)CSMSGIDS.CS_MSG_NTY_MAIL_UPDATED);
		((CSNtyMailUpdatedPara)nty.stMsgPara.select((long)CSMSGIDS.CS_MSG_NTY_MAIL_UPDATED)).bMailType = mailType;
		return nty;
	}

	/// <summary>
	/// A mail with no time in the record arrived its ID in hours before it is first listed.
	/// </summary>
	private void FillMails(CSResGetMailPara res)
	{
		uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		res.wNum = 0;
		foreach (PlayerRecord.Mail mail in m_Record.Mails)
		{
			if (mail.Type != res.bType || res.wNum >= res.astMailInfo.Length)
			{
				continue;
			}
			if (mail.Time == 0)
			{
				mail.Time = now - mail.ID * 3600;
			}
			MailInfo info = res.astMailInfo[res.wNum++];
			info.stHead.stVersion.dwMajor = mail.Time;
			info.stHead.stVersion.dwMinor = mail.ID;
			info.stHead.dwSrcUID = mail.SrcUID;
			info.stContent.bType = mail.Type;
			if (mail.HasAward)
			{
				info.stContent.bAttachAwardNum = 1;
				SetAward(info.stContent.astAttachAward[0], mail);
			}
			object data = info.stContent.stData.select(mail.Type);
			if (data is STSystemMsgInfo)
			{
				SetText(((STSystemMsgInfo)data).szContent, mail.Text);
			}
			else if (data is STStrangerMsgInfo)
			{
				SetText(((STStrangerMsgInfo)data).szContent, mail.Text);
				PlayerRecord.Other sender = FindOther(mail.SrcUID);
				if (sender != null)
				{
					FillLbsInfo(((STStrangerMsgInfo)data).stPlayerVisibleBaseInfoForLbsList, sender);
				}
			}
		}
	}

	/// <summary>
	/// Removes the mail of that version from the inbox and gives the player its award (a batch answer lists it): energy
	/// up to the most, any other item as a buy gives it. A friend's energy gift counts against today's.
	/// </summary>
	private void TakeMail(DataVersion version, CSResDeleteMailBatchPara batch)
	{
		PlayerRecord.Mail mail = m_Record.Mails.Find(x => x.ID == version.dwMinor && x.Time == version.dwMajor);
		if (mail == null)
		{
			return;
		}
		if (batch != null && mail.HasAward && batch.bAttachAwardNum < batch.astAttachAward.Length)
		{
			SetAward(batch.astAttachAward[batch.bAttachAwardNum++], mail);
		}
		if (mail.HasAward)
		{
			switch ((ENMAWARDCONTENTTYPE)mail.AwardType)
			{
				case ENMAWARDCONTENTTYPE.EACT_TIRE: m_Record.Tire += mail.Value; break;
				case ENMAWARDCONTENTTYPE.EACT_GOLD: m_Record.Gold += mail.Value; break;
				case ENMAWARDCONTENTTYPE.EACT_EXP: m_Record.Exp += mail.Value; break;
				case ENMAWARDCONTENTTYPE.EACT_TROPHY: m_Record.Diamonds += (int)mail.Value; break;
				case ENMAWARDCONTENTTYPE.EACT_ITEM:
					if (mail.ItemID == ProtocolMacros.EVTID_ENERGY)
					{
						m_Record.Energy = Math.Min(m_Record.Energy + mail.Value, ProtocolMacros.MAX_ENERGY_VALUE);
					}
					else
					{
						ItemValueInfo item = new ItemValueInfo();
						item.bItemType = (byte)ITEM_APPLY_TYPE.IT_PLAYER_CARRY;
						item.dwItemID = mail.ItemID;
						item.iItemValue = (int)mail.Value;
						GiveThing(item);
					}
					break;
			}
		}
		if (mail.Type == (byte)ENMMAILTYPE.EMT_ENERGY)
		{
			m_Record.EnergyGiftsTaken = (byte)(EnergyGiftsToday() + 1);
			m_Record.EnergyGiftDay = Today();
		}
		m_Record.Mails.Remove(mail);
		m_Record.Save();
	}

	private static uint Today()
	{
		return (uint)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400);
	}

	/// <summary>The friends' energy gifts taken today.</summary>
	private byte EnergyGiftsToday()
	{
		return m_Record.EnergyGiftDay == Today() ? m_Record.EnergyGiftsTaken : (byte)0;
	}

	private static void SetAward(AwardInfo award, PlayerRecord.Mail mail)
	{
		award.bContentType = mail.AwardType;
		switch ((ENMAWARDCONTENTTYPE)mail.AwardType)
		{
			case ENMAWARDCONTENTTYPE.EACT_TIRE: award.stContent.dwTireNum = mail.Value; break;
			case ENMAWARDCONTENTTYPE.EACT_GOLD: award.stContent.dwGoldNum = mail.Value; break;
			case ENMAWARDCONTENTTYPE.EACT_EXP: award.stContent.dwExpNum = mail.Value; break;
			case ENMAWARDCONTENTTYPE.EACT_TROPHY: award.stContent.dwTrophyNum = mail.Value; break;
			case ENMAWARDCONTENTTYPE.EACT_ITEM:
				ItemValueInfo item = (ItemValueInfo)award.stContent.select(mail.AwardType);
				item.dwItemID = mail.ItemID;
				item.iItemValue = (int)mail.Value;
				break;
		}
	}

	private void FillFriendList(CSResGetFriendListPara res)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		res.bByIncrement = 0;
		res.wAddNum = (ushort)Math.Min(m_Record.Friends.Count, res.astAddInfo.Length);
		for (int i = 0; i < res.wAddNum; i++)
		{
			PlayerRecord.Other friend = m_Record.Friends[i];
			ClientFriendInfo info = res.astAddInfo[i];
			PlayerVisibleBaseInfoForFriendList visible = info.stVisibleInfo;
			visible.dwUID = friend.UID;
			SetText(visible.szName, friend.Name);
			visible.bGender = friend.Gender;
			visible.dwCurRacerID = friend.RacerID;
			visible.dwMaxSingleGameScoreThisWeek = friend.Score;
			visible.dwMaxSingleGameScoreLastWeek = friend.LastScore;
			visible.dwMaxSingleGameScoreVehicleThisWeek = friend.CarID;
			if (friend.Report != null)
			{
				visible.stYesPlayerDailyReportData = friend.Report;
			}
			info.bFriendFundStatus = friend.FundStatus;
			info.dwFriendFundGoldNum = friend.FundGold;
			// the time left to the next heart the player can give
			info.wTimeToNextGift = (ushort)Math.Max(0L, (long)friend.GiftTime + GiftInterval - now);
		}
		res.wMaxFriendFundNum = FundNumPerDay;
		res.wRemainFriendFundNum = FundNumPerDay;
	}

	private void FillChallenges(CSResGetFriendChallengeInfoPara res)
	{
		res.wNum = (ushort)Math.Min(m_Record.Challenges.Count, res.astChallengeInfo.Length);
		for (int i = 0; i < res.wNum; i++)
		{
			PlayerRecord.Challenge challenge = m_Record.Challenges[i];
			STFriendChallengeInfo info = res.astChallengeInfo[i];
			info.dwFriendUID = challenge.FriendUID;
			info.bInfoType = challenge.Type;
			FriendChallengeData data = info.stData.select(challenge.Type) as FriendChallengeData;
			if (data != null)
			{
				data.dwScore = challenge.Score;
				data.dwVehicleID = challenge.CarID;
				data.dwRacerID = challenge.RacerID;
			}
		}
	}

	/// <summary>Metres from the position the player set to the other player's (the plane near the two).</summary>
	private int DistanceTo(PlayerRecord.Other other)
	{
		double x = (other.Longitude - m_Longitude) * Math.Cos((other.Latitude + m_Latitude) * Math.PI / 360);
		double y = other.Latitude - m_Latitude;
		return (int)(Math.Sqrt(x * x + y * y) * Math.PI / 180 * EarthRadius);
	}

	private PlayerRecord.Other FindOther(uint uid)
	{
		PlayerRecord.Other other = m_Record.Friends.Find(x => x.UID == uid);
		return other != null ? other : m_Record.NearPlayers.Find(x => x.UID == uid);
	}

	private static void FillVisibleInfo(PlayerVisibleBaseInfo info, PlayerRecord.Other other)
	{
		info.stID.dwUID = other.UID;
		SetText(info.szName, other.Name);
		info.bGender = other.Gender;
		info.ullExp = 0;
		info.dwCurRacerID = other.RacerID;
		info.dwCurWeaponID = 0;
		info.dwMaxSingleGameScore = Math.Max(other.Score, other.LastScore);
		info.dwMaxSingleGameScoreThisWeek = other.Score;
		info.dwMaxSingleGameScoreLastWeek = other.LastScore;
		info.dwMaxSingleGameScoreVehicleThisWeek = other.CarID;
	}

	private static void FillLbsInfo(PlayerVisibleBaseInfoForLbsList info, PlayerRecord.Other other)
	{
		info.dwUID = other.UID;
		SetText(info.szName, other.Name);
		info.bGender = other.Gender;
		info.dwMaxSingleGameScoreThisWeek = other.Score;
		info.dwMaxSingleGameScoreVehicleThisWeek = other.CarID;
	}

	private static void SetText(byte[] field, string text)
	{
		Array.Clear(field, 0, field.Length);
		byte[] bytes = Encoding.UTF8.GetBytes(text != null ? text : string.Empty);
		Array.Copy(bytes, field, Math.Min(bytes.Length, field.Length - 1));
	}
}

// Stand-in for the game server's shop, pay-order, VIP and lottery answers: prices from the bundled commodity table, balances in the player record.
using System;
using System.Collections.Generic;
using Protocol;
using SSRes;

public partial class Responder
{
	private const int RandomItemPrice = 300;
	private const uint DiscountItemID = 10;
	private const byte DiscountRate = 80;
	private const uint LotteryVersion = 1;
	private const int LotteryWheelNum = 3;

	private static readonly Commodity[] Commodities = Table<Commodity>("commodity.bytes");

	// The awards every wheel shows: content type (ENMAWARDCONTENTTYPE), amount, item id for an item.
	private static readonly int[,] LotteryAwards = { { ProtocolMacros.EACT_GOLD, 1000, 0 }, { ProtocolMacros.EACT_TIRE, 5, 0 },
		{ ProtocolMacros.EACT_ITEM, 2, 10 }, { ProtocolMacros.EACT_TROPHY, 5, 0 }, { ProtocolMacros.EACT_EXP, 200, 0 }, { ProtocolMacros.EACT_ITEM, 1, 14 } };
	private static readonly string[] AwardNames = { "hearts", "gold", "item", "exp", "diamonds" };

	/// <summary>
	/// Fills the answer to a shop, pay-order, player-info (VIP) or lottery request; a draw is followed by its
	/// lottery broadcast (type 1).
	/// </summary>
	private void FillShop(CSMSGIDS reqID, CSMsgPara reqPara, CSMsgPara resPara, List<CSMsg> notices)
	{
		switch (reqID)
		{
			case CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY:
				Buy(reqPara.stReqBuyCommodityPara, resPara.stResBuyCommodityPara);
				break;
			case CSMSGIDS.CS_MSG_SHOP_REQ_ITEM_CUTOFF_INFO:
				resPara.stResGetCutoffInfoPara.bNum = 1;
				resPara.stResGetCutoffInfoPara.astItemCutoffInfo[0].dwItemID = DiscountItemID;
				resPara.stResGetCutoffInfoPara.astItemCutoffInfo[0].bCutoffRate = DiscountRate;
				break;
			case CSMSGIDS.CS_MSG_REQ_GET_RANDOM_ITEM:
				// The roll is always a gold bonus of 20 percent for the next race.
				if (m_Record.Gold < RandomItemPrice)
				{
					resPara.stResGetRandomItemPara.stResultInfo.wID = 5012;
					break;
				}
				m_Record.Gold -= RandomItemPrice;
				m_Record.Save();
				resPara.stResGetRandomItemPara.dwGetItemID = (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_GOLD_BONUS;
				resPara.stResGetRandomItemPara.iPara1 = 20;
				resPara.stResGetRandomItemPara.dwCurGold = m_Record.Gold;
				break;
			case CSMSGIDS.CS_MSG_PAY_REQ_MOL_ORDER:
				SetText(resPara.stResPayMOLOrderPara.szPaymentUrl, "http://127.0.0.1/pay/mol?channel=" + reqPara.stReqPayMOLOrderPara.iChannelId
					+ "&product=" + Text(reqPara.stReqPayMOLOrderPara.szProductId) + "&quantity=" + reqPara.stReqPayMOLOrderPara.iBuyQuantity);
				break;
			case CSMSGIDS.CS_MSG_PAY_REQ_ORDER:
				SetText(resPara.stResPayOrderPara.szBuyUrl, "http://127.0.0.1/pay/boku?product=" + reqPara.stReqPayOrderPara.iProductId
					+ "&country=" + Text(reqPara.stReqPayOrderPara.szCountry) + "&currency=" + Text(reqPara.stReqPayOrderPara.szCurrency));
				break;
			case CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO:
				{
					// VIP level 1 while the bought VIP time runs; the client shows the seconds left.
					long left = (long)m_Record.VipEndTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
					resPara.stResPlayerInfoPara.stPlayerBaseInfo.stVisibleInfo.bVipLevel = (byte)(left > 0 ? 1 : 0);
					resPara.stResPlayerInfoPara.dwVipEndTime = (uint)Math.Max(0L, left);
					resPara.stResPlayerInfoPara.iVipDiscount = 1000;
				}
				break;
			case CSMSGIDS.CS_MSG_REQ_GET_LOTTERY_INFO:
				FillLottery(resPara.stResGetLotteryInfoPara);
				break;
			case CSMSGIDS.CS_MSG_REQ_DRAW_LOTTERY:
				notices.Add(Draw(reqPara.stReqDrawLotteryPara, resPara.stResDrawLotteryPara));
				break;
		}
	}

	/// <summary>
	/// A purchase at the table's price (the discount on offer taken off): gold packs (ids 1-6) add gold, heart packs
	/// (20-25) hearts, a pack of EVTID_ENERGY energy (up to the most), of EVTID_VIP VIP time in seconds, of
	/// EVTID_STATION_KEY station keys; anything else is handed over as the thing it packs.
	/// The luck points the table returns are added.
	/// </summary>
	private void Buy(CSReqBuyCommodityPara req, CSResBuyCommodityPara res)
	{
		Commodity commodity = Array.Find(Commodities, x => x.iID == req.dwCommodityID);
		if (commodity == null)
		{
			return;
		}
		int num = Math.Max(1, (int)req.wBuyNum);
		int rate = req.dwCommodityID == DiscountItemID ? DiscountRate : 100;
		if (req.bPayType == (byte)ENMPAYTYPE.EPT_PAY_GOLD)
		{
			m_Record.Gold -= (uint)(commodity.iGoldPrice * num * rate / 100);
		}
		else
		{
			res.dwConsumedTrophy = (uint)(commodity.iTrophyPrice * num * rate / 100);
			m_Record.Diamonds -= (int)res.dwConsumedTrophy;
		}
		m_Record.LuckPoint += (uint)commodity.iRetBackLuckPoint;
		PackedItem packed = commodity.astItems[0];
		if (commodity.iID >= 1 && commodity.iID <= 6)
		{
			m_Record.Gold += (uint)(packed.iItemValue * num);
		}
		else if (commodity.iID >= 20 && commodity.iID <= 25)
		{
			m_Record.Tire += (uint)(packed.iItemValue * num);
		}
		else if (packed.iItemID == ProtocolMacros.EVTID_ENERGY)
		{
			m_Record.Energy = Math.Min(m_Record.Energy + (uint)(packed.iItemValue * num), ProtocolMacros.MAX_ENERGY_VALUE);
		}
		else if (packed.iItemID == ProtocolMacros.EVTID_VIP)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			m_Record.VipEndTime = (uint)(Math.Max(now, (long)m_Record.VipEndTime) + packed.iItemValue * num);
		}
		else if (packed.iItemID == ProtocolMacros.EVTID_STATION_KEY)
		{
			m_Record.StationKey += (uint)(packed.iItemValue * num);
		}
		else
		{
			res.bUpdateItemNum = 1;
			res.astItemDBInfo[0].bItemType = (byte)ITEM_APPLY_TYPE.IT_PLAYER_CARRY;
			res.astItemDBInfo[0].dwItemID = (uint)packed.iItemID;
			res.astItemDBInfo[0].iItemValue = packed.iItemValue * num;
			GiveThing(res.astItemDBInfo[0]);
		}
		m_Record.Save();
		FillFromRecord(res, 0);
	}

	private void GiveThing(ItemValueInfo item)
	{
		PlayerRecord.Thing owned = m_Record.Items.Find(x => x.ID == item.dwItemID);
		if (owned == null)
		{
			owned = new PlayerRecord.Thing();
			owned.Type = item.bItemType;
			owned.ID = item.dwItemID;
			m_Record.Items.Add(owned);
		}
		owned.Value += item.iItemValue;
		// A racer (one the racer level table has) joins the record's racers at level 1.
		if (Array.Exists(RacerLevels, r => r.dwRacerID == item.dwItemID))
		{
			OwnedOf(m_Record.Racers, item.dwItemID);
		}
	}

	/// <summary>
	/// Three open wheels of the same awards, each with 1, 3 or 5 draws at a time; a draw of the first costs
	/// 300 gold, of the second 10 diamonds, of the third 10 luck points.
	/// </summary>
	private static void FillLottery(CSResGetLotteryInfoPara res)
	{
		res.dwCurVersion = LotteryVersion;
		res.bNeedUpdate = 1;
		res.bIsOpen = 1;
		res.bLotteryInfoNum = LotteryWheelNum;
		for (int i = 0; i < LotteryWheelNum; i++)
		{
			LotteryInfo wheel = res.astLotteryInfo[i];
			wheel.bType = (byte)(i + 1);
			wheel.bIsOpen = 1;
			SetText(wheel.szTitle, "Wheel " + (i + 1));
			wheel.bDisplayAwardNum = (byte)LotteryAwards.GetLength(0);
			for (int j = 0; j < wheel.bDisplayAwardNum; j++)
			{
				SetLotteryAward(wheel.astDisplayAwardInfo[j], j);
			}
			wheel.bDrawInfoNum = (byte)wheel.astDrawInfo.Length;
			for (int k = 0; k < wheel.bDrawInfoNum; k++)
			{
				LotteryDrawInfo draw = wheel.astDrawInfo[k];
				draw.bDrawNum = (byte)(2 * k + 1);
				draw.dwConsumeGold = (uint)(i == 0 ? 300 * draw.bDrawNum : 0);
				draw.dwConsumeTrophy = (uint)(i == 1 ? 10 * draw.bDrawNum : 0);
				draw.dwConsumeLuckPoint = (uint)(i == 2 ? 10 * draw.bDrawNum : 0);
			}
		}
	}

	private static void SetLotteryAward(AwardInfo award, int index)
	{
		award.bContentType = (byte)LotteryAwards[index, 0];
		uint value = (uint)LotteryAwards[index, 1];
		switch (LotteryAwards[index, 0])
		{
			case ProtocolMacros.EACT_TIRE: award.stContent.dwTireNum = value; break;
			case ProtocolMacros.EACT_GOLD: award.stContent.dwGoldNum = value; break;
			case ProtocolMacros.EACT_EXP: award.stContent.dwExpNum = value; break;
			case ProtocolMacros.EACT_TROPHY: award.stContent.dwTrophyNum = value; break;
			case ProtocolMacros.EACT_ITEM:
				ItemValueInfo item = (ItemValueInfo)award.stContent.select(award.bContentType);
				item.bItemType = (byte)ITEM_APPLY_TYPE.IT_PLAYER_CARRY;
				item.dwItemID = (uint)LotteryAwards[index, 2];
				item.iItemValue = (int)value;
				break;
		}
	}

	/// <summary>
	/// A draw pays the asked cost and wins the shown awards in turn, one for each draw, counting on from the
	/// player's earlier draws; the awards go to the record. Returns the broadcast of the first award.
	/// </summary>
	private CSMsg Draw(CSReqDrawLotteryPara req, CSResDrawLotteryPara res)
	{
		m_Record.Gold -= req.stDrawInfo.dwConsumeGold;
		m_Record.Diamonds -= (int)req.stDrawInfo.dwConsumeTrophy;
		m_Record.LuckPoint -= req.stDrawInfo.dwConsumeLuckPoint;
		res.dwConsumeTrophy = req.stDrawInfo.dwConsumeTrophy;
		res.bAwardNum = Math.Max((byte)1, req.stDrawInfo.bDrawNum);
		for (int i = 0; i < res.bAwardNum; i++)
		{
			AwardInfo award = res.astAwardInfo[i];
			SetLotteryAward(award, (int)(m_Record.LotteryDraws++ % (uint)LotteryAwards.GetLength(0)));
			m_Record.Gold += award.stContent.dwGoldNum;
			m_Record.Tire += award.stContent.dwTireNum;
			m_Record.Exp += award.stContent.dwExpNum;
			m_Record.Diamonds += (int)award.stContent.dwTrophyNum;
			if (award.bContentType == ProtocolMacros.EACT_ITEM)
			{
				GiveThing(award.stContent.stItemValue);
			}
		}
		m_Record.Save();
		res.dwCurGold = m_Record.Gold;
		res.dwCurTrophy = (uint)m_Record.Diamonds;
		res.dwCurLuckPoint = m_Record.LuckPoint;

		CSMsg nty = NewMsg((int)CSMSGIDS.CS_MSG_NTY_SYSTEM_BROADCAST);
		SystemBroadcast broadcast = ((CSNtySystemBroadcastPara)nty.stMsgPara.select((long)CSMSGIDS.CS_MSG_NTY_SYSTEM_BROADCAST)).stSystemBroadcast;
		broadcast.bBroadCastType = 1;
		broadcast.bLoopNum = 1;
		AwardInfo first = res.astAwardInfo[0];
		uint amount = first.bContentType == ProtocolMacros.EACT_ITEM ? (uint)first.stContent.stItemValue.iItemValue
			: first.stContent.dwTireNum + first.stContent.dwGoldNum + first.stContent.dwExpNum + first.stContent.dwTrophyNum;
		SetText(broadcast.szContent, m_Record.Name + " won " + amount + " " + AwardNames[first.bContentType] + " in the lottery!");
		return nty;
	}

	private static string Text(byte[] field)
	{
		int length = Array.IndexOf(field, (byte)0);
		return System.Text.Encoding.UTF8.GetString(field, 0, length < 0 ? field.Length : length);
	}
}

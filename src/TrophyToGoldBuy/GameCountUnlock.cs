/*
 * Allows a car to be bought with gold once the player has finished enough single games since the
 * unlock record was refreshed. The car's commodity is looked up by car ID, and its unlock record
 * by commodity ID in the player's base info. The required count comes from the commodity's
 * iGoldGameFinishNumLimit, and a limit of zero or less turns the rule off.
 */
using UnityEngine;
using Protocol;
using SSRes;

namespace TrophyToGoldBuy
{
    public class GameCountUnlock : BaseProc
    {
        PlayerGoldBuyUnlockInfo GetCarUnlockInfo(int commodityID)
        {
            PlayerGoldBuyUnlockInfoArray unlockInfoArray = ssPlayerInfo.m_SelfPlayerBaseInfo.stPlayerGoldBuyUnlockInfoArray;
            // Only the first bPlayerGoldBuyUnlockInfoLen entries are searched; the first match is
            // returned, and null means there is none.
            for (int i = 0; i < unlockInfoArray.bPlayerGoldBuyUnlockInfoLen; i++)
            {
                PlayerGoldBuyUnlockInfo unlockInfo = unlockInfoArray.astPlayerGoldBuyUnlockInfo[i];
                if (commodityID == unlockInfo.dwCommodityID)
                {
                    return unlockInfo;
                }
            }

            return null;
        }

        static Commodity GetCarCommodity(uint carID)
        {
            // The commodity table is keyed by car ID, and a missing key gives null.
            if (!ssPlayerProfile.Instance.m_CommodityData.ContainsKey(carID))
            {
                return null;
            }

            return ssPlayerProfile.Instance.m_CommodityData[carID];
        }

        public override bool ConditionOK(uint carID)
        {
            uint checkCarID = carID;
            Commodity commodity = GetCarCommodity(checkCarID);
            if (commodity == null)
            {
                return false;
            }

            if (commodity.iGoldGameFinishNumLimit <= 0)
            {
                return false;
            }

            PlayerGoldBuyUnlockInfo unlockInfo = GetCarUnlockInfo(commodity.iID);
            if (unlockInfo == null)
            {
                return false;
            }

            uint curGameFinishCount = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwSingleGameCount;
            // Example: with the record refreshed at 40 games and a limit of 10, the condition
            // holds from 50 finished games on and fails at 49.
            if (curGameFinishCount >= (unlockInfo.dwRefreshCurSingleGameNum + commodity.iGoldGameFinishNumLimit))
            {
                return true;
            }

            return false;
        }

        public override bool NeedTrophyNotify(uint carID)
        {
            Commodity commodity = GetCarCommodity(carID);
            if (commodity == null)
            {
                return false;
            }

            if (commodity.iGoldGameFinishNumLimit <= 0)
            {
                return false;
            }

            return true;
        }

        public override string GetPrompTxt(uint carID)
        {
            Commodity commodity = GetCarCommodity(carID);
            if (commodity == null)
            {
                return string.Empty;
            }

            // This method does not test the limit itself; TrophyToGoldBuyProc calls it only after
            // NeedTrophyNotify passes.
            PlayerGoldBuyUnlockInfo unlockInfo = GetCarUnlockInfo(commodity.iID);
            if (unlockInfo == null)
            {
                return string.Empty;
            }

            uint curGameFinishCount = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwSingleGameCount;
            // Remaining games are the limit minus the games finished since the refresh: with a
            // limit of 10, a refresh at 40 and 47 games, the text receives 3.
            return string.Format(Localization.instance.Get("GameCountGoldBuy_PrompTxt"), 
                commodity.iGoldGameFinishNumLimit - (curGameFinishCount - unlockInfo.dwRefreshCurSingleGameNum));
        }
    }
}

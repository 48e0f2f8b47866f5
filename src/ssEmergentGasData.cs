using UnityEngine;
using Protocol;

/// <summary>
/// Buying emergency gas in a race when the tank runs dry. The bought gas is the emergency gas item
/// (14), which MenuInGame then uses through the server as with one the player already held.
/// </summary>
public class ssEmergentGasData
{
    /// <summary>
    /// The currency of a purchase, as the request's bPayType.
    /// </summary>
    public enum BuyType
    {
        TROPHY = ProtocolMacros.EPT_PAY_TROPHY,
        GOLD = ProtocolMacros.EPT_PAY_GOLD
    }

    const uint EMERGENT_GAS_ITEM_ID = 14;

    /// <summary>
    /// The buy offer is on screen.
    /// </summary>
    public static bool InBuyEmergentGasStatus { get; set; }

    /// <summary>
    /// A purchase or use is under way, from the tap until the server's answer.
    /// </summary>
    public static bool InEmergentGasProgress { get; set; }

    static int m_LastBuyType;

    /// <summary>
    /// Sends the run's mileage, score and gas sequence as the use request does. The race is paused
    /// behind a loading screen until the answer.
    /// </summary>
    public static void RequestBuyEmergentGas(int buyType)
    {
        m_LastBuyType = buyType;
        InEmergentGasProgress = true;

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS);
        CSReqBuyEmergencyGasPara para = msg.stMsgPara.stReqBuyEmergencyGasPara;
        para.bPayType = (byte)buyType;
        // Mileage in thousandths, as in the use request.
        para.dwCurMilage = (uint)(ssPlayerVehicle.Instance.GetRunMileage() * 1000.0f);
        para.dwCurScore = (uint)GameDataStaticMgr.Score;
        para.wSequence = (ushort)ssPlayerInfo.GameUseGasRandSeed;
        Network.Instance.SendCSMsg(ref msg, ResponseBuyEmergentGas);

        ssGame.Instance.SetPause(true);
        MenuLoading.Create(string.Empty);
    }

    static void RetryBuyEmergentGas()
    {
        RequestBuyEmergentGas(m_LastBuyType);
    }

    /// <summary>
    /// The reply holds the balances after the purchase; the bought gas item is then used at once.
    /// A refused purchase gives up the gas once the player has read why.
    /// </summary>
    static void ResponseBuyEmergentGas(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        MenuInGame menu = MenuComponent<MenuInGame>.Instance;
        // On a failed send msg is the request, which holds no reply.
        CSResBuyEmergencyGasPara para = (result == CSMsgResult.NoError) ? msg.stMsgPara.stResBuyEmergencyGasPara : null;

        if (para != null && ssUtil.IsSuccessfulResponse(para.stResultInfo))
        {
            ssGame.Instance.SetPause(false);
            InEmergentGasProgress = false;

            ssPlayerInfo.Trophy = (int)para.dwRemainTrophy;
            ssPlayerInfo.Gold = (int)para.dwRemainGold;
            ssMailData.AddItem(EMERGENT_GAS_ITEM_ID, 1);

            if (menu != null)
            {
                menu.OnEmergentGas();
            }
        }
        else if (menu != null && para != null)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, menu.CancelEmergentGas, null, ssUtil.GetTipsString(para.stResultInfo));
        }
        else if (menu != null)
        {
            // The race stays paused; the popup sends the purchase again or gives up.
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RetryBuyEmergentGas, menu.CancelEmergentGas,
                Localization.instance.Get(result.ToString()) + " " + Localization.instance.Get("SureOrNot"));
        }
        else
        {
            ssGame.Instance.SetPause(false);
            InEmergentGasProgress = false;
            if (para == null)
            {
                Network.Instance.DefaultErrorHandler();
            }
        }
    }
}

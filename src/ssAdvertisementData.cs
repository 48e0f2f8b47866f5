using Protocol;

/// <summary>
/// The lobby's advertisement list, asked for once per login.
/// </summary>
public class ssAdvertisementData
{
    /// <summary>
    /// Set once the server has answered; the player-info reply asks on every refresh, but only the
    /// first ask of a login goes out.
    /// </summary>
    static bool m_HasAdvertisementInfo = false;

    public static void Reset()
    {
        m_HasAdvertisementInfo = false;
    }

    public static void RequestGetAdvertisementInfo()
    {
        if (m_HasAdvertisementInfo)
        {
            return;
        }

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_GET_ADS);
        Network.Instance.SendCSMsg(ref msg, ResponseGetAdvertisementInfo);
    }

    /// <summary>
    /// The ads reply carries no fields (CSResGetAdsPara), so only the answer itself is kept.
    /// </summary>
    static void ResponseGetAdvertisementInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            m_HasAdvertisementInfo = true;
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }
}

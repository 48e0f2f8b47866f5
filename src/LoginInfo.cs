using Protocol;

/// <summary>
/// The signed-in account: the platform's auth result, and the game-server login made with it. A
/// successful login reply gives the uid and session that every later message carries.
/// </summary>
public class LoginInfo
{
    private static LoginInfo ms_Instance = null;

    public static LoginInfo Instance
    {
        get
        {
            if (ms_Instance == null)
            {
                ms_Instance = new LoginInfo();
            }
            return ms_Instance;
        }
    }

    public ssPlayerProfile.Version m_LatestVer = null;

    private WGPlatform.AuthRet m_AuthRet = new WGPlatform.AuthRet();
    private CSMsgDelegate m_LoginCallback = null;
    private int m_LoginCount = 0;
    private uint m_UID = 0;
    private uint m_SessionID = 0;
    private bool m_bForceLogout = false;

    public uint UID
    {
        get { return m_UID; }
    }

    public uint SessionID
    {
        get { return m_SessionID; }
    }

    public ulong GUID
    {
        get { return m_UID; }
    }

    public void SetAuthResult(WGPlatform.AuthRet ret)
    {
        m_AuthRet = ret;
    }

    public WGPlatform.AuthRet GetAuthRet()
    {
        return m_AuthRet;
    }

    public bool IsLogin()
    {
        return m_LoginCount > 0;
    }

    /// <summary>
    /// Sends CS_MSG_REQ_LOGIN with the account of the last auth result; the reply goes to callback.
    /// </summary>
    public void RequestLogin(CSMsgDelegate callback)
    {
        m_LoginCallback = callback;

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_LOGIN);
        CSReqLoginPara para = msg.stMsgPara.stReqLoginPara;
        para.dwProtocolVersion = ProtocolMacros.CLIENT_PROTOCOL_VERSION;
        para.bPlatID = ProtocolMacros.CPID_ANDROID;
        StringUtility.StringToUTF8Bytes(m_AuthRet.open_id, ref para.szOpenID);
        StringUtility.StringToUTF8Bytes(m_AuthRet.GetAccessToken(), ref para.szOpenKey);

        Network.Instance.SendCSMsg(ref msg, ResponseLogin);
    }

    private void ResponseLogin(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError && ssUtil.IsSuccessfulResponse(msg.stMsgPara.stResLoginPara.stResultInfo))
        {
            m_UID = msg.stHead.dwUID;
            m_SessionID = msg.stHead.dwSessionID;
            m_LoginCount++;
            ssPlayerProfile.CheckUpdateFile(msg.stMsgPara.stResLoginPara);
        }

        CSMsgDelegate callback = m_LoginCallback;
        m_LoginCallback = null;
        if (callback != null)
        {
            callback(result, msg);
        }
    }

    /// <summary>
    /// Asks the platform for a fresh sign-in of the last platform; with bForceLogout a failure goes
    /// back to the login screen.
    /// </summary>
    public void RefreshToken(bool bForceLogout)
    {
        m_bForceLogout = bForceLogout;
        WGPlatform.Instance.AuthRequest(WGPlatform.LastSelectedPlat, OnRefreshTokenAuth);
    }

    public void RefreshToken(CSNtyRefreshTokenPara para)
    {
        RefreshToken(false);
    }

    // A successful answer is already stored: WGPlatform.AuthResponse calls SetAuthResult.
    private void OnRefreshTokenAuth(WGPlatform.AuthRet ret)
    {
        bool bSuccess = ret.flag == (int)WGPlatform.eFlag.eFlag_Succ || ret.flag == (int)WGPlatform.eFlag.eFlag_WX_RefreshTokenSucc;
        if (!bSuccess && m_bForceLogout)
        {
            ssGame.Instance.ResetToMainMenu();
        }
    }

    public void ResetLoginCount()
    {
        m_LoginCount = 0;
        m_UID = 0;
        m_SessionID = 0;
        m_LoginCallback = null;
    }

    public void Reset()
    {
        m_AuthRet = new WGPlatform.AuthRet();
        ResetLoginCount();
    }
}

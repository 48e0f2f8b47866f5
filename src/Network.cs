using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

/// <summary>
/// The game server connection. A request's reply is the message whose id is the request id + 1;
/// it goes to the request's delegate with NoError. A request unanswered after MsgTimeOutSeconds gets
/// MsgTimeOut, and every waiting request gets NetworkError when the connection fails. Other
/// messages go to the handler registered for their id. Pumped by WorldSvrManager.Update.
/// </summary>
public class Network
{
    private const float MsgTimeOutSeconds = 10f;

    // Set from the login flag ELFI_NEED_ENCRYPT, which the protocol marks as not in use yet.
    public static bool bCryptProtocol = false;

    private class PendingMsg
    {
        public CSMsg Request;
        public ushort ResponseID;
        public CSMsgDelegate Callback;
        public float SendTime;
        public CSMsgResult Failure = CSMsgResult.NoError;
    }

    private static Network ms_Instance = null;

    public static Network Instance
    {
        get
        {
            if (ms_Instance == null)
            {
                ms_Instance = new Network();
            }
            return ms_Instance;
        }
    }

    private TConndSocket m_Socket = new TConndSocket();
    private List<PendingMsg> m_Pending = new List<PendingMsg>();
    private Dictionary<ushort, CSMsgDelegate> m_Notifications = new Dictionary<ushort, CSMsgDelegate>();
    private Action m_OnConnectDone = null;
    private CSMsgResult m_LastError = CSMsgResult.NoError;

    private Network()
    {
        m_Socket.OnConnected = OnSocketConnected;
        m_Socket.OnError = OnSocketError;
    }

    public static void RefreshCryptKey(uint uid, uint sessionID)
    {
    }

    public static void RefreshPCT(uint loginFlag)
    {
    }

    public void SendCSMsg(ref CSMsg msg, CSMsgDelegate callback)
    {
        PendingMsg pending = new PendingMsg();
        pending.Request = msg;
        pending.ResponseID = (ushort)(msg.stHead.wMsgID + 1);
        pending.Callback = callback;
        pending.SendTime = Time.realtimeSinceStartup;
        m_Pending.Add(pending);

        if (ssGame.Instance != null)
        {
            ssGame.Instance.DelayHeartBeat();
        }

        if (m_Socket.State != SocketState.StateConnecting && m_Socket.State != SocketState.StateConnected)
        {
            Connect();
        }
        // Failures reach the delegate from Update, never inside this call.
        if (m_Socket.Send(msg) != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            pending.Failure = CSMsgResult.InternalError;
        }
    }

    public void SendCSMsg<T>(ref T msg, CSMsgDelegate callback) where T : CSMsg
    {
        CSMsg csMsg = msg;
        SendCSMsg(ref csMsg, callback);
    }

    public void RegisterServerNotification(CSMSGIDS msgID, CSMsgDelegate handler)
    {
        m_Notifications[(ushort)msgID] = handler;
    }

    /// <summary>
    /// The callback runs once the connect attempt ends; after a failed one the next request
    /// reports NetworkError.
    /// </summary>
    public void ConnectGameServer(Action onConnectDone)
    {
        if (m_Socket.State == SocketState.StateConnected)
        {
            onConnectDone();
            return;
        }
        m_OnConnectDone = onConnectDone;
        if (m_Socket.State != SocketState.StateConnecting)
        {
            Connect();
        }
    }

    /// <summary>
    /// Drops the connection and every waiting request without calling their delegates.
    /// </summary>
    public void Reset(RpcLogin.PTLoginErrorType reason)
    {
        ssLogger.Log("Network.Reset " + reason);
        m_Socket.Close();
        m_Pending.Clear();
        m_OnConnectDone = null;
        bCryptProtocol = false;
        if (ssGame.Instance != null)
        {
            ssGame.Instance.CancelInvokeHeartBeat();
        }
    }

    /// <summary>
    /// Shows the last network failure in the game's pop-up; with backToMain its button goes back
    /// to the login screen. One such pop-up at a time.
    /// </summary>
    public void DefaultErrorHandler(bool backToMain = false)
    {
        if (MenuPopUp.IsShow)
        {
            return;
        }
        string text = Localization.instance.Get(m_LastError.ToString());
        if (backToMain)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject, "ResetToMainMenu", string.Empty, text);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, text);
        }
    }

    public string TrafficStatistic()
    {
        return "sent " + m_Socket.BytesSent + " bytes, received " + m_Socket.BytesReceived + " bytes";
    }

    public void Update()
    {
        m_Socket.Update();

        CSMsg msg = m_Socket.Recv();
        while (msg != null)
        {
            ProcessMsg(msg);
            msg = m_Socket.Recv();
        }

        float now = Time.realtimeSinceStartup;
        int i = 0;
        while (i < m_Pending.Count)
        {
            PendingMsg pending = m_Pending[i];
            CSMsgResult result = pending.Failure;
            if (result == CSMsgResult.NoError && now - pending.SendTime > MsgTimeOutSeconds)
            {
                result = CSMsgResult.MsgTimeOut;
            }
            if (result == CSMsgResult.NoError)
            {
                i++;
                continue;
            }
            m_Pending.RemoveAt(i);
            m_LastError = result;
            if (pending.Callback != null)
            {
                pending.Callback(result, pending.Request);
            }
        }
    }

    public void ProcessMsg(CSMsg msg)
    {
        for (int i = 0; i < m_Pending.Count; i++)
        {
            PendingMsg pending = m_Pending[i];
            if (pending.ResponseID == msg.stHead.wMsgID && pending.Failure == CSMsgResult.NoError)
            {
                m_Pending.RemoveAt(i);
                ssGame.RTT = (int)((Time.realtimeSinceStartup - pending.SendTime) * 1000f);
                ssGame.NetDelay = ssGame.NetDelay * 0.875f + ssGame.RTT * 0.125f;
                if (pending.Callback != null)
                {
                    pending.Callback(CSMsgResult.NoError, msg);
                }
                return;
            }
        }

        CSMsgDelegate handler;
        if (m_Notifications.TryGetValue(msg.stHead.wMsgID, out handler))
        {
            handler(CSMsgResult.NoError, msg);
        }
        else
        {
            ssLogger.LogWarning("Network: no request or handler for msg " + msg.stHead.wMsgID);
        }
    }

    private void Connect()
    {
        string host;
        int port;
        WorldSvrManager.Instance.GetCurSvrAddress(out host, out port);
        m_Socket.Connect(host, port);
    }

    private void OnSocketConnected()
    {
        RunConnectDone();
    }

    private void OnSocketError(int errorCode)
    {
        ssLogger.LogWarning("Network: socket error " + errorCode);
        for (int i = 0; i < m_Pending.Count; i++)
        {
            m_Pending[i].Failure = CSMsgResult.NetworkError;
        }
        RunConnectDone();
    }

    private void RunConnectDone()
    {
        Action onConnectDone = m_OnConnectDone;
        m_OnConnectDone = null;
        if (onConnectDone != null)
        {
            onConnectDone();
        }
    }
}

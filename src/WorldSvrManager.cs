using System;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// The world servers the game can log in to, as "host:port" entries, and the one selected. The
/// list starts with the server that the GAME_SERVER setting names (default 127.0.0.1:18200); login
/// replies may replace the IP and domain entries or name a world to use.
/// </summary>
public class WorldSvrManager
{
    private const string DefaultSvr = "127.0.0.1:18200";

    private static WorldSvrManager ms_Instance = null;

    public static WorldSvrManager Instance
    {
        get
        {
            if (ms_Instance == null)
            {
                ms_Instance = new WorldSvrManager();
            }
            return ms_Instance;
        }
    }

    private List<string> m_SvrIPList = new List<string>();
    private List<string> m_DomainList = new List<string>();
    private string m_CurWorldSvr;
    private int m_DefaultPort;

    private WorldSvrManager()
    {
        string svr = Environment.GetEnvironmentVariable("GAME_SERVER");
        if (string.IsNullOrEmpty(svr))
        {
            svr = DefaultSvr;
        }
        int colon = svr.LastIndexOf(':');
        m_DefaultPort = int.Parse(svr.Substring(colon + 1));
        m_SvrIPList.Add(svr);
        m_CurWorldSvr = svr;
    }

    public List<string> IPList
    {
        get
        {
            List<string> list = new List<string>(m_SvrIPList);
            list.AddRange(m_DomainList);
            return list;
        }
    }

    public string CurWorldSvr
    {
        get { return m_CurWorldSvr; }
    }

    // Must run first in the frame: it pumps the network.
    public void Update()
    {
        Network.Instance.Update();
    }

    public void SelectSvr(string svr)
    {
        if (IPList.Contains(svr))
        {
            m_CurWorldSvr = svr;
        }
    }

    public void SaveSvrIPList(IPListInfo info)
    {
        m_SvrIPList = ToList(info);
        if (!IPList.Contains(m_CurWorldSvr))
        {
            m_SvrIPList.Insert(0, m_CurWorldSvr);
        }
    }

    public void SaveDomainIPList(DomainListInfo info)
    {
        m_DomainList.Clear();
        for (int i = 0; i < info.bDomainNum; i++)
        {
            m_DomainList.Add(StringUtility.UTF8BytesToString(ref info.astDomain[i].szDomain));
        }
    }

    /// <summary>
    /// The login reply names the world to use: its list replaces the IP list and the player's uid
    /// picks the entry.
    /// </summary>
    public void SetAndReSelectSpecifiedSvrIPList(IPListInfo info, int uid)
    {
        List<string> list = ToList(info);
        if (list.Count == 0)
        {
            return;
        }
        m_SvrIPList = list;
        m_CurWorldSvr = list[(int)((uint)uid % (uint)list.Count)];
    }

    public void GetCurSvrAddress(out string host, out int port)
    {
        int colon = m_CurWorldSvr.LastIndexOf(':');
        if (colon < 0)
        {
            host = m_CurWorldSvr;
            port = m_DefaultPort;
            return;
        }
        host = m_CurWorldSvr.Substring(0, colon);
        port = int.Parse(m_CurWorldSvr.Substring(colon + 1));
    }

    private static List<string> ToList(IPListInfo info)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < info.bIPNum; i++)
        {
            list.Add(StringUtility.UTF8BytesToString(ref info.astIPAddr[i].szIPAddr));
        }
        return list;
    }
}

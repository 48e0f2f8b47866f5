/*
 * Shows a friend's name and portrait in a list. Init resets the portrait and calls Reflesh, which
 * sets UID, names the GameObject after displayIndex and requests the portrait straight away.
 */
using UnityEngine;

public class ItemFriendPlayLevel : MonoBehaviour
{
    public Protocol.PlayerVisibleBaseInfoForFriendList m_VisibleInfo;
    public UITexture uiPortrait;

    [HideInInspector]
    public uint UID;
	[HideInInspector]
	public int displayIndex;
    private UnityEngine.Texture defaultPortrait;
    private Transform selfTrans;
	
	void Awake()
	{
        if (null != uiPortrait)
        {
            defaultPortrait = uiPortrait.mainTexture;
        }
        selfTrans = transform;
	}
	public void Init(Protocol.PlayerVisibleBaseInfoForFriendList info)
	{
        Reset();
        m_VisibleInfo = info;

        UIPanel _p = GetComponent<UIPanel>();
        if (_p != null)
        {
            NGUITools.Destroy(_p);
        }

        Reflesh();
	}
    /// <summary>
    /// UID is set before the portrait request because the request uses it. displayIndex must
    /// already be assigned to give the right GameObject name.
    /// </summary>
    public void Reflesh()
    {
        UID = m_VisibleInfo.dwUID;
        name = displayIndex.ToString();
        selfTrans.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_VisibleInfo.szName);

        RequestDownloadPortrait();
    }
    
	/// <summary>
	/// Restores the default portrait and allows one new download, so a row can be reused for
	/// another friend.
	/// </summary>
	public void Reset()
	{
        if (null != uiPortrait)
        {
            uiPortrait.mainTexture = defaultPortrait;
        }
		portraitStatus = ssUtil.PortraitStatus.PortraitNone;
    }

    ssUtil.PortraitStatus portraitStatus = ssUtil.PortraitStatus.PortraitNone;
	public void RequestDownloadPortrait()
	{
		if( uiPortrait != null && portraitStatus == ssUtil.PortraitStatus.PortraitNone )
		{
			portraitStatus = ssUtil.PortraitStatus.PortraitDone;
			ssNetTextureMgr.Instance.GetPortraitByID( UID, ref uiPortrait ,false) ;
		}
	}
}

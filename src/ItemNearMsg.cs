/*
 * Shows one stranger message as a list row and handles deleting it. InitNeighbourMsg fills the
 * sender's portrait, name, gender icon, time-ago text and message from a MailInfo. It also keeps
 * the mail version, type, sender UID, owning grid and row index for later. OnViewPlayer opens
 * MenuPlayerInfo for the sender, and OnDelMsg asks ssMailData to delete the mail with OnResDelMsg
 * as the reply handler. On a successful reply the mail leaves the shared list and the row slides
 * left for 0.2 s; DelayRemoveItem then notifies MenuFriend, destroys the row and repositions the
 * grid.
 */
using UnityEngine;
using Protocol;

public class ItemNearMsg : MonoBehaviour {
    public UITexture							portrait;			
    public UILabel 								nameLabel;			
    public UILabel								saidLabel;			
    public UISprite								sex;				
    public UILabel								msg;				
    ENMMAILTYPE									msgType;
    DataVersion									msgVersion;
    UIGrid										m_Grid;
    uint										index;
    private uint								m_dwSrcUID;
    
    public void InitNeighbourMsg( MailInfo mail, UIGrid grid, uint _index ) {
        m_Grid = grid;
        index = _index;
        int hour;
        string timeAgo = ssUtil.GetTimeDescAgo(mail.stHead.stVersion.dwMajor, out hour);
        // Renames the GameObject to the hour count GetTimeDescAgo hands back through its out
        // parameter.
        name = hour.ToString();
        PlayerVisibleBaseInfoForLbsList visible =
            mail.stContent.stData.stSTStrangerMsgInfo.stPlayerVisibleBaseInfoForLbsList;
        string url = StringUtility.UTF8BytesToString(ref visible.szPlayerPotraitURL);
        ssNetTextureMgr.Instance.GetPortraitByUrl( url, visible.dwUID, ref portrait, false );
        nameLabel.text = StringUtility.UTF8BytesToString( ref visible.szName );
        saidLabel.text = string.Format(Localization.instance.Get("SaidTimeAgo"), timeAgo);
        // Gender 1 and 2 pick their icons; any other value shows the unknown icon.
        if( visible.bGender == 1 ) {
            sex.spriteName = "IconMale";
        } else if( visible.bGender == 2 ) {
            sex.spriteName = "IconFemale";
        } else {
            sex.spriteName = "IconUnknown";
        }

        msg.text = StringUtility.UTF8BytesToString( ref mail.stContent.stData.stSTStrangerMsgInfo.szContent );
        
        msgVersion = mail.stHead.stVersion;
        msgType = (ENMMAILTYPE)mail.stContent.bType;
        m_dwSrcUID = mail.stHead.dwSrcUID;
    }
    
    void OnViewPlayer()
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(m_dwSrcUID, ViewGarage.m_CurrentUIState);
    }
    
    void OnDelMsg()
    {
        ssMailData.RequestDelMail(msgVersion.dwMajor, msgVersion.dwMinor, msgType, OnResDelMsg );
    }
    
    void OnResDelMsg(CSMsgResult result, CSMsg msg )
    {
        // Released before the result is checked, so it happens on every reply path.
        MenuLoading.ReleaseObject();
        if( result == CSMsgResult.NoError ) {
            CSResDeleteMailPara para = msg.stMsgPara.stResDeleteMailPara;
            if( ssUtil.IsSuccessfulResponse(para.stResultInfo) ) {
                // The list key is built as "major,minor" from the reply's version, e.g. 12 and 3
                // give "12,3".
                ssMailData.m_MailList.Remove( para.stMailVersion.dwMajor.ToString() + "," + para.stMailVersion.dwMinor.ToString() );
                // The panel's drag scale stays zero while the row slides; DelayRemoveItem sets it
                // to (0,1,0) afterwards.
                m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
                TweenPosition.Begin( gameObject, 0.2f, new Vector3( -600, transform.localPosition.y, 0 ) );
                // Same 0.2 s as the tween, so removal waits for the slide to finish.
                Invoke( "DelayRemoveItem", 0.2f );
            } else {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo) );
            }
        } else {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    void DelayRemoveItem()
    {
        MenuComponent<MenuFriend>.Instance.NotifyDelItem(index);
        NGUITools.Destroy( gameObject );
        m_Grid.Reposition();
        m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f );
    }
}

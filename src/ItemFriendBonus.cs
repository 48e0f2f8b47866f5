/*
 * Shows one friend-invitation reward. Init picks the claimable, claimed or locked background from
 * the award's status, and OnGetAward sends a claim request only for a claimable award. On a
 * successful reply, both the matching cached invitation entry and the local award are marked
 * claimed (status 2). The backgrounds are then switched and the top navigation is refreshed.
 */
using System;
using UnityEngine;

public class ItemFriendBonus : MonoBehaviour
{
    public UILabel friendBounsDesc;
    public UILabel BounsNum;
    public GameObject canGetBk;
    public GameObject alreadyGotBk;
    public GameObject lockedBK;
    public UISprite m_Diamond;
    /// <summary>
    /// Init must store a non-null award before OnGetAward runs, because OnGetAward reads its status
    /// directly.
    /// </summary>
    private Protocol.FriendInvitationAwardInfo _award = null;

    public void Init(Protocol.FriendInvitationAwardInfo award)
    {
        _award = award;
        if (_award != null)
        {
            // The localized text is a format string, and its first placeholder receives the target
            // friend count.
            friendBounsDesc.text = String.Format(Localization.instance.Get("FriendBounsCount"), _award.wTgtFriendNum);
            BounsNum.text = "x" + ssUtil.FmtNum(_award.dwAwardTrophyNum);
            if (_award.bAwardStatus == 1)//可领取
            {
                canGetBk.SetActiveRecursively(true);
                alreadyGotBk.SetActiveRecursively(false);
                lockedBK.SetActiveRecursively(false);
            }
            else if (_award.bAwardStatus == 2)//已领取
            {
                canGetBk.SetActiveRecursively(false);
                alreadyGotBk.SetActiveRecursively(true);
                lockedBK.SetActiveRecursively(false);
            }
            else //未达到
            {
                canGetBk.SetActiveRecursively(false);
                alreadyGotBk.SetActiveRecursively(false);
                lockedBK.SetActiveRecursively(true);
            }
        }
    }
    void OnGetAward()
    {
        if (_award.bAwardStatus == 1)
        {
			ReqReqFriendGetInvitationAwardPara(_award.bAwardID);
        }
        else if (_award.bAwardStatus == 2)
        {
            ssLogger.Log("Can't Get Because U already got this");
        }
        else
        {
            ssLogger.Log("Award is Locked!!");
        }
    }
	
	/// <summary>
	/// Builds the claim request carrying the award id; ResFriendGetInvitationAwardPara handles the
	/// reply.
	/// </summary>
	private void ReqReqFriendGetInvitationAwardPara(byte id)
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_GET_INVITATION_AWARD);
        Protocol.CSReqFriendGetInvitationAwardPara para = msg.stMsgPara.stReqFriendGetInvitationAwardPara;

        para.bAwardID = id;
        Network.Instance.SendCSMsg(ref msg, this.ResFriendGetInvitationAwardPara);
    }
	
    /// <summary>
    /// Transport errors go to the network default handler. A successful reply marks the first
    /// cached entry with the same award id, searching only the first bInfoNum entries, so a rebuilt
    /// list shows it as claimed.
    /// </summary>
    void ResFriendGetInvitationAwardPara(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResFriendGetInvitationAwardPara res = msg.stMsgPara.stResFriendGetInvitationAwardPara;
            if (ssUtil.IsSuccessfulResponse(res.stResultInfo))
            {
                Protocol.CSResFriendGetInvitationInfoPara friendinvitationlist = ssPlayerInfo.Instance.m_stFriendInvitationInfo;
                if (friendinvitationlist != null)
                {
					for (int i = 0; i < friendinvitationlist.bInfoNum; ++i)
                    {
                        if (friendinvitationlist.astFriendInvitationAwardInfo[i].bAwardID == _award.bAwardID)
                        {
                            friendinvitationlist.astFriendInvitationAwardInfo[i].bAwardStatus = 2;
                            break;
                        }
                    }
                    _award.bAwardStatus = 2;
                    canGetBk.SetActiveRecursively(false);
                    alreadyGotBk.SetActiveRecursively(true);
                    lockedBK.SetActiveRecursively(false);
                    MenuComponent<MenuTopNav>.Refresh();
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, String.Empty, String.Empty,
                        ssUtil.GetTipsString(res.stResultInfo));
                }
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

}

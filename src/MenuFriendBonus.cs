/*
 * Builds the friend-invitation reward menu. Each rebuild destroys the reward items made last time,
 * then creates one item per award entry in the player's invitation info, parents them under the
 * grid and lays them out, and finally refreshes the invite-friend item. Closing returns the garage
 * to its home screen. Adding a friend opens a connect popup for quick-login players and a share
 * prompt for everyone else.
 */
using UnityEngine;
using Protocol;
using System.Collections.Generic;


/// <summary>
/// 好友分享好礼
/// </summary>
public class MenuFriendBonus : MenuComponent<MenuFriendBonus>
{
    public UIGrid m_Grid;                              //礼物item
    public GameObject m_ItemInviteFriend;              //添加好友的item


    List<GameObject> mBounses = new List<GameObject>();


    public override void RebuildWidget()
    {
        CSResFriendGetInvitationInfoPara FriendInvitationInfo =  ssPlayerInfo.Instance.m_stFriendInvitationInfo;


        // Old items are destroyed before new ones are made, so repeated rebuilds never stack
        // duplicate rewards in the grid.
        for (int iIndex = 0, iMAX = mBounses.Count; iIndex < iMAX; ++iIndex)
        {
            NGUITools.Destroy(mBounses[iIndex]);
        }
        mBounses.Clear();


        if (FriendInvitationInfo != null)
        {
            // bInfoNum decides how many entries of astFriendInvitationAwardInfo are read; when it
            // is zero, only the invite item is refreshed.
            for (int index = 0; index < FriendInvitationInfo.bInfoNum; index++)
            {
                GameObject Item = Instantiate(Resources.Load("UI/Normal/ItemFriendBonus")) as GameObject;
                Item.GetComponent<ItemFriendBonus>().Init(FriendInvitationInfo.astFriendInvitationAwardInfo[index]);
                Item.transform.parent = m_Grid.transform;
                Item.transform.localPosition = ssUtil.ZeroVect;
                Item.transform.localScale = Vector3.one;
                mBounses.Add(Item);
            } //for
        } //if


        m_Grid.Reposition();
        m_ItemInviteFriend.GetComponent<ItemInviteFriend>().RebuildItem();    //  刷新  添加好友Item
    }


    void OnClose()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }


    void OnAddFriend()
    {
        if (ssGame.IsQuickLogin)
        {
            // "OnConnectExit" is the name of the callback that the popup sends back to this
            // object.
            MenuPopUpQK.CreateConnect(base.gameObject, "OnConnectExit", MenuPopUpQK.ePage.FriendInvite);
        }
        else
        {
            Share.SNSShareInfo(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null, 0u);
        }
    }
}

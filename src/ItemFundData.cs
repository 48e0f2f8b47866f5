/*
 * Fills one row of a friend fund list. FillData takes the friend's base info and the message
 * target, and looks up that friend's fund status code and gold amount by UID in the
 * ssFriendFundData tables. It then sets the name, picks one of three score layouts and shows at
 * most one of three buttons, chosen by the state FriendFundProc derives from the status code.
 * Last, it requests the portrait and points every child button message at the given target. Reset
 * and OnEnable only clear the UID and strip a UIPanel, so a row can be reused by calling FillData
 * again.
 */
using UnityEngine;
using SSRes;
public class ItemFundData : MonoBehaviour {
	
	/// <summary>
	/// Set by FillData and zeroed by Reset.
	/// </summary>
	public uint 				UID;			//此Item关联的好友UID

	void Start () {
		
	}

	/// <summary>
	/// Runs on every enable and removes a UIPanel component from this row if one is attached, so
	/// the row has no panel of its own.
	/// </summary>
	void OnEnable() {
		UIPanel panel = GetComponent<UIPanel>();
		if( panel != null )
		{
			NGUITools.Destroy(panel);
		}
	}

	/// <summary>
	/// The prefab argument is not used; only the UID is cleared.
	/// </summary>
	public void Reset( GameObject prefab )
	{
		UID = 0;
	}
	
	public void FillData( Protocol.PlayerVisibleBaseInfoForFriendList itemData, GameObject MessageTarget )
	{
		Protocol.PlayerVisibleBaseInfoForFriendList friend = itemData;
		GameObject itemFund = gameObject;
		
		// Both lookups are keyed by the friend's UID, so the friend needs entries in both fund
		// tables before FillData is called.
		byte resultCode = ssFriendFundData.m_FriendFundStatueList[ friend.dwUID ];
		uint resultSores = ssFriendFundData.m_FriendFundGoldNumList[ friend.dwUID ];
		
		// The button state comes from the status code alone; the gold amount is shown as TextVal
		// on whichever button ends up visible.
		FriendFundProc.EFundBtnState thestate = FriendFundProc.GetFundBtnState( resultCode );
		
		UID = friend.dwUID;
		//处理名字
		itemFund.transform.FindChild("Name").GetComponent<UILabel>()
			.text = StringUtility.UTF8BytesToString( ref friend.szName );
		
		//处理分数
		if( friend.dwMaxSingleGameScoreThisWeek > 0 )
		{
			// This week's score takes priority: only when it is 0 does last week's score show,
			// e.g. this week 0 and last week 1200 shows lastWeekScore with a formatted 1200.
			itemFund.transform.FindChild("Score").gameObject.SetActiveRecursively( true );
			itemFund.transform.FindChild("Score").GetComponent<UILabel>().text = 
				ssUtil.FmtNum( friend.dwMaxSingleGameScoreThisWeek );
			itemFund.transform.FindChild("NonScore").gameObject.SetActiveRecursively( false );
			itemFund.transform.FindChild("lastWeekScore").gameObject.SetActiveRecursively( false );
			itemFund.transform.FindChild("lastScore").gameObject.SetActiveRecursively( false );
		}
		else if( friend.dwMaxSingleGameScoreLastWeek > 0 )
		{
			itemFund.transform.FindChild("Score").gameObject.SetActiveRecursively( false );
			itemFund.transform.FindChild("lastWeekScore").gameObject.SetActiveRecursively( true );
			itemFund.transform.FindChild("lastScore").gameObject.SetActiveRecursively( true );
			itemFund.transform.FindChild("lastScore").GetComponent<UILabel>().text = 
				ssUtil.FmtNum( friend.dwMaxSingleGameScoreLastWeek );
			itemFund.transform.FindChild("NonScore").gameObject.SetActiveRecursively( false );
		}
		else
		{
			// Neither week has a score, so only the NonScore placeholder is visible.
			itemFund.transform.FindChild("Score").gameObject.SetActiveRecursively( false );
			itemFund.transform.FindChild("NonScore").gameObject.SetActiveRecursively( true );
			itemFund.transform.FindChild("lastWeekScore").gameObject.SetActiveRecursively( false );
			itemFund.transform.FindChild("lastScore").gameObject.SetActiveRecursively( false );
		}
		
		
		//处理按钮
		GameObject buttonGet = itemFund.transform.FindChild("ButtonGet").gameObject;
		GameObject buttonInvite = itemFund.transform.FindChild("ButtonInvite").gameObject;
		GameObject buttonWaiting = itemFund.transform.FindChild("ButtonWaiting").gameObject;
		// All three buttons are hidden first so a reused row keeps no button from its previous
		// friend; EFS_None leaves them all hidden.
		buttonGet.SetActiveRecursively( false );
		buttonInvite.SetActiveRecursively( false );
		buttonWaiting.SetActiveRecursively( false );
		if( thestate == FriendFundProc.EFundBtnState.EFS_Take )
		{
			buttonGet.SetActiveRecursively( true );
			buttonGet.transform.FindChild("Text").GetComponent<UILabel>().text =
				Localization.instance.Get( "FundMsg_BtnStrGet" );
			buttonGet.transform.FindChild("TextVal").GetComponent<UILabel>().text =
				resultSores.ToString();
		}
		else if( thestate == FriendFundProc.EFundBtnState.EFS_Invite )
		{
			buttonInvite.SetActiveRecursively( true );
			buttonInvite.transform.FindChild("Text").GetComponent<UILabel>().text =
				Localization.instance.Get( "FundMsg_BtnStrInvite" );
			buttonInvite.transform.FindChild("TextVal").GetComponent<UILabel>().text =
				resultSores.ToString();
		}
		else if( thestate == FriendFundProc.EFundBtnState.EFS_Wait )
		{
			buttonWaiting.SetActiveRecursively( true );
			buttonWaiting.transform.FindChild("Text").GetComponent<UILabel>().text =
				Localization.instance.Get( "FundMsg_BtnStrWaiting" );
			buttonWaiting.transform.FindChild("TextVal").GetComponent<UILabel>().text =
				resultSores.ToString();
		}
		else if( thestate == FriendFundProc.EFundBtnState.EFS_None )
		{
			
		}
		
		
		
		//取头像
		UITexture portaitTexture = itemFund.transform.FindChild("Portrait").GetComponent<UITexture>();
		// The portrait is fetched by UID into this row's Portrait texture.
		ssNetTextureMgr.Instance.GetPortraitByID( friend.dwUID, ref portaitTexture, false );
		
		
		// 更换消息对象
		UIButtonMessage[] btns = itemFund.GetComponentsInChildren<UIButtonMessage>();
		// Every UIButtonMessage under the row, buttons included, sends its message to
		// MessageTarget.
		foreach (UIButtonMessage btn in btns) {
			btn.target = MessageTarget;
		}
	}
}

/*
 * Drives a three-tab mail screen (gift, system, energy) whose list is rebuilt from
 * ssMailData.m_MailList each time RebuildWidget runs. The tab handlers update the tab highlights.
 * Only when the tab actually changes do they store the new m_State and call Refresh. RebuildWidget
 * destroys the old rows, creates one ItemMail row per mail of the current type, and points each
 * row's button messages back at this object; it also updates the per-type count badges. Row clicks
 * arrive in OnSelect, which claims one mail after the energy checks, while OnGetAll sends a single
 * batch delete request and ResponseDelMailBatch applies the awards, drops the claimed entries from
 * m_MailList and refreshes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Protocol;

public class MenuMail : MenuComponent<MenuMail>{
	
	/// <summary>
	/// Tabs of the screen; m_State holds the selected one and decides which mails RebuildWidget
	/// turns into rows.
	/// </summary>
	public enum MailType{
		GIFT,
		SystemMail,
		EnergyMail
	}
	
	/// <summary>
	/// Starts on the energy tab; Start sets it again and lights only the energy tab highlight.
	/// </summary>
	MailType m_State = MailType.EnergyMail;

	/// <summary>
	/// Row last clicked in OnSelect, kept so that RequestDel (the popup OK callback) and
	/// DelayRemoveItem act on that same row.
	/// </summary>
	GameObject removeItem;

	public UIGrid m_Grid;
	

	/// <summary>
	/// Rows created by the last RebuildWidget, so it only holds rows of the current tab;
	/// OnGetCertainMail and ResponseDelMailBatch read mail data from these rows.
	/// </summary>
	List<GameObject> m_ItemList = new List<GameObject>();

	public GameObject m_SwitchGift;
	public GameObject m_SwitchSysMail;
	public GameObject m_SwitchEnergyMail;
	
	public GameObject mailTip;
	public UILabel m_MailTipsText;
	
	public GameObject m_ButtonGetAll;
	
	public AudioClip m_Swop;
	
	public UILabel m_RecvEnergyRemainNum;
	
	/// <summary>
	/// Badges with a child named count whose label shows how many mails of each type exist,
	/// whichever tab is open.
	/// </summary>
	public GameObject m_objGiftFlag;
	public GameObject m_objMailFlag;
	public GameObject m_objEnergyFlag;
	

	// Use this for initialization
	void Start () {
		m_State = MailType.EnergyMail;
		m_SwitchGift.SetActiveRecursively(false);
		m_SwitchSysMail.SetActiveRecursively(false);
		m_SwitchEnergyMail.SetActiveRecursively(true);
	}

	/// <summary>
	/// The highlight and sound run on every click, but the list is only rebuilt when the tab
	/// changes, so clicking the open tab again does not reload it.
	/// </summary>
	void SelectGiftMail(){
		m_SwitchGift.SetActiveRecursively(true);
		m_SwitchSysMail.SetActiveRecursively(false);
		m_SwitchEnergyMail.SetActiveRecursively(false);
		
		NGUITools.PlaySound(
			m_Swop,
			1f,
			1f
		);
		
		if (m_State == MailType.GIFT)
			return;
		m_State = MailType.GIFT;
		Refresh();
	}

	void SelectSysMail(){
		m_SwitchGift.SetActiveRecursively(false);
		m_SwitchSysMail.SetActiveRecursively(true);
		m_SwitchEnergyMail.SetActiveRecursively(false);
		
		NGUITools.PlaySound(
			m_Swop,
			1f,
			1f
		);
		
		if (m_State == MailType.SystemMail)
			return;
		m_State = MailType.SystemMail;
		Refresh();
	}
	
	void SelectHealthMail(){
		m_SwitchGift.SetActiveRecursively(false);
		m_SwitchSysMail.SetActiveRecursively(false);
		m_SwitchEnergyMail.SetActiveRecursively(true);
		
		NGUITools.PlaySound(
			m_Swop,
			1f,
			1f
		);
		
		if(m_State == MailType.EnergyMail)
			return;
		m_State = MailType.EnergyMail;
		Refresh();
	}

	/// <summary>
	/// Re-syncs the tab highlights with m_State during a rebuild, so they match even when m_State
	/// changed without a tab click.
	/// </summary>
	void ChangeSwitchState(){
		m_SwitchGift.SetActiveRecursively(false);
		m_SwitchSysMail.SetActiveRecursively(false);
		m_SwitchEnergyMail.SetActiveRecursively(false);
		
		if(m_State == MailType.EnergyMail)
			m_SwitchEnergyMail.SetActiveRecursively(true);
		else if(m_State == MailType.GIFT)
			m_SwitchGift.SetActiveRecursively(true);
		else if(m_State == MailType.SystemMail)
			m_SwitchSysMail.SetActiveRecursively(true);
	}
	
	public override void RebuildWidget(){
		GameObject item = null;
		// The row prefab is loaded only when there is mail; with an empty list item stays null,
		// but the loop below never runs, so Instantiate is not reached.
		if (ssMailData.m_MailList.Count > 0)
		{
			item = Resources.Load("UI/Normal/ItemMail") as GameObject;
		}
		
		foreach (GameObject go in m_ItemList)
		{// Clear first
			if (go)
			{
				// Unity destroys objects at the end of the frame, so each old row is first taken
				// off the grid; otherwise a grid layout this frame would still include it.
				go.transform.parent = null;
			}
			Destroy(go);
		}
		m_ItemList.Clear();
		
		ChangeSwitchState();

		int GiftMailNum = 0;
		int SysMailNum = 0;
		int EnergyMailNum = 0;
		GameObject newItem = null;
		
		// One pass counts every mail type for the badges and creates rows only for the current
		// tab. Gift and energy mails whose sender is not in ssFriendData.m_FriendList are skipped
		// before counting, so they neither show nor add to a badge. System mails are always
		// counted, and mail of any other type is counted nowhere and gets no row.
		foreach (MailInfo mailInfo in ssMailData.m_MailList.Values)
		{
			uint srcUID = mailInfo.stHead.dwSrcUID;
			newItem = null;

			if(mailInfo.stContent.bType == (byte)ENMMAILTYPE.EMT_TIRE_GIFT)
			{
				if (!ssFriendData.m_FriendList.ContainsKey(srcUID)) continue;
				GiftMailNum++;
			}
			else if(mailInfo.stContent.bType == (byte)ENMMAILTYPE.EMT_SYSTEM_MSG)
				SysMailNum++;
			else if(mailInfo.stContent.bType == (byte)ENMMAILTYPE.EMT_ENERGY)
			{
				if (!ssFriendData.m_FriendList.ContainsKey(srcUID)) continue;
				EnergyMailNum++;
			}
			
			if (m_State == MailType.GIFT && mailInfo.stContent.bType == (byte)ENMMAILTYPE.EMT_TIRE_GIFT)
			{
				if (!ssFriendData.m_FriendList.ContainsKey(srcUID)) continue;
				newItem = Instantiate(item) as GameObject;
			}
			else if (m_State == MailType.SystemMail && mailInfo.stContent.bType == (byte)ENMMAILTYPE.EMT_SYSTEM_MSG)
			{
				newItem = Instantiate(item) as GameObject;
			}
			else if (m_State == MailType.EnergyMail && mailInfo.stContent.bType == (byte)ENMMAILTYPE.EMT_ENERGY)
			{
	
				newItem = Instantiate(item) as GameObject;
			}
			
			if (newItem)
			{
				newItem.transform.parent = m_Grid.transform;
				newItem.transform.localPosition = Vector3.zero;
				newItem.transform.localScale = Vector3.one;
				newItem.GetComponent<ItemMail>().Init(mailInfo);
				
				// Sends the row's button events, such as OnSelect, to this menu instead of to the
				// row itself.
				UIButtonMessage[] messages = newItem.GetComponentsInChildren<UIButtonMessage>();
				foreach (UIButtonMessage msg in messages)
				{
					msg.target = gameObject;
				}
				m_ItemList.Add(newItem);
			}
		}
		
		// Claim-all button: hidden on the energy tab and whenever the list is empty, shown on the
		// other tabs once there is at least one row.
		m_ButtonGetAll.SetActiveRecursively(false);
		if(m_ItemList.Count <= 0)
		{
			mailTip.SetActiveRecursively(true);
			if(m_State == MailType.GIFT)
				m_MailTipsText.text = Localization.instance.Get("NonPlayerGift");
			else if(m_State == MailType.SystemMail)
				m_MailTipsText.text = Localization.instance.Get("NonSystemMail");
			else 
				m_MailTipsText.text = Localization.instance.Get("NonEnergyMail");
		}
		else
		{
			mailTip.SetActiveRecursively(false);
			
			if(m_State != MailType.EnergyMail)
				m_ButtonGetAll.SetActiveRecursively(true);
		}
		
		if(m_State == MailType.EnergyMail){
			m_RecvEnergyRemainNum.gameObject.SetActiveRecursively(true);
			// Fills the localized template with ssPlayerInfo.RecvEnergyRemainNum; OnSelect refuses
			// energy mail once this reaches zero.
			m_RecvEnergyRemainNum.text = string.Format(Localization.instance.Get("RecvEnergyRemainNum"),ssPlayerInfo.RecvEnergyRemainNum);
		}
		else{
			m_RecvEnergyRemainNum.gameObject.SetActiveRecursively(false);
		}
		
		// Badges are reset before the counts are applied, so a type whose count dropped to zero
		// loses its badge.
		m_objGiftFlag.SetActiveRecursively(false);
		m_objMailFlag.SetActiveRecursively(false);
		m_objEnergyFlag.SetActiveRecursively(false);
		if(SysMailNum > 0)
		{
			m_objMailFlag.SetActiveRecursively(true);
			m_objMailFlag.transform.FindChild("count").GetComponent<UILabel>().text = SysMailNum.ToString();
		}
		if(GiftMailNum > 0)
		{
			m_objGiftFlag.SetActiveRecursively(true);
			m_objGiftFlag.transform.FindChild("count").GetComponent<UILabel>().text = GiftMailNum.ToString();
		}
		if(EnergyMailNum > 0)
		{
			m_objEnergyFlag.SetActiveRecursively(true);
			m_objEnergyFlag.transform.FindChild("count").GetComponent<UILabel>().text = EnergyMailNum.ToString();
		}
		
		// Deferred by 0.01 seconds so the layout runs in a later frame, after the old rows
		// destroyed above are really gone.
		Invoke("RepositionGrid",0.01f);
		// When the menu object is inactive, its grid is switched off too, including the rows just
		// added.
		if(gameObject.active == false)
			m_Grid.gameObject.SetActiveRecursively(false);
		
		GetComponent<ClipPanelInitPos>().SetClipPanelInit();

		MenuLoading.ReleaseObject();
	}

	void RepositionGrid(){
		m_Grid.Reposition();
	}

	

	void OnClose(){
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
	}

	/// <summary>
	/// Claims all mails of the current type
	/// </summary>
	void OnGetAll(){
		// Only the gift and system tabs have a batch claim; on the energy tab nothing is sent, and
		// the button is hidden there as well.
		if (m_State == MailType.GIFT)
		{
			OnGetCertainMail(ENMMAILTYPE.EMT_TIRE_GIFT);
		}
		else if(m_State == MailType.SystemMail)
		{
			OnGetCertainMail(ENMMAILTYPE.EMT_SYSTEM_MSG);
		}
	}

	void OnGetCertainMail(ENMMAILTYPE mailtype){
		CSMsg csMsg = ssProtocolUtility.BuildCSMsg( CSMSGIDS.CS_MSG_REQ_DELETE_MAIL_BATCH );
		CSReqDeleteMailBatchPara para = csMsg.stMsgPara.stReqDeleteMailBatchPara;
		
		para.bType = (byte)mailtype;

		// Versions come from the current rows, not from m_MailList, so only mails shown by the
		// last rebuild are claimed. Rows flagged m_GiftVersionError are left out. System mails
		// flagged m_bEnergy are also left out, so they can only be claimed one at a time through
		// OnSelect, which checks the energy cap.
		List<DataVersion> mailVersions = new List<DataVersion>();
		
		if (mailtype == ENMMAILTYPE.EMT_TIRE_GIFT)
		{
			foreach (GameObject go in m_ItemList)
			{
				ItemMail m_Item = go.GetComponent<ItemMail>();
				if ((byte)m_Item.mailType == para.bType && !m_Item.m_GiftVersionError)
				{
					mailVersions.Add(m_Item.mailVersion);
				}
			}
		}
		else if(mailtype == ENMMAILTYPE.EMT_SYSTEM_MSG)
		{
			foreach (GameObject go in m_ItemList)
			{
				ItemMail m_Item = go.GetComponent<ItemMail>();
				if ((byte)m_Item.mailType == para.bType && !m_Item.m_GiftVersionError && !m_Item.m_bEnergy)
				{
					mailVersions.Add(m_Item.mailVersion);
				}
			}
		}
		
		// wNum is the count the request carries; with zero matching rows nothing is sent and no
		// loading indicator appears.
		para.wNum = (ushort)mailVersions.Count;
		if (para.wNum > 0)
		{
			for (int i = 0; i < para.wNum; i++)
			{
				para.astMailVersion[i] = mailVersions[i];
			}
			
			// The loading indicator stays up until ResponseDelMailBatch releases it.
			MenuLoading.Create(Localization.instance.Get("GetPresent"));
			Network.Instance.SendCSMsg(
				ref csMsg,
				new CSMsgDelegate(ResponseDelMailBatch)
			);
		}
	}
	
	void ResponseDelMailBatch(CSMsgResult result, CSMsg msg){
		// Released before the switch so it closes on every result, errors included.
		MenuLoading.ReleaseObject();
		switch(result){
		case CSMsgResult.NoError:
			CSResDeleteMailBatchPara para = msg.stMsgPara.stResDeleteMailBatchPara;
			if (ssUtil.IsSuccessfulResponse(para.stResultInfo)){
				// Each returned award is applied locally before the list is rebuilt.
				for (int i = 0; i < para.bAttachAwardNum; i++)
				{
					AwardInfo award = para.astAttachAward[i];
					ssMailData.AddAwardToMe(award);
				}
				
				// Entries are removed from m_MailList by the key "major,minor"; for example,
				// version 12 and 3 gives "12,3". For gifts every gift row's key is removed, while
				// for system mail the m_bEnergy rows are kept, matching what the request left out.
				List<string> removeList = new List<string>();
				if(para.bType == (byte)ENMMAILTYPE.EMT_TIRE_GIFT)
					foreach (GameObject go in m_ItemList)
					{
						ItemMail m_Item = go.GetComponent<ItemMail>();
						if ((byte)m_Item.mailType == para.bType)
						{
							removeList.Add(string.Format("{0},{1}",m_Item.mailVersion.dwMajor,m_Item.mailVersion.dwMinor));
						}
					}
				else if(para.bType == (byte)ENMMAILTYPE.EMT_SYSTEM_MSG)
					foreach (GameObject go in m_ItemList)
					{
						ItemMail m_Item = go.GetComponent<ItemMail>();
						if ((byte)m_Item.mailType == para.bType && !m_Item.m_bEnergy)
						{
							removeList.Add(string.Format("{0},{1}",m_Item.mailVersion.dwMajor,m_Item.mailVersion.dwMinor));
						}
					}
				
				foreach(string keyStr in removeList){
					ssMailData.m_MailList.Remove(keyStr);
				}
				
				// Rebuilds this list and the top navigation bar so that counts and rewards shown
				// there update.
				Refresh();
				MenuComponent<MenuTopNav>.Refresh();
			}else{
				// A failed result shows its tips text in a single-button popup and leaves the list
				// as it was.
				MenuPopUp.Create(MenuPopUp.eStyle.Done,null,string.Empty,string.Empty,ssUtil.GetTipsString(para.stResultInfo));
			}
			break;
		default:
			// Any non-success transport result goes to the shared network handler.
			Network.Instance.DefaultErrorHandler();
			break;
		}
	}
	
	void OnSelect(GameObject sender)
	{
		removeItem = sender.transform.gameObject;
		ItemMail m_Item = removeItem.GetComponent<ItemMail>();
		
		// Energy mail cannot be claimed when RecvEnergyRemainNum is zero or below.
		if(m_Item.mailType == ENMMAILTYPE.EMT_ENERGY && ssPlayerInfo.RecvEnergyRemainNum <=0)
		{
			MenuPopUp.Create(
				MenuPopUp.eStyle.Done,
				null,
				null,
				Localization.instance.Get("RecvEnergyRemainNumZero"));
			return;
		}

		// Amount is read from the row's m_Num label; a missing, empty or non-numeric label counts
		// as 0.
		int energyCount = 0;
		if(m_Item.m_Num != null && !string.IsNullOrEmpty(m_Item.m_Num.text))
		{
			int.TryParse(m_Item.m_Num.text,out energyCount);
		}
		
		// Energy mail, and system mail carrying energy, respect a cap of 100. At 100 or more the
		// claim is refused. If the gain would pass 100, the player is asked first: for example,
		// energy 90 plus a 20-energy mail gives 110, the popup is given the excess 10, and OK
		// calls RequestDel.
		if(m_Item.mailType == ENMMAILTYPE.EMT_ENERGY || (m_Item.mailType == ENMMAILTYPE.EMT_SYSTEM_MSG && m_Item.m_bEnergy))
		{
			if(ssPlayerInfo.Energy >= 100)
			{
				MenuPopUp.Create(
					MenuPopUp.eStyle.Done,
					null,
					null,
					Localization.instance.Get("EneryType_EnergyFull"));
				return;
			}
			else if(ssPlayerInfo.Energy + energyCount > 100)
			{
				MenuPopUp.Create(
					MenuPopUp.eStyle.OkCancel,
					new MenuPopUp.DelegateOKCancelCallBack(RequestDel),
					null,
					string.Format(Localization.instance.Get("SystemMsgType_EnergyTip"),ssPlayerInfo.Energy + energyCount - 100));
				return;
			}
		}
		
		// Rows flagged m_GiftVersionError are not claimed; a popup offers a client update naming
		// LoginInfo's latest version instead.
		if (!m_Item.m_GiftVersionError)
		{
			ssMailData.RequestDelMail(m_Item.mailVersion.dwMajor, m_Item.mailVersion.dwMinor, m_Item.mailType);
		}
		else
		{
			MenuPopUp.Create(
				MenuPopUp.eStyle.YesNo,
				ssGame.Instance.gameObject,
				"UpdateGameVersion",
				null,
				string.Format(Localization.instance.Get("UpdateGameClient"), LoginInfo.Instance.m_LatestVer)
			);
		}
	}
	
	/// <summary>
	/// OK callback of the over-cap popup; repeats OnSelect's final claim step for removeItem,
	/// without the energy checks.
	/// </summary>
	void RequestDel()
	{
		ItemMail m_Item = removeItem.GetComponent<ItemMail>();
		
		if (!m_Item.m_GiftVersionError)
		{
			ssMailData.RequestDelMail(m_Item.mailVersion.dwMajor, m_Item.mailVersion.dwMinor, m_Item.mailType);
		}
		else
		{
			MenuPopUp.Create(
				MenuPopUp.eStyle.YesNo,
				ssGame.Instance.gameObject,
				"UpdateGameVersion",
				null,
				string.Format(Localization.instance.Get("UpdateGameClient"), LoginInfo.Instance.m_LatestVer)
			);
		}
	}
	
	/// <summary>
	/// Collapses the scroll panel's drag scale to zero, then removes the row 0.2 seconds later;
	/// DelayRemoveItem restores dragging on the vertical axis only.
	/// </summary>
	void Sure()
	{
		m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
		Invoke ("DelayRemoveItem",0.2f);
	}
	
	void DelayRemoveItem()
	{
		NGUITools.Destroy(removeItem);
		m_Grid.Reposition();
		m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f,1f,0f);
	}

}

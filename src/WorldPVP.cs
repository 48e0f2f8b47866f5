/*
 * PVP menu: on start it requests match info and participant counts, and RefreshPlayerNum shows
 * both counts with the same localized format. Each button handler switches the garage UI state;
 * world PVP and prix first set endless race mode.
 */
using UnityEngine;
using Protocol;

public class WorldPVP : MenuComponent<WorldPVP> {
	
	public UILabel m_WorldPVPPlayerNum;
	public UILabel m_PrixPlayerNum;
	
	void Start(){
		ssWorldPVPData.RequestGetPVPMatchInfo();
		ssWorldPVPData.RequestGetMatchPlayerNumInfo();
	}
	
	public void RefreshPlayerNum(uint pvpNum, uint prixNum){
		m_WorldPVPPlayerNum.text = string.Format(Localization.instance.Get("WorldPVPJoinPlayerNum"), ssUtil.FmtNum(pvpNum));
		m_PrixPlayerNum.text = string.Format(Localization.instance.Get("WorldPVPJoinPlayerNum"), ssUtil.FmtNum(prixNum));
	}
    public override void RebuildWidget ()
    {
        
    }
    
    void OnPVPFriend()
    {
    	ViewGarage.Instance.SetUIState(ViewGarage.UIState.PVP);
    }
    
    void OnWorldPVP()
    {
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
    	ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_ROOM);
    }
    
    void OnMyPVP()
    {
	    // ItemWorldRank.OnShareWorldRank reads this flag and ignores share clicks while it is set.
	    MenuFriend.m_IsShowPVP = true;	
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_FRIEND);
    }
   //PRIX
    void OnPrix() {
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX);
    }
}

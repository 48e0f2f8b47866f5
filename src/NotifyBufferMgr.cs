/*
 * Plays a short intro at the start of a game that lists which of four buffs are active, then
 * removes itself. On the first Update it checks tutorial mode, station mode and buff state, and if
 * nothing qualifies it destroys the GameObject at once. Otherwise each active buff fills the next
 * card in m_objNotifyBuffers. CoroutineProc then hides the in-game controls, fades the cards in
 * one by one, slides them out and restores the controls. m_iShowWidgetIndex counts the filled
 * cards and bounds the later loops.
 */
using UnityEngine;
using System.Collections;

public class NotifyBufferMgr : MonoBehaviour {
	
	private bool m_bUpdate = false;
	
	public UnityEngine.GameObject[] m_objNotifyBuffers;
	private int m_iShowWidgetIndex = 0;

    public AudioClip m_effSound;

    void Update()
	{
		// Runs _Init once, on the first frame that Update is called.
		if( m_bUpdate == false )
		{
			m_bUpdate = true;
			_Init();
		}
	}
	
	//vipbuffer的效果也要加入
	bool BufferActive(ssBufferMgr bufferMgr, EBufferType eType)
	{
        // A buff counts as active if the player has any VIP level and the buff's type value is in
        // the VIP free-item list, or if the buffer manager reports it active.
        if(ssVipData.m_VipLevel>0 && (ssVipData.m_VipFreeItemID.Contains((uint)eType))){
            return true;
        }
		if( bufferMgr.IsBufferActive(eType) ){
			return true;
		}
        
		return false;
	}
	
	void _Init()
	{
		if( NeedProcNotify() == false )
		{
			Object.DestroyImmediate(this.gameObject);
			return;
		}
		
		ssBufferMgr bufferMgr = ssBufferMgr.Instance;
		// Cards are filled in JudgeList order, so the first active buff always goes to card 0.
		for( int i=0; i<JudgeList.Length; i++ )
		{
			EBufferType eType = JudgeList[i];
			if( BufferActive(bufferMgr, eType) )
			{
				_PushNotifyShow(eType);
			}
		}
		
		StartCoroutine(CoroutineProc());
	}
	
	EBufferType[] JudgeList = new EBufferType[]{
		EBufferType.EBT_RADAR,
		EBufferType.EBT_SCORE_ENHANCER,
		EBufferType.EBT_MASS_ENLARGER,
		EBufferType.EBT_EFFICIENT_GAS
	};
	
	private bool NeedProcNotify()
	{
		if(ssGame.bTutorial || ssGameWorld.Instance.IsInStationMode)
		{
			return false;
    	}

		ssBufferMgr bufferMgr = ssBufferMgr.Instance;
		int iNum = 0;
		for( int i=0; i<JudgeList.Length; i++ )
		{
			EBufferType eType = JudgeList[i];
			if( BufferActive(bufferMgr, eType) )
			{
				iNum++;
			}
		}
		
		if( iNum == 0 )
		{
			return false;
		}
		
		return true;
	}
	
	void _PushNotifyShow( EBufferType type )
	{
		// m_objNotifyBuffers must hold at least as many cards as there are active buffs, which can
		// be up to four.
		GameObject notifyWidget = m_objNotifyBuffers[ m_iShowWidgetIndex++ ];
		NotifyBufferItem item = notifyWidget.GetComponent<NotifyBufferItem>();
		item.SetData(type);
	}

	void _ShowInGameUI(bool bShow, bool bLerpProc)
	{
		MenuInGame inGame = MenuComponent<MenuInGame>.Instance;
        
        for(int i=0; i<inGame.m_inputBtns.Length; i++){
        	NotifyBufferItem.ShowObjEx( inGame.m_inputBtns[i], bShow, bLerpProc, 0.5f);
        }
		NotifyBufferItem.ShowObjEx( inGame.m_GameRecord, bShow, bLerpProc, 0.5f);// 比赛记录
		// The single-task panel is left untouched in GM_DF mode.
		if( ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF)
		{
            NotifyBufferItem.ShowObjEx(inGame.m_SingleTask, bShow, bLerpProc, 0.5f);
		}
	}
	
	IEnumerator CoroutineProc()
	{
		// 所有的先隐藏了
		for( int i=0; i<m_objNotifyBuffers.Length; i++ )
		{
			GameObject objNotify = m_objNotifyBuffers[i];
			
			if( objNotify )
				NotifyBufferItem.ShowObjEx( objNotify, false );
		}
        
		_ShowInGameUI(false, false);
		yield return new WaitForSeconds(0.1f);
		
		// Timing example: with three buffs, the run takes 0.1 + 3×0.3 + 2.0 + 3×0.1 + 0.2 = 3.5
		// seconds before the controls come back.
		for( int i=0; i<m_iShowWidgetIndex; i++ )
		{
			GameObject objNotify = m_objNotifyBuffers[i];
			
			NotifyBufferItem.ShowObjEx( objNotify, true, true, 0.5f);
			
            ssAudioManager.PlaySfx(m_effSound);
			yield return new WaitForSeconds(0.3f);
		}
		
		yield return new WaitForSeconds(2.0f);
		
		for( int i=0; i<m_iShowWidgetIndex; i++ )
		{
			GameObject objNotify = m_objNotifyBuffers[i];
			
			NotifyBufferItem item = objNotify.GetComponent<NotifyBufferItem>();
			item.LerpGo();
			
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.2f);
		_ShowInGameUI(true, true);
		ssPlayerVehicle vehicle = ssPlayerVehicle.Instance;
		if(vehicle != null)
		{
			// Both steering button flags are reset before control is handed back.
			vehicle.LeftBtnPressed = vehicle.RightBtnPressed = false;
		}

		Object.DestroyImmediate(this.gameObject);
	}
	
}

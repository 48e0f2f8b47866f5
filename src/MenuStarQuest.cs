/*
 * Fills three tiers of star quest slots (bronze, silver, gold) from the star race task list and
 * shows each tier's finished count out of three. RebuildWidget takes the list from ssStarRaceData,
 * zeroes the counters and unlock flags through ReSet, and then Reflesh runs the three Init methods
 * over the same list. initTaskNum runs last and reads the counters and flags those methods left
 * behind. Each Init method keeps only the entries of its stage (0, 1 or 2) and fills its
 * GameObject array in list order. The order matters: ReSet must come first or counts build up
 * across rebuilds, and initTaskNum must come after all three passes.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MenuStarQuest : MenuComponent<MenuStarQuest>
{
	//collector
	public GameObject[] mBronzeStarTask;
	public GameObject[] mSilverStarTask;
	public GameObject[] mGoldStarTask;
	
	MatchTaskInfoForClient m_StarTaskInfo;
	List<MatchTaskInfoForClient> m_TaskList;
	
	public int m_BronzeTaskFinishNum = 0;
	public int m_SilverTaskFinishNum = 0;
	public int m_GoldTaskFinishNum = 0;
	public byte m_bSilverLock = 0;
	public byte m_bGoldLock = 0;
	
	public UILabel mBronzeTeam;
	public UILabel mBronzeProgress;
	
	public UILabel mSilverTeam;
	public UILabel mSilverProgress;
	
	public UILabel mGoldTeam;
	public UILabel mGoldProgress;
	
	public UILabel mSilverLockTip;
	public UILabel mGoldLockTip;
	
	public UISprite mSilverLock;
	public UISprite mGoldLock;

	public override void RebuildWidget()
	{
		m_TaskList = ssStarRaceData.TaskList;
		ReSet();
		Reflesh();
	}
	protected override void Awake()
	{
	}

	public void ReSet()
	{
		m_BronzeTaskFinishNum = 0;
	    m_SilverTaskFinishNum = 0;
	    m_GoldTaskFinishNum = 0;
	    m_bSilverLock = 0;
	    m_bGoldLock = 0;
	}
	
    //铜牌
    public void InitBronzeStarInfoList(List<MatchTaskInfoForClient> value)
    {
		// gameObjectIndex counts only matching entries, so slot i gets the i-th stage-0 task; the
		// array needs at least as many slots as there are stage-0 tasks.
		int gameObjectIndex = 0;
		foreach (MatchTaskInfoForClient starInfo in value)
		{
			if (starInfo.bPackageStage == 0)
			{
				mBronzeStarTask[gameObjectIndex].GetComponent<ItemStarQuest>().Init(starInfo);
				// Any nonzero status counts as finished; for example, statuses 0, 1 and 2 give a
				// count of 2.
				if (starInfo.stTaskInfo.bStatus != 0)
				{
					m_BronzeTaskFinishNum ++; 
				}
				gameObjectIndex ++;	
			}
		}
	}
	
	//银牌
    public void InitSilverStarInfoList(List<MatchTaskInfoForClient> value)
    {
		int gameObjectIndex = 0;
		foreach (MatchTaskInfoForClient starInfo in value)
		{
			if (starInfo.bPackageStage == 1)
			{
				mSilverStarTask[gameObjectIndex].GetComponent<ItemStarQuest>().Init(starInfo);			
				if (starInfo.stTaskInfo.bStatus != 0)
				{
					m_SilverTaskFinishNum ++; 
				}
				
				// The tier unlocks if any one of its tasks has bIsOpen equal to 1; once set, the
				// flag stays 1 for the rest of the pass.
				if (starInfo.bIsOpen == 1)
				{
					m_bSilverLock = 1;
				}
				gameObjectIndex ++;	
			}
		}
	}
	
	
	//金牌
    public void InitGoldStarInfoList(List<MatchTaskInfoForClient> value)
    {
		int gameObjectIndex = 0;
		foreach (MatchTaskInfoForClient starInfo in value)
		{
			if (starInfo.bPackageStage == 2)
			{
				mGoldStarTask[gameObjectIndex].GetComponent<ItemStarQuest>().Init(starInfo);
				if (starInfo.stTaskInfo.bStatus != 0)
				{
					m_GoldTaskFinishNum ++; 
				}
				
				if (starInfo.bIsOpen == 1)
				{
					m_bGoldLock = 1;
				}
				gameObjectIndex ++;	
			}
		}
	}

	public void initTaskNum()
	{
		// A flag of 0 means locked: the lock sprite and tip are shown and the team and progress
		// labels are hidden. Otherwise the progress reads like "2/3", with the three fixed
		// whatever the slot count.
		if (m_bGoldLock == 0)
		{
			mGoldLock.gameObject.SetActiveRecursively(true);
			mGoldLockTip.gameObject.SetActiveRecursively(true);
			mGoldTeam.gameObject.SetActiveRecursively(false);
			mGoldProgress.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mGoldLock.gameObject.SetActiveRecursively(false);
			mGoldLockTip.gameObject.SetActiveRecursively(false);
			mGoldTeam.gameObject.SetActiveRecursively(true);
			mGoldProgress.gameObject.SetActiveRecursively(true);
			mGoldProgress.gameObject.GetComponent<UILabel>().text = m_GoldTaskFinishNum.ToString() +"/3" ;
		}
		
		if (m_bSilverLock == 0)
		{
			mSilverLock.gameObject.SetActiveRecursively(true);
			mSilverLockTip.gameObject.SetActiveRecursively(true);
			mSilverTeam.gameObject.SetActiveRecursively(false);
			mSilverProgress.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mSilverLock.gameObject.SetActiveRecursively(false);
			mSilverLockTip.gameObject.SetActiveRecursively(false);
			mSilverTeam.gameObject.SetActiveRecursively(true);
			mSilverProgress.gameObject.SetActiveRecursively(true);
			mSilverProgress.gameObject.GetComponent<UILabel>().text = m_SilverTaskFinishNum.ToString() +"/3" ;
		}
		
		// Bronze has no lock, so its progress text is always written.
		mBronzeProgress.gameObject.GetComponent<UILabel>().text = m_BronzeTaskFinishNum.ToString() +"/3" ;
	}
	
	public void Reflesh()
	{	
		// All three passes read the same list, and each one skips the other stages.
		InitBronzeStarInfoList(m_TaskList);
	    InitSilverStarInfoList(m_TaskList);
	    InitGoldStarInfoList(m_TaskList);
		
		initTaskNum();
	}
}

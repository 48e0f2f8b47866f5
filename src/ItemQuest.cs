/*
 * Draws one quest card from the task lists in ssTaskData. SetQuestDisplayType chooses the normal
 * or periodic list and a display ID. Refresh then finds the task by the index field or by a given
 * task ID. It fills the title, description, progress, date range or type mark, reward icon and
 * count, and the buttons, mask and backgrounds for the task status. ShowFadeOut plays the fade-out
 * and schedules ShowFadeIn, which refreshes before fading back in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocol;

public class ItemQuest : MonoBehaviour {

    public UIAtlas                                          m_AtlasCar;
	public UIAtlas											m_AtlasRacer;
	public UIAtlas											m_AtlasThing;
    
    public UISprite                                         m_BG1;
    public UISprite                                         m_BG2;
    
    public UILabel											m_TaskName;
    public UILabel                                          m_TaskDesc;
    public UILabel                                          m_ProgressLabel;
    public UIFilledSprite                                   m_ProgressBar;
    public UILabel											m_ItemNum;							//物品数量
    public GameObject                                       m_Mask2;
    public GameObject                                       m_Mask3;
    public UISprite                                         m_MaskRound;
    public UISprite                                         m_QuestType;
    public GameObject                                       m_Button;
    public GameObject                                       m_Button2;
    public GameObject                                       m_ProgressObj;
    public UISprite											m_Icon;
    public GameObject                                       m_Effect;
    public UISprite                                         m_MaskFlag;
    public UILabel                                          m_LabelPeriodic;
    /// <summary>
    /// Refresh without a task ID returns at once while index is at or past the list size, so with
    /// the default 1000 nothing is drawn until a valid position is set.
    /// </summary>
    [HideInInspector] public int index = 1000;
    private QuestDisplayType                                m_questDisplayType;                 //显示类型（每日任务，普通任务）
    private int                                             m_questDisplayId;                   //显示Id
    /// <summary>
    /// Gives the "ItemQuest_" prefix, so the date format key read below is "ItemQuest_Periodic".
    /// </summary>
    private readonly string                                 locIdPrefix = typeof(ItemQuest).ToString() + "_";
    
    public enum QuestDisplayType {
        EQT_Normal,
        EQT_Periodic,
    }
    
    /// <summary>
    /// 设置显示类型
    /// </summary>
    public void SetQuestDisplayType( int _questDisplayId, QuestDisplayType _questDisplayType  ) {
        m_questDisplayId = _questDisplayId;
        this.m_questDisplayType = _questDisplayType;
    }
    
    public void ShowFadeOut() {
        transform.Find("Parent").animation.Play("Quest_FadeOut");
        // After 0.8 s ShowFadeIn refreshes the content and plays the fade-in.
        Invoke("ShowFadeIn", 0.8f );
    }
    
    public void ShowFadeIn() {
        Refresh();
        transform.Find("Parent").animation.Play("Quest_FadeIn");
    }
    
    public void Refresh( int _taskId = -1 ) {
        List<TaskInfoForClient> list = null;
        // The field's default value 0 is EQT_Normal, so without SetQuestDisplayType the normal
        // list is used.
        switch( m_questDisplayType ) {
            case QuestDisplayType.EQT_Normal:
                list = ssTaskData.m_NormalTaskList;
            break;
            case QuestDisplayType.EQT_Periodic:
                list = ssTaskData.m_PeriodicTaskList;
            break;
        }
        if( null == list ) {
            ssLogger.LogError( "刷新任务界面出错，未知的任务显示类型！" );
            return;
        }
        
        TaskInfoForClient task = null;
        // The default -1 selects by list position; any other value searches by task dwID, skipping
        // null entries, and with no match the card is left unchanged.
        if (_taskId < 0) {
            if( index >= list.Count ) {
                return;
            }
            task = list[index];
        }else {
            for( int i = 0; i < list.Count; i++ ) {
                TaskInfoForClient task2 = list[i];
                if( task2 == null )continue;
                if ((int)task2.stTaskInfo.dwID == _taskId) {
                    task = task2;
                    break;
                }
            }
        }

        if( null == task ) {
            return;
        }
        
        // D3 pads the display ID to three digits: display 7 and task 1024 give "007_1024".
        name = m_questDisplayId.ToString( "D3" ) + "_" + task.stTaskInfo.dwID.ToString();
        
        m_Effect.SetActiveRecursively(false);

        m_TaskName.text = StringUtility.UTF8BytesToString(ref task.stDescInfo.szTitle);
        m_TaskDesc.text = StringUtility.UTF8BytesToString(ref task.stDescInfo.szDesc);
        m_ProgressLabel.text = task.stTaskInfo.dwProgress.ToString() + "/" + task.stDescInfo.dwTotalProgress.ToString();
        // Float division: 3 of 10 fills 0.3, while a total of 0 gives Infinity or NaN rather than
        // an exception.
        m_ProgressBar.fillAmount = ((float)task.stTaskInfo.dwProgress) / ((float)task.stDescInfo.dwTotalProgress);
        m_QuestType.enabled = false;
        m_LabelPeriodic.enabled = false;
        // Periodic tasks show the date range and hide the type sprite; normal tasks do the
        // reverse.
        if( m_questDisplayType == QuestDisplayType.EQT_Periodic ) {
            m_LabelPeriodic.enabled = true;
            DateTime beginTime = new DateTime(ssUtil.SecondToTick(task.stDescInfo.dwActiveTaskBeginTime));
            DateTime endTime = new DateTime(ssUtil.SecondToTick(task.stDescInfo.dwActiveTaskEndTime));
            // Both times are moved 8 hours before month and day are read, so 17:00 on one day is
            // shown as the next day.
            DateTime begion = beginTime.AddHours(8);
            DateTime end = endTime.AddHours(8);
            string sBegin = string.Format(Localization.instance.Get(locIdPrefix + "Periodic"), begion.Month, begion.Day);
            string sEnd = string.Format(Localization.instance.Get(locIdPrefix + "Periodic"), end.Month, end.Day);
            m_LabelPeriodic.text = sBegin + "-" + sEnd;
        }else {
            m_QuestType.enabled = true;
        	// bType 0 and 1 both give TaskTitlemark2; any other value leaves the sprite from the
        	// last refresh.
        	if( 0 == task.stDescInfo.bType ) {
                m_QuestType.spriteName = "TaskTitlemark2";
            } else if( 1 == task.stDescInfo.bType ) {
                m_QuestType.spriteName = "TaskTitlemark2";
            }
        }
        
        ENMAWARDCONTENTTYPE enAward;
        SSRes.THINGTYPE enThingType;
        int iCount;
        // Only the first award entry is shown; count, award type and thing type come back as out
        // values.
        string strName = ssUtil.GetAwardTypeAndCount( task.stDescInfo.astAwardInfo[0], out iCount, out enAward, out enThingType );
        if( strName == "FriendBounsDiamond1" ) {
        	strName = "FriendBounsDiamond3";
        } 
        
        // A null name skips the icon setup, but the count and icon activation below still run.
        if( strName != null ) {
            switch( enAward ) {
                case ENMAWARDCONTENTTYPE.EACT_ITEM: {
                    // Virtual and item rewards use the thing atlas at 0.6, racers the racer atlas
                    // at 0.8, and vehicles and weapons the car atlas at pixel size; other thing
                    // types leave the icon as before.
                    switch( enThingType ) {
                        case SSRes.THINGTYPE.TT_VIRTUAL:
                                m_Icon.atlas = m_AtlasThing;
                                m_Icon.spriteName = strName;
                                m_Icon.MakePixelPerfect();
                                // The 0.6 factor multiplies the scale MakePixelPerfect just set,
                                // e.g. 100x80 becomes 60x48.
                                m_Icon.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1.0f), m_Icon.transform.localScale);
						break;
						case SSRes.THINGTYPE.TT_ITEM:
								m_Icon.atlas = m_AtlasThing;
	                            m_Icon.spriteName = strName;
	                            m_Icon.MakePixelPerfect();
	                            m_Icon.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1.0f), m_Icon.transform.localScale);
                        break;
						case SSRes.THINGTYPE.TT_RACER:
								m_Icon.atlas = m_AtlasRacer;
                                m_Icon.spriteName = strName;
                                m_Icon.MakePixelPerfect();
                                m_Icon.transform.localScale = Vector3.Scale(new Vector3(0.8f, 0.8f, 1.0f), m_Icon.transform.localScale);
                        break;
                        case SSRes.THINGTYPE.TT_VEHICLE:
                                m_Icon.atlas = m_AtlasCar;
                                m_Icon.spriteName = strName;
                                m_Icon.MakePixelPerfect();
                        break;
                        case SSRes.THINGTYPE.TT_PLAYER_WEAPON:
                                m_Icon.atlas = m_AtlasCar;
                                m_Icon.spriteName = strName;
                                m_Icon.MakePixelPerfect();
                        break;
                    }
                }break;
				case ENMAWARDCONTENTTYPE.EACT_TIRE:
				case ENMAWARDCONTENTTYPE.EACT_GOLD:
				case ENMAWARDCONTENTTYPE.EACT_EXP:
				case ENMAWARDCONTENTTYPE.EACT_TROPHY:
				// Every other award type, listed or not, uses the thing atlas at 0.6.
				default: {
					m_Icon.atlas = m_AtlasThing;
					m_Icon.spriteName = strName;
					m_Icon.MakePixelPerfect();
					m_Icon.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1.0f), m_Icon.transform.localScale);				
				}break;
            }
        }
        m_ItemNum.text = "x" + ssUtil.FmtNum( iCount );
        m_Icon.gameObject.SetActiveRecursively( true );
        
        // Backgrounds reset to the first pair on each refresh; only status 2 switches to the
        // second pair.
        m_BG1.spriteName = "TaskTopBG1";
        m_BG2.spriteName = "TaskBottomBG1";
        // Status 0 shows only the progress bar, 1 the first button, 2 the second button and mask;
        // any other status leaves these objects as they were.
        if( task.stTaskInfo.bStatus == 0 ) {
            m_Button.SetActiveRecursively( false );
            m_Button2.SetActiveRecursively( false );
            m_Mask2.SetActiveRecursively( false );
            m_ProgressObj.SetActiveRecursively( true );
        } else if( task.stTaskInfo.bStatus == 1 ) {
            m_Button.SetActiveRecursively( true );
            m_Button2.SetActiveRecursively( false );
            m_Mask2.SetActiveRecursively( false );
            m_ProgressObj.SetActiveRecursively( false );
        } else if( task.stTaskInfo.bStatus == 2 ) {
            m_Button.SetActiveRecursively( false );
            m_Button2.SetActiveRecursively( true );
            m_Mask2.SetActiveRecursively( true );
            m_ProgressObj.SetActiveRecursively( false );
            m_BG1.spriteName = "TaskTopBG2";
            m_BG2.spriteName = "TaskBottomBG2";
        }
        
    }
}

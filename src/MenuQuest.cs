/*
 * Builds and maintains the quest list panel. RebuildWidget destroys the old entries, resets the
 * scroll panel, and creates one ItemQuest prefab for each task in ssTaskData's periodic list and
 * then its normal list, filtered by whether the race mode is GM_DF. Entries are kept in two
 * dictionaries keyed by task ID, so ReflashItem and ShowQuestUpdateAnim can find a single entry
 * later. Button messages inside each entry are sent to this component, and OnGetAward reads the
 * task ID from an object name and requests the award. DelayShow is a static hook that, when its
 * flag is set, opens the quest state only if a just-completed task exists.
 */
using System.Collections.Generic;
using Protocol;
public class MenuQuest : MenuComponent<MenuQuest>
{
    //------------------------------------
    //------------------------------------ 成員變數
    //------------------------------------

    // 任務項清單
    Dictionary<uint, ItemQuest> m_NormalItemList = new Dictionary<uint, ItemQuest>();
    Dictionary<uint, ItemQuest> m_PeriodicItemList = new Dictionary<uint, ItemQuest>();

    // 任務項清單的面板
    public UIGrid m_Grid;
    public UIPanel m_Panel;

    //------------------------------------
    //------------------------------------ 成員函式
    //------------------------------------

    public static bool sDelayShowMenuQuest = false;  //是否要在下一次Update时显示任务面板   故意设为static的，因为要跨class调用并跨遊戲場景
    /// <summary>
    /// The flag is cleared whenever it was set, even when the panel is not opened because
    /// ViewGarage is absent or already in QUEST, so each request is handled once.
    /// </summary>
    public static void DelayShow()
    {
        if (sDelayShowMenuQuest)
        {
            if (null != ViewGarage.Instance && ViewGarage.m_CurrentUIState != ViewGarage.UIState.QUEST)
            {
                //先检测是否有已完成的任务，若没有的话就不弹任务面板了
                bool bFind = false;
                // The loop does not stop early; one task with bStatus 1 is enough to open the
                // panel.
                foreach (TaskInfo taskInfo in ssTaskData.m_EndGameTaskList)
                {
                    if (taskInfo.bStatus == 1)  //status 1 表示这个任务是刚刚完成的任务
                        bFind = true;
                }
                if (bFind)
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.QUEST);

            }
            sDelayShowMenuQuest = false;
        }
    }




    void _SetPanelToStartPos()
    {
        m_Panel.GetComponent<UIDraggablePanel>().DisableSpring();
        // Only x is reset, on both the position and the clip range together, so the clip region
        // stays aligned with the panel's offset while y, z and w keep their values.
        m_Panel.transform.localPosition = new UnityEngine.Vector3(0.0f, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);
        m_Panel.clipRange = new UnityEngine.Vector4(0.0f, m_Panel.clipRange.y, m_Panel.clipRange.z, m_Panel.clipRange.w);
    }

    public override void RebuildWidget()
    {
        ClearItemList(m_PeriodicItemList);
        ClearItemList(m_NormalItemList);
        _SetPanelToStartPos();
        // The index is passed by ref to both calls, so display numbers run on from periodic to
        // normal: with 3 periodic entries numbered 0, 1 and 2, the first normal entry gets 3.
        int index = 0;
        // 先创建周期任务
        CreateQuestItem(m_PeriodicItemList, ref index, ItemQuest.QuestDisplayType.EQT_Periodic); //每日任务以及活动任务两个任务表一起计算，序号都从0开始
        CreateQuestItem(m_NormalItemList, ref index, ItemQuest.QuestDisplayType.EQT_Normal);//普通任务表有2个，DF模式任务表和非DF模式任务表，序号都从0开始

        // Reposition is called after every entry is added, so the grid lays out the full new set
        // at once.
        m_Grid.Reposition();
    }

    /// <summary>
    /// 清空任务项显示列表
    /// </summary>
    void ClearItemList(Dictionary<uint, ItemQuest> _itemList)
    {
        if (null == _itemList)
            return;
        foreach (ItemQuest iq in _itemList.Values)
        {
            // Destroy is deferred to the end of the frame, so the entry is detached first to keep
            // it out of the grid's Reposition in RebuildWidget.
            iq.gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(iq.gameObject);
        }
        _itemList.Clear();
    }

    /// <summary>
    /// 创建任务项
    /// </summary>
    /// <param name="_itemList"></param>
    void CreateQuestItem(Dictionary<uint, ItemQuest> _itemList, ref int index, ItemQuest.QuestDisplayType _questDisplayType)
    {
        if (null == _itemList)
            return;
        List<TaskInfoForClient> _taskList = null;
        switch (_questDisplayType)
        {
            case ItemQuest.QuestDisplayType.EQT_Normal:
                _taskList = ssTaskData.m_NormalTaskList;
                break;
            case ItemQuest.QuestDisplayType.EQT_Periodic:
                _taskList = ssTaskData.m_PeriodicTaskList;
                break;
            default:
                break;
        }
        if (null == _taskList)
        {
            ssLogger.LogError("刷新任务界面出错");
            return;
        }
        // Types 6, 7 and 8 are shown only in DF mode and all other types only outside it, so each
        // task is listed in exactly one mode.
        if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
        {
            // i is the task's position in the source list, stored as the item index, while
            // displayIndex counts only added entries: if task 0 is filtered out, task 1 gets item
            // index 1 but display index 0.
            for (int i = 0; i < _taskList.Count; ++i)
            {
                if (_taskList[i].stDescInfo.bType == 6 || _taskList[i].stDescInfo.bType == 7 || _taskList[i].stDescInfo.bType == 8)  //DF模式下只显示DF模式的任务
                    AddTaskItem(_itemList, ref index, i, _taskList[i].stTaskInfo.dwID, _questDisplayType);
            }
        }
        else
        {
            for (int i = 0; i < _taskList.Count; ++i)
            {
                if(_taskList[i].stDescInfo.bType != 6 && _taskList[i].stDescInfo.bType != 7 && _taskList[i].stDescInfo.bType != 8) //隐藏DF模式的任务
                    AddTaskItem(_itemList, ref index, i, _taskList[i].stTaskInfo.dwID, _questDisplayType);
            }   
        }
    }

    void AddTaskItem(Dictionary<uint, ItemQuest> _itemList, ref int displayIndex, int itemIndex,uint _taskID, ItemQuest.QuestDisplayType _questDisplayType)
    {
        UnityEngine.GameObject item = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI/Normal/ItemQuest")) as UnityEngine.GameObject;
        item.transform.parent = m_Grid.transform;
        item.transform.localScale = UnityEngine.Vector3.one;
        item.transform.localPosition = UnityEngine.Vector3.zero;
        ItemQuest iq = item.GetComponent<ItemQuest>();
        iq.index = itemIndex;
        
        UIButtonMessage[] itemBtnMsgs = item.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage btnMsg in itemBtnMsgs)
        {
            // Sends every button message in the entry to this component, which is how OnGetAward
            // receives award clicks.
            btnMsg.target = base.gameObject;
        }
        _itemList[_taskID] = iq;
        // Post-increment gives this entry the current number and leaves the next one for the
        // following entry.
        iq.SetQuestDisplayType(displayIndex++, _questDisplayType);
        iq.Refresh(-1);
    }

    //------------------------------------
    //------------------------------------ 遊戲行為響應
    //------------------------------------

    void OnBackHome()
    {
        // 返回主選單
        ViewGarage.Instance.SetUIState(MenuEndNormal.m_AfterShowTaskPanel != ViewGarage.UIState.STATE_NULL ? MenuEndNormal.m_AfterShowTaskPanel : ViewGarage.UIState.HOME);   // 由設定解鎖訊息決定開哪個介面(登出或返回主介面)
    }

    /// <summary>
    /// 刷新任务范
    /// </summary>
    public void ReflashItem(uint taskID)
    {
        // Normal entries refresh with -1 and periodic entries with the task ID cast to int; the
        // normal dictionary is checked first.
        if (m_NormalItemList.ContainsKey(taskID))
        {
            m_NormalItemList[taskID].Refresh(-1);
        }
        else if (m_PeriodicItemList.ContainsKey(taskID))
        {
            m_PeriodicItemList[taskID].Refresh((int)taskID);
        }
    }

    // 按下获取奖励的按钮
    void OnGetAward(UnityEngine.GameObject sender)
    {
        // Expects the grandparent's name to be two parts split by '_', such as "Quest_1024" giving
        // ID 1024; any other shape or a non-numeric second part sends no request.
        string[] spriteName = sender.transform.parent.parent.name.Split('_');
        if (spriteName.Length == 2)
        {
            string taskID = spriteName[1];
            uint id = 0;
            if (uint.TryParse(taskID,out id))
            {
                ssTaskData.RequestGetTaskAward(id);
            }
            
        }
    }

    public void ShowQuestUpdateAnim(uint _taskID)
    {
        // Only normal entries play the fade; IDs found only among periodic entries do nothing.
        if (m_NormalItemList.ContainsKey(_taskID))
        {
            m_NormalItemList[_taskID].ShowFadeOut();
        }
    }

}

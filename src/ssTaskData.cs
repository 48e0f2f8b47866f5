/*
 * Keeps the client's cached task lists in sync with the server and handles claiming task rewards.
 * Normal and periodic tasks are each held in a pair of parallel lists, one of task records and one
 * of their IDs, where the same index must refer to the same task in both. RequestGetTaskList
 * reports every cached ID and display version. ResponseGetTaskList classifies the returned tasks,
 * marks cached entries the server no longer lists, overwrites or reuses slots through
 * UpdateTaskInfo, deletes the leftovers through PostProcessDelList, and re-sorts the periodic
 * pair. The award response marks the claimed task as awarded and credits the reward to the player.
 */
using System;
using System.Collections.Generic;

using Protocol;

public class ssTaskData
{
    /// <summary>
    /// Normal task records; index i matches m_NormalTaskIDList[i], so both lists must always be
    /// added to, replaced and removed from together.
    /// </summary>
    public static List<TaskInfoForClient> m_NormalTaskList = new List<TaskInfoForClient>();
    public static List<uint> m_NormalTaskIDList = new List<uint>();

    /// <summary>
    /// Periodic task records, re-sorted with PeriodicTaskInfoForClientComparer after each
    /// successful task-list response; m_PeriodicTaskIDList is then rebuilt from this list so it
    /// keeps the same order.
    /// </summary>
    public static List<TaskInfoForClient> m_PeriodicTaskList = new List<TaskInfoForClient>();
    public static List<uint> m_PeriodicTaskIDList = new List<uint>();
    /// <summary>
    /// End-of-game task states read by needShowTask; each entry's type is found by looking up its
    /// ID in the two cached lists.
    /// </summary>
    public static List<TaskInfo> m_EndGameTaskList = new List<TaskInfo>();


    /// <summary>
    /// Number of cached tasks across both kinds, used as the size of the client task array that
    /// RequestGetTaskList sends.
    /// </summary>
    public static int TaskNum
    {
        get {
            return m_NormalTaskList.Count + m_PeriodicTaskList.Count;
        }
    }

    #region RequestGetTaskList

    /// <summary>
    /// Sends the server the ID and display version of each cached task, periodic ones first and
    /// then normal ones, and shows a loading menu that ResponseGetTaskList releases. With no cached
    /// tasks the array is left unallocated and both loops are skipped.
    /// </summary>
    public static void RequestGetTaskList()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_LIST);
        CSReqGetTaskListPara param = msg.stMsgPara.stReqGetTaskListPara;
        param.bClientTaskInfoNum = (byte)TaskNum;
        if (param.bClientTaskInfoNum > 0)
        {
            param.astClientTaskInfo = new ClientTaskInfo[param.bClientTaskInfoNum];
        }

        // This write position is shared by both loops, so the normal tasks are placed right after
        // the periodic ones in the array.
        int realTaskNum = 0;
        for (int i = 0; i < m_PeriodicTaskList.Count; i++)
        {
            param.astClientTaskInfo[realTaskNum] = new ClientTaskInfo();
            param.astClientTaskInfo[realTaskNum].dwID = m_PeriodicTaskList[i].stTaskInfo.dwID;
            param.astClientTaskInfo[realTaskNum].dwDisplayVersion = m_PeriodicTaskList[i].stDescInfo.dwDisplayVersion;

            realTaskNum++;
        }

        for (int i = 0; i < m_NormalTaskList.Count; i++)
        {
            param.astClientTaskInfo[realTaskNum] = new ClientTaskInfo();
            param.astClientTaskInfo[realTaskNum].dwID = m_NormalTaskList[i].stTaskInfo.dwID;
            param.astClientTaskInfo[realTaskNum].dwDisplayVersion = m_NormalTaskList[i].stDescInfo.dwDisplayVersion;
            realTaskNum++;
        }
        
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetTaskList));

        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// Orders periodic tasks by earlier active begin time, then by earlier active end time, then by
    /// the difference of their IDs; null entries sort after all non-null ones. Example: two tasks
    /// that both begin at 100, with end times 300 and 200, put the second task first.
    /// </summary>
    private class PeriodicTaskInfoForClientComparer : IComparer<TaskInfoForClient>
    {
        public int Compare(TaskInfoForClient _left, TaskInfoForClient _right) {
            if (_left == null && _right == null)
            {
                return 0;
            }
            else if (_left == null && _right != null)
            {
                return 1;
            }
            else if (_left != null && _right == null)
            {
                return -1;
            }
            else
            {
                if (_left.stDescInfo.dwActiveTaskBeginTime < _right.stDescInfo.dwActiveTaskBeginTime)
                {
                    return -1;
                }
                else if (_left.stDescInfo.dwActiveTaskBeginTime > _right.stDescInfo.dwActiveTaskBeginTime)
                {
                    return 1;
                }
                else if (_left.stDescInfo.dwActiveTaskEndTime < _right.stDescInfo.dwActiveTaskEndTime)
                {
                    return -1;
                }
                else if (_left.stDescInfo.dwActiveTaskEndTime > _right.stDescInfo.dwActiveTaskEndTime)
                {
                    return 1;
                }
                return (int)(_left.stTaskInfo.dwID - _right.stTaskInfo.dwID);
            }
        }
    }

    /// <summary>
    /// Applies a task-list response. It always releases the loading menu. On a successful result it
    /// merges the returned tasks into the cached lists and refreshes the quick-start menu and the
    /// quest animations. An unsuccessful result shows a pop-up with the tip text, and a transport
    /// error goes to the default error handler.
    /// </summary>
    public static void ResponseGetTaskList(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResGetTaskListPara param = msg.stMsgPara.stResGetTaskListPara;
            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                List<uint> taskIDList = new List<uint>();
                List<uint> periodTaskIDList = new List<uint>();
                for (int i = 0; i < param.bTaskNum; i++)
                {
                    TaskInfoForClient stTaskInfoForClient = param.astTaskInfoForClient[i];
                    // An entry sent without description info takes its type from the cached record
                    // with the same ID, so it can be filed as periodic or normal below. If no
                    // cached record has that ID, only an error is logged.
                    if (stTaskInfoForClient.bHasDescInfo == 0)
                    {
                        uint taskId = stTaskInfoForClient.stTaskInfo.dwID;
                        if (m_PeriodicTaskIDList.Contains(taskId))
                        {
                            stTaskInfoForClient.stDescInfo.bType = m_PeriodicTaskList[m_PeriodicTaskIDList.IndexOf(taskId)].stDescInfo.bType;
                        }
                        else if (m_NormalTaskIDList.Contains(taskId))
                        {
                            stTaskInfoForClient.stDescInfo.bType = m_NormalTaskList[m_NormalTaskIDList.IndexOf(taskId)].stDescInfo.bType;
                        }
                        else
                        {
                            ssLogger.LogError("任务" + taskId + "即没有描述信息，又不在已有任务列表中，无法处理！");
                        }
                    }

                    if (param.astTaskInfoForClient[i].stDescInfo.bType == (byte)TASK_TYPE.TT_PERIODIC)
                    {
                        periodTaskIDList.Add(param.astTaskInfoForClient[i].stTaskInfo.dwID);
                    }
                    else
                    {
                        taskIDList.Add(param.astTaskInfoForClient[i].stTaskInfo.dwID);
                    }
                }

                // preprocess
                List<int> normalTaskDelIndexList = new List<int>();
                // Collects the indices of cached tasks whose IDs are absent from the response;
                // these slots are either reused for new tasks or deleted afterwards.
                PreProcessDelList(taskIDList, normalTaskDelIndexList, m_NormalTaskIDList);

                List<int> periodicTaskDelIndexList = new List<int>();
                PreProcessDelList(periodTaskIDList, periodicTaskDelIndexList, m_PeriodicTaskIDList);

				// Checks whether the normal task with ID 66 is among those marked for removal; if
				// so, a RebuildWidget call on the quest menu is scheduled at the end.
				bool needRebuildWidget = false;
				foreach(int i in normalTaskDelIndexList)
				{
					if(m_NormalTaskList[i].stTaskInfo.dwID == 66)
					{
						needRebuildWidget = true;
					}
				}

                // update task info
                List<uint> showAnimTaskIdList = new List<uint>();
                bool needRefreshQuickStart = false;
                // needRefreshQuickStart becomes true when any task is updated or appended here, or
                // when any marked slot is deleted below.
                for (int i = 0; i < param.bTaskNum; i++)
                {
                    if (param.astTaskInfoForClient[i].stDescInfo.bType == (byte)TASK_TYPE.TT_PERIODIC)
                    {
                        needRefreshQuickStart |= UpdateTaskInfo(param.astTaskInfoForClient[i], m_PeriodicTaskList, m_PeriodicTaskIDList, periodicTaskDelIndexList, null);
                    }
                    else
                    {
                        needRefreshQuickStart |= UpdateTaskInfo(param.astTaskInfoForClient[i], m_NormalTaskList, m_NormalTaskIDList, normalTaskDelIndexList, showAnimTaskIdList);
                    }
                }

                // postprocess
                needRefreshQuickStart |= PostProcessDelList(normalTaskDelIndexList, m_NormalTaskList, m_NormalTaskIDList);
                needRefreshQuickStart |= PostProcessDelList(periodicTaskDelIndexList, m_PeriodicTaskList, m_PeriodicTaskIDList);
                
                // postprocess
                m_PeriodicTaskList.Sort(new PeriodicTaskInfoForClientComparer());
                // Sorting moves records only within m_PeriodicTaskList, so the ID list is rebuilt
                // from it to restore the index pairing that the IndexOf lookups rely on.
                m_PeriodicTaskIDList.Clear();
                for (int i = 0, iMax = m_PeriodicTaskList.Count; i < iMax; i++)
                {
					m_PeriodicTaskIDList.Add(m_PeriodicTaskList[i].stTaskInfo.dwID);
                }

				// A pending delayed quest menu display also forces the quick-start refresh before
				// the quest menu is shown.
				if(needRefreshQuickStart || MenuQuest.sDelayShowMenuQuest)
				{
					MenuComponent<MenuQuickStart>.Refresh();
					if(MenuQuest.sDelayShowMenuQuest)
					{
						MenuQuest.DelayShow();
					}
				}

                if (MenuComponent<MenuQuest>.HasInstance)
                {
                    // showAnimTaskIdList holds the IDs of tasks whose slots were handed to new
                    // normal tasks.
                    for (int i = 0; i < showAnimTaskIdList.Count; i++)
                    {
                        MenuComponent<MenuQuest>.Instance.ShowQuestUpdateAnim(showAnimTaskIdList[i]);
                    }
                }

				if(needRebuildWidget)
				{
					MenuComponent<MenuQuest>.Instance.Invoke("RebuildWidget", 0.5F);
				}
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(param.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Merges one returned task into a parallel list pair. A known ID has its whole record replaced
    /// when description info came along, otherwise only its stTaskInfo is overwritten; both cases
    /// return true. An unknown ID takes the first slot marked for deletion, dropping that mark so
    /// PostProcessDelList keeps the slot, and returns false; with no marked slot it is appended and
    /// returns true. Null input returns false.
    /// </summary>
    private static bool UpdateTaskInfo(TaskInfoForClient _taskInfoForClient, List<TaskInfoForClient> _taskList, List<uint> _taskIdList, List<int> _delIndexList, List<uint> _showAnimTaskIdList)
    {
        if (_taskInfoForClient != null)
        {
            uint taskId = _taskInfoForClient.stTaskInfo.dwID;
            if (_taskIdList.Contains(taskId))
            {
                int taskArrayIndex = _taskIdList.IndexOf(taskId);
                if (_taskInfoForClient.bHasDescInfo == 1)
                {
                    _taskList[taskArrayIndex] = _taskInfoForClient;
                }
                else
                {
                    _taskList[taskArrayIndex].stTaskInfo = _taskInfoForClient.stTaskInfo;
                }

                return true;
            }
            else if(_delIndexList.Count > 0)
            {
                // Example: with marked indices [1, 4], a new task replaces slot 1, which leaves
                // [4] for deletion. The replaced ID is queued for the update animation only when
                // an animation list is given.
                int index = _delIndexList[0];
                uint oldTaskID = _taskIdList[index];
                _delIndexList.RemoveAt(0);

                _taskList[index] = _taskInfoForClient;						//更新没有记录的任务
                _taskIdList[index] = taskId;

                if (_showAnimTaskIdList != null)
                {
                    _showAnimTaskIdList.Add(oldTaskID);
                }
            }
            else
            {
                _taskList.Add(_taskInfoForClient);						//加一个没有记录的任务
                _taskIdList.Add(taskId);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds, in ascending order, each index of _taskIDList whose ID is missing from
    /// _paraTaskIDList. An ID that appears more than once in the response counts the same as a
    /// single occurrence.
    /// </summary>
    private static void PreProcessDelList(List<uint> _paraTaskIDList, List<int> _delIndexList, List<uint> _taskIDList)
    {
        for (int i = 0; i < _taskIDList.Count; i++)
        {
            if (!_paraTaskIDList.Contains(_taskIDList[i]))
            {
                _delIndexList.Add(i);
            }
        }
    }

    /// <summary>
    /// Removes the marked indices from both lists, walking the marks from last to first so an
    /// earlier removal cannot shift a position still to be removed; this relies on the ascending
    /// order from PreProcessDelList. Example: marks [1, 3] on five entries remove index 3, then
    /// index 1. Returns true when anything was marked.
    /// </summary>
    private static bool PostProcessDelList(List<int> _delIndexList, List<TaskInfoForClient> _taskList, List<uint> _taskIdList)
    {
        for (int i = _delIndexList.Count - 1; i >= 0; i--)
        {
            int taskArrayIndex = _delIndexList[i];
            // Indices past the end of either list are skipped for that list.
            if(_taskList.Count > taskArrayIndex)
            {
                _taskList.RemoveAt(taskArrayIndex);
            }

            if (_taskIdList.Count > taskArrayIndex)
            {
                _taskIdList.RemoveAt(taskArrayIndex);
            }
        }

        return _delIndexList.Count > 0;
    }


    #endregion

    #region RequestGetTaskAward

    /// <summary>
    /// Asks the server for the reward of one task; the loading menu shown first is released in
    /// ResponseGetTaskAward.
    /// </summary>
    public static void RequestGetTaskAward(uint taskID)
    {
        MenuLoading.Create(string.Empty);

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_AWARD);
        CSReqGetTaskAwardPara param = msg.stMsgPara.stReqGetTaskAwardPara;
        param.dwTaskID = taskID;

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetTaskAward));
    }

    private static void ResponseGetTaskAward(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResGetTaskAwardPara param = msg.stMsgPara.stResGetTaskAwardPara;
            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                // The normal list is checked first and the periodic list only when the ID is not
                // found there; an ID in neither list changes no status.
                int taskArrayIndex = m_NormalTaskIDList.IndexOf(param.dwTaskID);
                if (taskArrayIndex >= 0 && taskArrayIndex < m_NormalTaskList.Count)
                    m_NormalTaskList[taskArrayIndex].stTaskInfo.bStatus = (byte)TaskStatus.TST_AWARDED;
                else
                {
                    taskArrayIndex = m_PeriodicTaskIDList.IndexOf(param.dwTaskID);
                    if (taskArrayIndex >= 0 && taskArrayIndex < m_PeriodicTaskList.Count)
                        m_PeriodicTaskList[taskArrayIndex].stTaskInfo.bStatus = (byte)TaskStatus.TST_AWARDED;
                }

                for (int i = 0; i < param.bAwardNum; i++)
                {
                    // Avatar awards are skipped. Every other award adds its gold and tire counts
                    // to the player and passes any item value to ssMailData.AddThing.
                    if (param.astAwardInfo[i].bContentType == (byte)AwardContentType.ACT_TYPE_AVATAR)
                        continue;

                    AwardContent ar = param.astAwardInfo[i].stContent;

                    ssPlayerInfo.Gold += (int)ar.dwGoldNum;
                    ssPlayerInfo.Tire += (int)ar.dwTireNum;
                    if (ar.stItemValue != null)
                        ssMailData.AddThing(ar.stItemValue);
                }

                MenuComponent<MenuQuest>.Instance.ReflashItem(param.dwTaskID);
                MenuComponent<MenuTopNav>.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(param.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    #endregion

    /// <summary>
    /// Searches normal tasks and then periodic ones by description ID; returns TT_DEFAULT when no
    /// cached task matches.
    /// </summary>
    private static Byte getTaskType(uint dwTaskID)
    {
        for (int index = 0; index < m_NormalTaskList.Count; index++)
        {
            if (m_NormalTaskList[index].stDescInfo.dwID == dwTaskID)
            {
                return m_NormalTaskList[index].stDescInfo.bType;
            }
        }

        for (int index = 0; index < m_PeriodicTaskList.Count; index++)
        {
            if (m_PeriodicTaskList[index].stDescInfo.dwID == dwTaskID)
            {
                return m_PeriodicTaskList[index].stDescInfo.bType;
            }
        }

        return (byte)TASK_TYPE.TT_DEFAULT; ;
    }

    /// <summary>
    /// Reports whether any end-game task is in TST_CLEAR state and belongs to the current mode. In
    /// GM_DF only the types TT_PVPGOAL, TT_PVGGOAL and TT_PVPREDUCE count; in other modes only
    /// types outside that set count. An empty end-game list returns false.
    /// </summary>
    public static bool needShowTask()
    {
        if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
        {
            foreach (TaskInfo tskInfo in m_EndGameTaskList)
            {
                Byte bType = getTaskType(tskInfo.dwID);
                if (bType == (byte)TASK_TYPE.TT_PVPGOAL ||
                    bType == (byte)TASK_TYPE.TT_PVGGOAL ||
                    bType == (byte)TASK_TYPE.TT_PVPREDUCE)
                {
                    if (tskInfo.bStatus == (byte)TaskStatus.TST_CLEAR)
                    {
                        return true;
                    }

                }
            }
        }
        else
        {
            foreach (TaskInfo tskInfo in m_EndGameTaskList)
            {
                Byte bType = getTaskType(tskInfo.dwID);
                if (bType != (byte)TASK_TYPE.TT_PVPGOAL &&
                    bType != (byte)TASK_TYPE.TT_PVGGOAL &&
                    bType != (byte)TASK_TYPE.TT_PVPREDUCE)
                {
                    if (tskInfo.bStatus == (byte)TaskStatus.TST_CLEAR)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}

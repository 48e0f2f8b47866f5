using UnityEngine;
using Protocol;

/// <summary>
/// One task slot of the star quest page: the task's text (Localization "StarTask_" + task id) in
/// child "Desc", its progress in "Progress", and child "Finished" shown once the task is done
/// (status 1, or 2 when its award is taken).
/// </summary>
public class ItemStarQuest : MonoBehaviour
{
	public void Init(MatchTaskInfoForClient starInfo)
	{
		Transform selfTrans = transform;
		selfTrans.FindChild("Desc").GetComponent<UILabel>().text = Localization.instance.Get("StarTask_" + starInfo.stTaskInfo.dwID.ToString());
		selfTrans.FindChild("Progress").GetComponent<UILabel>().text = ssUtil.FmtNum(starInfo.stTaskInfo.dwProgress);
		selfTrans.FindChild("Finished").gameObject.SetActiveRecursively(starInfo.stTaskInfo.bStatus != 0);
	}
}

/*
 * Shows one level goal condition as a type label, a current value and a goal value. Init stores
 * the JudgeCond and calls Refresh, which computes GoalLabelValue and the starting labels. Update
 * then reads the live station data every frame and rewrites the current label. For less-than goals
 * the current label counts down what remains; for other operators it shows the raw value. Init has
 * to run before Update, because Update depends on m_cond and on the GoalLabelValue computed in
 * Refresh.
 */
using UnityEngine;
using Protocol;
public class ItemGoal : MonoBehaviour {

	public Protocol.JudgeCond m_cond;
	int GoalLabelValue = 0;
	
	public void Init(JudgeCond cond)
	{
		m_cond = cond;
		Refresh();
	}
	
	public void Refresh()
	{
		ENMCONDPARAMTYPE type = (ENMCONDPARAMTYPE)m_cond.bParamType;
		ENMPARAMRELATYPE op = (ENMPARAMRELATYPE)m_cond.bParamOp;
		int iLabelCurrent = 0;
		// A less-than goal is shown as its limit plus one, and the count starts full, e.g. a value
		// of 2 gives a goal of 3 and a current label of 3.
		if((int)op == (int)ENMPARAMRELATYPE.EPRT_LT)
		{
			GoalLabelValue = (int)m_cond.dwParamValue + 1;
			iLabelCurrent = GoalLabelValue;
		}
		else
		{
			GoalLabelValue = (int)m_cond.dwParamValue;
			iLabelCurrent = 0;
		}
		
		transform.Find("LabelType").GetComponent<UILabel>().text = Localization.instance.Get(type.ToString());
		transform.Find("LabelCurrent").GetComponent<UILabel>().text = iLabelCurrent.ToString();

		switch(type)
		{
		case ENMCONDPARAMTYPE.ECPT_DF_FULLHPTIME:
			// Full-HP time is divided by 1000 and gets the seconds suffix, e.g. 45000 shows as 45.
			transform.Find("LabelGoal").GetComponent<UILabel>().text = ((GoalLabelValue) / 1000).ToString() + Localization.instance.Get("LevelGoal_Second");
			break;
		case ENMCONDPARAMTYPE.ECPT_DF_AVOIDLASER:
		case ENMCONDPARAMTYPE.ECPT_DF_AVOIDFIRE:
			transform.Find("LabelGoal").GetComponent<UILabel>().text = GoalLabelValue.ToString() + Localization.instance.Get("LevelGoal_MSecond");
			break;
		default:
			transform.Find("LabelGoal").GetComponent<UILabel>().text = GoalLabelValue.ToString();
			break;
		}

		bool bDisplay = true;
		// The goal and its slash are hidden when the goal is not positive or when the game started
		// in Prix mode.
		if(GoalLabelValue <= 0 || ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
		{
			bDisplay = false;
		}

		transform.Find("LabelGoal").gameObject.SetActiveRecursively(bDisplay);
		transform.Find("LabelSlash").gameObject.SetActiveRecursively(bDisplay);
	}
	
	public void Update()
	{
		ENMCONDPARAMTYPE type = (ENMCONDPARAMTYPE)m_cond.bParamType;
		ENMPARAMRELATYPE op = (ENMPARAMRELATYPE)m_cond.bParamOp;
		int iLabelCurrent = 0;
		
		int CurrentData = (int)ssGameWorld.Instance.StationModeMgr.GetStationData(type);
		if((int)op == (int)ENMPARAMRELATYPE.EPRT_LT)
		{
			// Shows how much remains before the limit, floored at 0, e.g. goal 3 with a current
			// value of 5 shows 0.
			iLabelCurrent = GoalLabelValue - CurrentData;
			if(iLabelCurrent < 0)
			{
				iLabelCurrent = 0;
			}
		}
		else
		{
			iLabelCurrent = CurrentData;
		}
		
		switch(type)
		{
		case ENMCONDPARAMTYPE.ECPT_DF_FULLHPTIME:
			// Matches the /1000 conversion used for the goal label in Refresh.
			transform.Find("LabelCurrent").GetComponent<UILabel>().text =  (iLabelCurrent / 1000).ToString();
			break;
		default:
			transform.Find("LabelCurrent").GetComponent<UILabel>().text =  iLabelCurrent.ToString();
			break;
		}
	}
}

using Protocol;
using UnityEngine;

/// <summary>
/// One day of the login award: the award's picture and count, and whether the day is taken, today's
/// or still to come.
/// </summary>
public class DailyAwardItem : MonoBehaviour
{
	public UISprite m_Icon;
	public UILabel m_Count;
	public GameObject m_Accepted;	// 已领取
	public GameObject m_Today;		// 今日可领取

	public void SetAwardStatus(DailyAwardStatus status, AwardInfo award)
	{
		ENMAWARDCONTENTTYPE type;
		SSRes.THINGTYPE thingType;
		int count;
		string picture = ssUtil.GetAwardTypeAndCount(award, out count, out type, out thingType);
		// A null name leaves the prefab's picture in place.
		if (picture != null)
		{
			m_Icon.spriteName = picture;
		}
		m_Count.text = "x" + ssUtil.FmtNum(count);
		m_Accepted.SetActiveRecursively(status == DailyAwardStatus.EDAS_ACCEPTED);
		m_Today.SetActiveRecursively(status == DailyAwardStatus.EDAS_TODAY_ACCEPT);
	}
}

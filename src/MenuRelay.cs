using UnityEngine;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// Relay page before a race: the friends one can bind as relay partner, one ItemRelay row each,
/// with the relay time and gold the relay info reply gives. Each time the page opens it asks for
/// the relay info first; the reply sets m_EnableRefresh and shows the page again with the list.
/// </summary>
public class MenuRelay : MenuComponent<MenuRelay>
{
	public UIGrid m_Grid;
	public UILabel m_RelayTime;

	/// <summary>
	/// Set once the relay info for this opening has arrived; cleared when the page is hidden.
	/// </summary>
	[HideInInspector] public bool m_EnableRefresh = false;

	private List<GameObject> m_ItemList = new List<GameObject>();

	public override void RebuildWidget()
	{
		// Rows are unparented before Destroy, so Reposition does not place them again this frame.
		foreach (GameObject item in m_ItemList)
		{
			item.transform.parent = null;
			Destroy(item);
		}
		m_ItemList.Clear();

		if (!m_EnableRefresh)
		{
			ssFriendRelayInfo.RequestGetFriendRelayInfo();
			return;
		}

		m_RelayTime.text = string.Format(Localization.instance.Get("RelayTime"), ssFriendRelayInfo.RelayTime);

		// The sorted list holds the player too, who is left out.
		foreach (PlayerVisibleBaseInfoForFriendList data in ssFriendData.m_SortedFriendList)
		{
			if (data.dwUID == ssPlayerInfo.ID)
			{
				continue;
			}

			GameObject newItem = Instantiate(Resources.Load("UI/Normal/ItemRelay")) as GameObject;
			newItem.transform.parent = m_Grid.transform;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.localPosition = Vector3.zero;

			foreach (UIButtonMessage comp in newItem.GetComponentsInChildren<UIButtonMessage>())
			{
				comp.target = gameObject;
			}

			newItem.GetComponent<ItemRelay>().Init(data);
			m_ItemList.Add(newItem);
		}
		m_Grid.Reposition();
	}

	protected override void AfterInvisible()
	{
		m_EnableRefresh = false;
	}

	void OnSelectFriend(GameObject sender)
	{
		ssFriendRelayInfo.RequestBindFriend(sender.transform.GetComponent<ItemRelay>().UID);
	}
}

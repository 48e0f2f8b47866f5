using UnityEngine;

/// <summary>
/// Traffic statistics page under the settings: the bytes the game connection has sent and
/// received, as Network counts them. The top bar's back button returns to the settings.
/// </summary>
public class MenuFlow : MenuComponent<MenuFlow>
{
	public UILabel m_LabelFlow;

	public override void RebuildWidget()
	{
		m_LabelFlow.text = Network.Instance.TrafficStatistic();
	}
}

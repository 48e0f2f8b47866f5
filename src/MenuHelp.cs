/*
 * Fills a help list in Awake by instantiating an ItemHelp prefab under m_Grid for each numbered
 * localized title, from MenuHelpTitle1 upward. It stops at the first missing title or after 100
 * entries. Close returns the garage to the settings state.
 */
using UnityEngine;

public class MenuHelp : MenuComponent<MenuHelp>
{
	private const int MENU_HELP_MAX_COUNT = 100;

	public GameObject m_Grid;

	public override void RebuildWidget() 
    {
	    
	}

    //直接创建所有帮助条目，请不要在图形化界面中去掉帮助条目，而是调整字符串
    //如果为达到此目的，调整字符串将无效，那么需移除到更为上层的菜单管理器中
    void Awake() 
    {
        for (int i = 0; i < MENU_HELP_MAX_COUNT; i++)
        {
            string title = Localization.instance.Get("MenuHelpTitle" + (i+1));
            
            // A result equal to the key counts as a missing entry and ends the loop, so the
            // numbering must have no gaps.
            if (title == ("MenuHelpTitle" + (i+1)))
                break;
            
            GameObject item = Instantiate(Resources.Load("UI/Normal/ItemHelp")) as GameObject;
            item.transform.parent = m_Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            // Names count down from 100: the first entry is "100", the second "99".
            item.name = (MENU_HELP_MAX_COUNT - i).ToString();

            item.transform.Find("Title").GetComponent<UILabel>().text = Localization.instance.Get("MenuHelpTitle" + (i + 1));
            item.transform.Find("Tips").GetComponent<UILabel>().text = Localization.instance.Get("MenuHelpTips" + (i + 1));
        }
    }
	
	void Close()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
	}
}

/*
 * Opens the about panel under the garage view, showing the player's nickname and best single-game
 * score, and hides the top navigation and settings menus while the panel is open. The static field
 * holds the single open panel: Create destroys any earlier one first, and OnClose destroys it and
 * returns the garage to the settings state.
 */
using UnityEngine;

public class MenuAbout : MonoBehaviour
{
    public UILabel nickname;
    public UILabel score;
    private static GameObject about;

    public static void Create()
    {
        if (about != null)
            NGUITools.Destroy(about);

        about = GameObject.Instantiate(Resources.Load("UI/Normal/about")) as GameObject;
        about.transform.parent = ViewGarage.Instance.transform;
        about.transform.localScale = ssUtil.OneVect;
        about.transform.localPosition = new UnityEngine.Vector3(0, 0, -15);

        MenuAbout m = about.GetComponent<MenuAbout>();
        m.nickname.text = ssPlayerInfo.NickName;
        m.score.text = ssUtil.FmtNum(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScore);

        if (MenuComponent<MenuTopNav>.HasInstance)
        {
            MenuComponent<MenuTopNav>.Instance.Visable(false);
        }

        if (MenuComponent<MenuSetting>.HasInstance)
        {
            MenuComponent<MenuSetting>.Instance.Visable(false);
        }
    }

    void OnClose()
    {
        if (about != null)
            NGUITools.Destroy(about.gameObject);
        about = null;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
    }
}

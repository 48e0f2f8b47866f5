/*
 * Builds the in-race UI. Awake picks an optional tutorial panel, loads the HUD prefab that fits
 * the race mode, and creates the pause and web-view menus. Start then shows the HUD with the pause
 * menu hidden, and the static Instance is read through an ssWeakRef.
 */
using UnityEngine;
using Protocol;

/// <summary>
/// 指示游戏中的UI,负责管理游戏中所有UI
/// </summary>
public class ViewInGame : MonoBehaviour
{
    public Camera m_UICamera;			// UI相机
    GameObject cachedGo;

    static private ssWeakRef<ViewInGame> m_View = new ssWeakRef<ViewInGame>(null);

    /// <summary>
    /// 主界面
    /// </summary>
    static public ViewInGame Instance
    {
        get
        {
            return m_View.Target;
        }
    }

    /// <summary>
    /// 设置暂停菜单的显示隐藏
    /// </summary>
    /// <param name="pause"></param>
    public void ShowPauseMenu(bool pause)
    {
        // Relies on the MenuPause created in Awake.
        MenuComponent<MenuPause>.Instance.Visable(pause);
    }
	
    void Awake()
    {
        m_View.Target = this;
        cachedGo = gameObject;

        ssGame.UICamera = m_UICamera;

        // 初始化UI组件
        // 菜单
        bool comboEnergyMode = ssGameWorld.EnableComboEnergyMode;
        // The combo tutorial appears only once: the flag defaults to 0 and is set to 1 after it is
        // shown. The regular tutorial takes precedence and does not touch the flag.
        int iComboTutor = PlayerPrefs.GetInt("iComboTutor", 0);
        if (ssGame.bTutorial)
        {
            MenuComponent<MenuToturialStart>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuTutorialStart").Visable(true);
        }
        else if (comboEnergyMode && iComboTutor == 0)
        {
            MenuComponent<MenuTutorialCombo>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuTutorialCombo").Visable(true);
            PlayerPrefs.SetInt("iComboTutor", 1);
        }

        // 判断是否是DF模式,选择加载不同的菜单
        if (ssGameWorld.Instance.IsInDFBossMode || ssGameWorld.Instance.IsInStationShootingMode)
        {
            MenuComponent<MenuInGame>.Create(this, cachedGo, m_UICamera, "UI/Fighter/MenuInGameDF", false);
        }
        else
        {
            MenuComponent<MenuInGame>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuInGame", false);
        }
        MenuComponent<MenuPause>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuPause", false); // 暂停界面

        // 游戏中内部浏览网页
        MenuComponent<MenuWebView>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuWebView", false);
    }

    /// <summary>
    /// 强行清除gui上效果的动画
    /// </summary>
    public void ForceClear()
    {
        ScoreAdded scoreAnim = this.GetComponent<ScoreAdded>();

        if (scoreAnim != null)
        {
            scoreAnim.Clear();
        }

        BufferAdded bufferAnim = this.GetComponent<BufferAdded>();

        if (bufferAnim != null)
        {
            bufferAnim.Clear();
        }
    }

    void OnDestroy()
    {
        // Clears the score and buffer animations on this GameObject, where present, before it is
        // destroyed.
        ForceClear();
    }

	// Use this for initialization
	void Start ()
    {
        // The UI camera draws over earlier cameras without clearing them. The HUD and pause menu
        // created in Awake are then shown and hidden.
        m_UICamera.clearFlags = CameraClearFlags.Nothing;

        // 显示菜单
        MenuComponent<MenuInGame>.Instance.Visable(true);
        MenuComponent<MenuPause>.Instance.Visable(false);

        CoroutineManager.Init(Time.realtimeSinceStartup);
    }
}

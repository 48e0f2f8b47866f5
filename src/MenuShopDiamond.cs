/*
 * Shows the diamond shop as a single live instance. Create releases any current one, instantiates
 * the prefab under the UI camera, stores it as m_Current and sets up the pay channels. Without a
 * callback it becomes a garage UI state, and the state it left is saved in m_OldState. With a
 * callback it acts as an in-game dialog flagged by ssGame.bBuyTrophyInGame, and exiting calls the
 * callback. OnDestroy restores the saved garage state.
 */
using UnityEngine;

using Protocol;
using SSRes;



public class MenuShopDiamond : MonoBehaviour
{

    private static MenuShopDiamond m_Current;
    public delegate void callback();
    private callback msgCallback;

    public static MenuShopDiamond Create(callback _callback = null)
    {
        ReleaseObject();
        GameObject obj = Instantiate(Resources.Load("UI/Normal/MenuShopDiamond")) as GameObject;
        GameObject UICameraObj = ssGame.UICamera.gameObject;
        if (UICameraObj != null)
        {
            obj.transform.parent = UICameraObj.transform;
            obj.transform.localPosition = new Vector3(0, 0, -10);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }

        MenuShopDiamond ret = obj.GetComponent<MenuShopDiamond>();
        m_Current = ret;
        ret.msgCallback = _callback;
        ret.OnInit();
        // m_OldState is not overwritten when already in SHOP_DIAMOND, so reopening keeps the
        // original state to return to.
        if (_callback == null)
        {                  
            if (ViewGarage.m_CurrentUIState != ViewGarage.UIState.SHOP_DIAMOND)
            {
                m_OldState = ViewGarage.m_CurrentUIState;
            }
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP_DIAMOND);
        
        }
        else
        {
            //对话框
            ret.GetComponent<Animation>().enabled = false;
            // In dialog mode the animation is off and the black background is fully opaque.
            ret.m_BlackBG.alpha = 1;
            SystemUtil.MTAButtonReport("show_diamond_shop");
            ssGame.bBuyTrophyInGame = true;
        }

        return ret;
    }


    public static MenuShopDiamond Instance
    {
        get
        {
            return m_Current;
        }
    }


    public GameObject[] m_PayChannels;
    public GameObject[] m_PayPannels;
    public GameObject m_SelectedBG;
    public UILabel m_DiamondNum;
    public UISprite m_BlackBG;

    public void RefreshDiamond()
    {
		m_DiamondNum.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
    }

    private void OnInit()
    {
        ssAndroidPayData.LoadIAPData();
        if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_MOL))
        {
            // When the MOL close tag is set, every channel button except index 0 is hidden.
            for (int i = 1; i < m_PayPannels.Length; i++)
            {
                m_PayChannels[i].SetActiveRecursively(false);
            }
        }

        // Every panel but the first is hidden, and InitPayPanel(0) then sets up that first one as
        // the default.
        for (int i = 1; i < m_PayPannels.Length; i++)
        {
            m_PayPannels[i].SetActiveRecursively(false);
        }
        

        RefreshDiamond();
        InitPayPanel(0);
    }
    private static ViewGarage.UIState m_OldState = ViewGarage.UIState.STATE_NULL;
    private void OnExit()
    {
        // In-game: the menu hides at once, is destroyed after 0.5 s, and then the callback and the
        // in-game menu refresh run. ReleaseObject also clears bBuyTrophyInGame.
        if (ssGame.bBuyTrophyInGame)
        {
            this.gameObject.SetActiveRecursively(false);
            ReleaseObject(0.5f);
            msgCallback();
            MenuInGame.Refresh();
        }
        else
        {
            ReleaseObject();
        }
    }
    void OnDestroy()
    {
        // A destroyed object that is not the current instance leaves the shared state alone. When
        // m_Current is null, cleanup and state restore still run.
        if (m_Current != null && m_Current != this) return;
        ReleaseObject();
        if (ViewGarage.Instance != null)
        {
            ViewGarage.Instance.SetUIState(m_OldState);
        }
    }

    public static void ReleaseObject(float delay = 0)
    {
        if (m_Current != null)
        {
            // m_Current is cleared immediately even with a delay, so a Create during that delay
            // makes a new instance.
            Destroy(m_Current.gameObject,delay);
            m_Current = null;
        }
        ssGame.bBuyTrophyInGame = false;
    }

    void OnPayChannelClick(GameObject sender)
    {
        float y = sender.transform.localPosition.y;
        m_SelectedBG.transform.localPosition = new Vector3(m_SelectedBG.transform.localPosition.x, y, m_SelectedBG.transform.localPosition.z);

        // A name such as "PayChannel_2" gives index 1. The selection background moves to the
        // clicked button's y first.
        int index = int.Parse(sender.name.Substring("PayChannel_".Length)) - 1;
        for (int i = 0; i < m_PayPannels.Length; i++)
        {
            m_PayPannels[i].SetActiveRecursively(false);
        }
        m_PayPannels[index].SetActiveRecursively(true);

        InitPayPanel(index);
    }


    private void InitPayPanel(int index)
    {
        GameObject panel = m_PayPannels[index];
        // The index is cast to the channel enum; an index that matches no case sets up nothing.
        switch((ENM_PAY_CHANNEL)index)
        {
            case ENM_PAY_CHANNEL.EPC_GOOGLE_WALLET: InitGoogleWallet(panel); break;
            case ENM_PAY_CHANNEL.EPC_MOL_CASH: InitMOLCash(panel); break;
            case ENM_PAY_CHANNEL.EPC_MOL_DIRECT: InitMOLDirect(panel); break;
            case ENM_PAY_CHANNEL.EPC_BOKU: InitBoku(panel); break;
        }
    }

    private void InitGoogleWallet(GameObject panel)
    {
        APGoogleWalletProc proc = panel.GetComponent<APGoogleWalletProc>();
        proc.Init();
    }

    private void InitMOLCash(GameObject panel)
    {
        APMOLCashProc proc = panel.GetComponent<APMOLCashProc>();
        proc.Init();
    }

    private void InitMOLDirect(GameObject panel)
    {
        APMOLDirectProc proc = panel.GetComponent<APMOLDirectProc>();
        proc.Init();
    }

    private void InitBoku(GameObject panel)
    {
        APBokuProc proc = panel.GetComponent<APBokuProc>();
        proc.Init();
    }
}

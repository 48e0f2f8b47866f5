/*
 * Shows a grid of diamond purchase items for one pay channel, grouped by country. Init loads the
 * per-country product lists once, asks the Android plugin for the SIM country code, uses that
 * country if it has products, and builds the grid. The country dropdown toggles open and closed,
 * and picking a country rebuilds the grid for it. Clicking an item turns the item's name back into
 * a product index and sends an order with the current country and currency, so m_CurCountry,
 * m_ProductData and m_CurCurrency must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class APBokuProc : SimpMonoSingleton<APBokuProc> {

    public UIGrid m_GridDiamond;

    public GameObject m_CountryButton;
    public GameObject m_CloseOpenArrow;

    public GameObject m_CountryGroup;

    /// <summary>
    /// Pooled item objects reused across rebuilds; entry i is the item named i+1.
    /// </summary>
    private List<GameObject> m_ItemList = new List<GameObject>();

    /// <summary>
    /// Country key used when the SIM country has no product list; it must be a key of
    /// m_dicProductData.
    /// </summary>
    private string m_CurCountry = "MY";

    public GameObject m_SelectedBG;

    private Dictionary<string, List<ProductInfo>> m_dicProductData;

    private List<ProductInfo> m_ProductData;

    private bool m_ShowCountryGroup = false;

    /// <summary>
    /// Currency of the current country, read from its first product and sent with each order.
    /// </summary>
    private string m_CurCurrency = "MYR";
    void Awake()
    {
        SetStPointer(this);
    }
    void OnDestroy()
    {
        SetStPointer(null);
    }
    public void Init()
    {
        // The data load, the JNI query and the first build happen only on the first Init; later
        // calls only collapse the dropdown.
        if(m_dicProductData == null)
        {
            m_dicProductData = ssAndroidPayData.GetDicProductData(SSRes.ENM_PAY_CHANNEL.EPC_BOKU);

            System.IntPtr pClass = UnityEngine.AndroidJNI.FindClass("com/tencent/game/wrecklessracer/SSGamePluginManager");
            System.IntPtr mid = UnityEngine.AndroidJNI.GetStaticMethodID(pClass, "getSimCountryIso", "()Ljava/lang/String;");
            UnityEngine.jvalue[] ps = new UnityEngine.jvalue[0];
            string mcc = UnityEngine.AndroidJNI.CallStaticStringMethod(pClass, mid, ps);
            // Upper-cased so that a code such as "my" matches the key "MY".
            mcc = mcc.ToUpper();
            if(m_dicProductData.ContainsKey(mcc))
            {
                m_CurCountry = mcc;
            }
            RebuildItems();
        }

        m_ShowCountryGroup = false;
        ShowCountryGroup();
    }
    void RebuildItems()
    {
        // The country's list must exist and be non-empty, because the currency is read from entry
        // 0.
        m_ProductData = m_dicProductData[m_CurCountry];

        m_CurCurrency = m_ProductData[0].Currency;

        // Every pooled item is detached and hidden first, so surplus items from a longer earlier
        // list stay hidden when the new country has fewer products.
        foreach (GameObject item in m_ItemList)
        {
            item.transform.parent = null;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.SetActiveRecursively(false);
        }

        for (int i = 0; i < m_ProductData.Count; ++i)
        {
            ProductInfo info = m_ProductData[i];
            GameObject item;
            // The pool grows only when this country has more products than any earlier one.
            if (m_ItemList.Count <= i)
            {
                UnityEngine.Object prefab = Resources.Load("UI/Normal/ItemBuyDiamondAndroid");
                item = Instantiate(prefab) as GameObject;
                m_ItemList.Add(item);
            }
            else
            {
                item = m_ItemList[i];
            }

            // The 1-based name is parsed back by OnBuyTrophy: item "3" maps to product index 2.
            item.name = (i + 1).ToString();
            item.transform.parent = m_GridDiamond.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.Find("Label").GetComponent<UILabel>().text = "x" + ssUtil.FmtNum(int.Parse(info.Money));
            item.transform.Find("LabelQB").GetComponent<UILabel>().text = info.Price;
            item.SetActiveRecursively(true);
            // Sends the item's button message to this object, so OnBuyTrophy receives the click.
            item.GetComponentInChildren<UIButtonMessage>().target = gameObject;
        }
        m_GridDiamond.Reposition();
    }

    void ShowCountryGroup()
    {
        // Open shows the group and turns the arrow to 0°; closed turns it to 180° and hides the
        // group, each turn taking 0.5 s.
        if(m_ShowCountryGroup)
        {
            m_CountryGroup.SetActiveRecursively(true);
            TweenRotation.Begin(m_CloseOpenArrow, 0.5f, Quaternion.AngleAxis(0f,new Vector3(0,0,1)));
        }
        else
        {  
            TweenRotation.Begin(m_CloseOpenArrow, 0.5f,Quaternion.AngleAxis(180f, new Vector3(0, 0, 1)));
            m_CountryGroup.SetActiveRecursively(false);
        }
    }
    void OnClickCountryButton()
    {
        m_ShowCountryGroup = !m_ShowCountryGroup;
        ShowCountryGroup();
    }
    void OnCountryClick(GameObject sender)
    {

        // The sender's name is the country code, and the selection highlight moves to the sender's
        // y position.
        float y = sender.transform.localPosition.y;

        m_SelectedBG.transform.localPosition = new Vector3(m_SelectedBG.transform.localPosition.x, y, m_SelectedBG.transform.localPosition.z);

        m_CurCountry = sender.name;
        m_CountryButton.transform.Find("Flag").GetComponent<UISprite>().spriteName = "Country_" + m_CurCountry;
        m_CountryButton.transform.Find("Label").GetComponent<UILabel>().text = m_CurCountry;

        // Toggling here closes the dropdown, which is open while a country row can be clicked.
        OnClickCountryButton();

        RebuildItems();
    }
    void OnBuyTrophy(GameObject sender)
    {
        SystemUtil.MTAButtonReport("buy_diamond_click");
        // Name "1" gives index 0; the ProductId must parse as an integer.
        int nIndex = int.Parse(sender.name) - 1;
        string product = m_ProductData[nIndex].ProductId;

        int id = int.Parse(product);
        ssLogger.Log("Buy Diamond: [Boku] ref_row:" + product);
        ssBokuData.RequestPayBokuOrder(1,id, m_CurCountry, m_CurCurrency);
    }
}

/*
 * Drives the shop's random-item tile: it builds the tile once from a prefab, prices it and shows
 * the item the player has currently rolled. CreateRandomItem must run first, because it fills
 * every cached widget field that the other methods use. RefreshItem redraws the tile from the
 * rolled item at once. OnBuyOK replays the buy effect and shows the same kind of description after
 * a delay. Both paths store the roll in m_bufferType and itemID, which SetBuffer reads to choose
 * the car panel, the racer panel or neither.
 */
using UnityEngine;
using Protocol;

public class ItemShopRandomProc : MonoBehaviour {

    /// <summary>
    /// Parameter of the current roll: the vehicle ID for a car, the racer ID for a racer, and
    /// otherwise the item's value. SetBuffer turns it into a sprite name.
    /// </summary>
    private int itemID;
    /// <summary>
    /// Description built when a roll is read, held until the delayed ShowDetail call puts it on the
    /// label.
    /// </summary>
    private string m_strShowDetail;
    /// <summary>
    /// Public, but CreateRandomItem overwrites it with the effect child of the spawned tile.
    /// </summary>
    public GameObject m_objBuyEff = null;
    private GameObject m_objRandItem = null;
    private UILabel m_lbDetail = null;
    private GameObject m_objBackImg = null;
    private GameObject m_objDefaultDesc = null;
    private GameObject m_carContent = null;
    private GameObject m_Car = null;
    private GameObject m_racerContent = null;
    private GameObject m_Racer = null;
    /// <summary>
    /// Type of the current roll. It is EBT_NONE when the player holds no item, which hides both the
    /// car and racer panels.
    /// </summary>
    private Protocol.ENMBUFFERTYPE m_bufferType = Protocol.ENMBUFFERTYPE.EBT_NONE;
    /// <summary>
    /// Delay in seconds between the buy effect starting and the description appearing.
    /// </summary>
    public float m_fShowDetailTime = 0.5f;

    void OnBuyRandom()
    {
        bool bSure = true;
        if (bSure)
        {
            // 购买随机道具
            ssPlayerInfo.Instance.RequestGetRandomItem();
        }
    }

    /// <summary>
    /// Maps a rolled type to its localized line by filling the template with the parameter; an
    /// unmatched type keeps the default text. For a car, iPara 10021 gives level B plus the
    /// vehicle's name; for a racer, the racer's name is shown instead of a number.
    /// </summary>
    private string _GetRandItemDesc(uint randItemID, int iPara)
    {
        Localization loc = Localization.instance;
        string strDesc = loc.Get("RandItem_DefautDesc");

        switch (randItemID)
        {
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_GOLD_BONUS:
                strDesc = string.Format(loc.Get("RandItemV2_GOLD_BONUS"), iPara);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_CHECK_POINT_SCORE_BONUS:
                strDesc = string.Format(loc.Get("RandItemV2_CHECK_POINT_SCORE_BONUS"), iPara);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_MASS_ENLARGER:
                strDesc = string.Format(loc.Get("RandItemV2_MASS_ENLARGER"), iPara);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_EXP_BONUS:
                strDesc = string.Format(loc.Get("RandItemV2_EXP_BONUS"), iPara);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_SUPER_NITRO:
                // Integer division truncates, so 2500 shows as 2 and 999 shows as 0. The MAGNITUDE case
                // below does the same.
                strDesc = string.Format(loc.Get("RandItemV2_SUPER_NITRO"), iPara /1000);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_EFFICIENT_GAS:
                strDesc = string.Format(loc.Get("RandItemV2_EFFICIENT_GAS"), iPara);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_RADAR:
                strDesc = string.Format(loc.Get("RandItemV2_RADAR"), iPara );
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_EMERGENT_GAS:
                strDesc = string.Format(loc.Get("RandItemV2_EMERGENT_GAS"), iPara);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_MAGNITUDE:
                strDesc = string.Format(loc.Get("RandItemV2_MAGNITUDE"), iPara / 1000);
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_CAR:
                strDesc = string.Format(loc.Get("RandItemV2_VEHICLE"), GetVehicleLevel(iPara), ssPlayerProfile.Instance.GetVehicleName((uint)iPara));
                break;
            case (uint)ENMBUFFERTYPE.EBT_RAND_ITEM_RACER:
                strDesc = string.Format(loc.Get("RandItemV2_RACER"), ssUtil.GetRacerName(iPara));
                break;
        }

        return strDesc;
    }

    /// <summary>
    /// Takes the level letter from the last decimal digit of the vehicle ID: 10020 gives C, 10021
    /// gives B, 10022 gives A, and any other digit, such as 10025, gives S. A negative ID leaves a
    /// negative remainder and so also falls to S.
    /// </summary>
    private string GetVehicleLevel(int vehidleID)
    {
        int lastID = vehidleID % 10;
        string strLevel = string.Empty;
        switch (lastID)
        {
            case 0:
                strLevel = "C";
                break;
            case 1:
                strLevel = "B"; break;
            case 2:
                strLevel = "A"; break;
            default:
                strLevel = "S"; break;
        }

        return strLevel;
    }

    public void OnBuyOK()
    {
        // Restarts the buy effect right away; the text follows only after the delay.
        PlayBuyRandItemEff();

        uint randItemID = 0;
        int iPara = 0;
        ssPlayerInfo.Instance.GetPlayerRandItem(ref randItemID, ref iPara);
        m_strShowDetail = _GetRandItemDesc(randItemID, iPara);
        m_bufferType = (Protocol.ENMBUFFERTYPE)randItemID;
        itemID = iPara;
        // ShowDetail is called by name after m_fShowDetailTime seconds, so renaming that method
        // breaks this call without a compile error.
        Invoke("ShowDetail", m_fShowDetailTime);
    }

    /// <summary>
    /// Shows the panel that matches the stored roll and points its sprite at the stored ID. A car
    /// uses the ID itself as the sprite name (10021 gives "10021"); a racer uses "QuickRacer" plus
    /// the ID (5 gives "QuickRacer5").
    /// </summary>
    private void SetBuffer()
    {
        if (m_bufferType == Protocol.ENMBUFFERTYPE.EBT_RAND_ITEM_CAR)
        {
            // Activating recursively also turns on carContent, which CreateRandomItem left hidden.
            m_Car.SetActiveRecursively(true);
            this.m_carContent.GetComponent<UISprite>().spriteName = this.itemID.ToString();
            this.m_Racer.SetActiveRecursively(false);
        }
        else if (m_bufferType == Protocol.ENMBUFFERTYPE.EBT_RAND_ITEM_RACER)
        {
            m_Car.SetActiveRecursively(false);
            m_Racer.SetActiveRecursively(true);
            this.m_racerContent.GetComponent<UISprite>().spriteName = "QuickRacer" + itemID;
        }
        else
        {
            m_Car.SetActiveRecursively(false);
            m_Racer.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Swaps the default text for the detail text; m_strShowDetail and the stored roll must already
    /// be set.
    /// </summary>
    private void ShowDetail()
    {
        _ShowBackImg(true);
        _ShowDefaultDesc(false);
        _SetDetailStr(m_strShowDetail);

        SetBuffer();
    }

    private void PlayBuyRandItemEff()
    {
        // Deactivating first makes the effect start again even when it is still active from an
        // earlier purchase.
        m_objBuyEff.SetActiveRecursively(false);
        m_objBuyEff.SetActiveRecursively(true);
    }

#region operate

    /// <summary>
    /// Builds the tile once and caches it; later calls return the same object without looking up
    /// children again. Each child name must exist in the prefab, because a missing one makes
    /// FindChild return null and the following member access throw.
    /// </summary>
    public GameObject CreateRandomItem()
    {
        if (m_objRandItem != null)
        {
            return m_objRandItem;
        }

        GameObject obj = GameObject.Instantiate(Resources.Load("UI/Normal/ItemShopRandom")) as GameObject;
        m_objRandItem = obj;
        obj.name = "-1000";

        m_lbDetail = obj.transform.FindChild("Detail").GetComponent<UILabel>();
        m_objBuyEff = obj.transform.FindChild("UIshangpin-s").gameObject;
        m_objBackImg = obj.transform.FindChild("SlicedSprite (RacerUpgradeProgress barBG)").gameObject;
        m_objDefaultDesc = obj.transform.FindChild("Detail_Default").gameObject;
        m_Car = obj.transform.FindChild("Car").gameObject;
        m_carContent = m_Car.transform.FindChild("carContent").gameObject;
        m_Racer = obj.transform.FindChild("Racer").gameObject;
        m_carContent = m_Car.transform.FindChild("carContent").gameObject;
        // Both content sprites start hidden and come back when their parent panel is activated
        // recursively.
        m_carContent.SetActiveRecursively(false);
        m_racerContent = m_Racer.transform.FindChild("portraitContent").gameObject;
        m_racerContent.SetActiveRecursively(false);
        return obj;
    }

    /// <summary>
    /// Redraws the price and description from the player's current roll. It returns before touching
    /// any widget if CreateRandomItem has not built the tile yet.
    /// </summary>
    public void RefreshItem()
    {
        // 计算当前道具
        uint randItemID = 0;
        int iPara = 0;
        ssPlayerInfo.Instance.GetPlayerRandItem(ref randItemID, ref iPara);

        // 刷新UI
        GameObject objBuyRandItem = m_objRandItem;
        if (objBuyRandItem == null)
        {
            return;
        }
        GameObject objDiscount = objBuyRandItem.transform.FindChild("Discount").gameObject;
        objDiscount.SetActiveRecursively(false);
        objBuyRandItem.transform.FindChild("TypeIcon").GetComponent<UISprite>().spriteName = "Gold";
        // Listed price in gold before any discount.
        int iBaseCost = 300;
        
        // bCutoffRate is a percentage of the listed price: a rate of 80 gives 300 * 80 / 100 =
        // 240.
        if (ssItemData.m_DiscountItemList.ContainsKey(ssItemData.RANDOM_ITEM_ID))
        {
            objDiscount.SetActiveRecursively(true);
            objDiscount.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text =
                ssItemData.GetDiscountString(ssItemData.RANDOM_ITEM_ID);
            // 如果是折扣出售，则按照折扣价格显示
            iBaseCost = (int)(iBaseCost * ssItemData.m_DiscountItemList[ssItemData.RANDOM_ITEM_ID].bCutoffRate / 100.0f);
        }
        objBuyRandItem.transform.FindChild("Cost").GetComponent<UILabel>().text = ssUtil.FmtNum(iBaseCost);

        // randItemID is unsigned, so this branch is the zero case: with no item rolled, the
        // default text shows and the detail label is cleared.
        if (randItemID <= 0)
        {
            _ShowBackImg(false);
            _ShowDefaultDesc(true);
            _SetDetailStr("");
            m_bufferType = Protocol.ENMBUFFERTYPE.EBT_NONE;
        }
        else
        {
            // 获取Desc字符串
            m_strShowDetail = _GetRandItemDesc(randItemID, iPara);
            // Stored before ShowDetail, which reads both the type and itemID through SetBuffer.
            m_bufferType = (Protocol.ENMBUFFERTYPE)randItemID;
            // carID/racerID
            itemID = iPara;
            // 显示Desc 
            ShowDetail();
        }

        // The buy effect is hidden so that a refresh never replays it. When nothing is rolled,
        // m_bufferType is EBT_NONE, so both panels are hidden.
        m_objBuyEff.SetActiveRecursively(false);
        if (m_bufferType == Protocol.ENMBUFFERTYPE.EBT_RAND_ITEM_CAR)
        {
            m_Car.SetActiveRecursively(true);
            m_Racer.SetActiveRecursively(false);
        }
        else if (m_bufferType == Protocol.ENMBUFFERTYPE.EBT_RAND_ITEM_RACER)
        {
            m_Car.SetActiveRecursively(false);
            m_Racer.SetActiveRecursively(true);            
        }
        else
        {
            m_Car.SetActiveRecursively(false);
            m_Racer.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// These helpers use fields that only CreateRandomItem fills, so they throw if called before
    /// it.
    /// </summary>
    private void _ShowBackImg(bool bShow)
    {
        m_objBackImg.SetActiveRecursively(bShow);
    }

    private void _ShowDefaultDesc(bool bShow)
    {
        m_objDefaultDesc.SetActiveRecursively(bShow);
    }

    private void _SetDetailStr(string strDetail)
    {
        m_lbDetail.text = strDetail;
    }
#endregion
}

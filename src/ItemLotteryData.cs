/*
 * Drives one lottery card. ShowItemFront and ShowItemBack switch the card face between its content
 * and a plain back. FillAwardItem and FillAwardResultItem fill the card from an AwardInfo through
 * _FillBaseData and differ only in whether resultEff is shown. _FillBaseData gets the sprite name,
 * count and types from ssUtil.GetAwardTypeAndCount. It then fills the name or count label and an
 * optional duration, picks the car or normal sprite, sets a class badge for vehicles, and rescales
 * the sprite by award type.
 */
using UnityEngine;
using Protocol;

using SSRes;
public class ItemLotteryData : MonoBehaviour {
	/// <summary>
	/// Zeroed by Reset.
	/// </summary>
	public Vector3 				m_storedPos;				//记录此Item的当前位置
	
	public UILabel	    lb;

    public UISprite uiSprite_normal;
    public UISprite uiSprite_car;
    public UISprite uiSprite_backImg;
	public GameObject resultEff;
    public UILabel AwardTimeLabel;
    public GameObject AwardTimeIcon;
	
	public GameObject m_objCarClass;
	
	/// <summary>
	/// Like the fund row, removes any UIPanel on this card each time it is enabled.
	/// </summary>
	void OnEnable() {
		UIPanel panel = GetComponent<UIPanel>();
		if( panel != null )
		{
			NGUITools.Destroy(panel);
		}
	}

	public void Reset( GameObject prefab )
	{
		m_storedPos = Vector3.zero;
	}

    /// <summary>
    /// Turns on both sprites, the class badge and the time label, but never the time icon; only
    /// _FillBaseData turns that icon on.
    /// </summary>
    public void ShowItemFront()
    {
        lb.gameObject.SetActiveRecursively(true);
        uiSprite_normal.gameObject.SetActiveRecursively(true);
        uiSprite_car.gameObject.SetActiveRecursively(true);
		m_objCarClass.SetActiveRecursively(true);
        AwardTimeLabel.gameObject.SetActiveRecursively(true);
        AwardTimeIcon.SetActiveRecursively(false);
        uiSprite_backImg.spriteName = "LotteryCardFront";
    }

    public void ShowItemBack()
    {
        lb.gameObject.SetActiveRecursively(false);
        uiSprite_normal.gameObject.SetActiveRecursively(false);
        uiSprite_car.gameObject.SetActiveRecursively(false);
		m_objCarClass.SetActiveRecursively(false);
        AwardTimeLabel.gameObject.SetActiveRecursively(false);
        AwardTimeIcon.SetActiveRecursively(false);
        uiSprite_backImg.spriteName = "LotteryCardBack";
    }
    
    private string _GetAwardName(Protocol.AwardInfo award)
    {
        // The default name key ends with the content type number, e.g. type 2 gives
        // "Thing_Name_10000002"; item awards use the thing's own name instead.
        string name = Localization.instance.Get("Thing_Name_1000000" + award.bContentType);
        if (award.bContentType == (byte)Protocol.ENMAWARDCONTENTTYPE.EACT_ITEM)
        {
            uint itemID = award.stContent.stItemValue.dwItemID;
            name = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetThing(itemID).szName);
        }
        return name;
    }

    private void _FillBaseData(AwardInfo fillData)
    {
        Protocol.AwardInfo awardData = fillData;
        // If an item award's thing cannot be found, the method returns early and the card keeps
        // whatever it showed before.
        if (awardData.bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_ITEM)
        {
            uint itemID = awardData.stContent.stItemValue.dwItemID;
            SSRes.Thing thing = ssPlayerProfile.Instance.GetThing(itemID);
            if (thing == null)
            {
                return;
            }
        }
        Protocol.ENMAWARDCONTENTTYPE type;
        SSRes.THINGTYPE itemType;
        int count;
        string pictureName = ssUtil.GetAwardTypeAndCount(awardData, out count, out type, out itemType);
        string name = this._GetAwardName(awardData);
        string strTime = string.Empty;
        // Default count text such as "x" plus the formatted count; some item types override it
        // below.
        string strCount = "x" + ssUtil.FmtNum(count);
        AwardTimeIcon.SetActiveRecursively(false);
        if (awardData.bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_ITEM)
        {
            byte num = awardData.stContent.stItemValue.bItemType;
            int m_count = awardData.stContent.stItemValue.iItemValue;
            // For item awards, the count comes from iItemValue for two apply types. Permanent
            // items drop the count and show "forever" when the value is not positive, or a
            // duration plus the time icon otherwise.
            if (num == (byte)Protocol.ITEM_APPLY_TYPE.IT_NONE_DEFINE)
            {
                strCount = "x" + ssUtil.FmtNum(m_count);
            }
            else if (num == (byte)Protocol.ITEM_APPLY_TYPE.IT_PLAYER_CARRY)
            {
                strCount = "x" + ssUtil.FmtNum(m_count);
            }
            else if (num == (byte)Protocol.ITEM_APPLY_TYPE.IT_PERMANENT)
            {
                strCount = string.Empty;
                if (m_count <= 0)
                {
                    strTime = Localization.instance.Get("forever");
                }
                else
                {
                    strTime = ssUtil.GetTimeDesc(m_count);
                    AwardTimeIcon.SetActiveRecursively(true);
                }
            }
        }
        AwardTimeLabel.text = strTime;
        // Vehicles and weapons show their name; everything else shows the count text.
        if (itemType == SSRes.THINGTYPE.TT_VEHICLE || itemType == SSRes.THINGTYPE.TT_PLAYER_WEAPON)
        {
            lb.text = name;
        }
        else
        {
            lb.text = strCount;
        }
        this.uiSprite_normal.gameObject.SetActiveRecursively(false);
        this.uiSprite_car.gameObject.SetActiveRecursively(false);
		
		UISprite he = null;
        if (itemType == SSRes.THINGTYPE.TT_VEHICLE)
        {
            he = this.uiSprite_car;
            uint vID = awardData.stContent.stItemValue.dwItemID;
			// The badge name comes from the vehicle's rate plus a prefix for its type, e.g. rate 3
			// on an R-shape car gives "FriendClassR3"; the vehicle data is looked up by the
			// awarded item ID.
			sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[vID].chRate;
			byte vClass = ssGame.Instance.m_PlayerProfile.m_VehicleData[vID].bVehicleType;
			
			string classSpriteName = "FriendClass"+rate.ToString();
			if(vClass == (byte)Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR){
				classSpriteName = "FriendClassR"+rate.ToString();
			}else if(vClass == (byte)Protocol.VEHICLE_TYPE.VET_TRANSFOMER){
				classSpriteName = "FriendClassT"+rate.ToString();
			}
			
			m_objCarClass.SetActiveRecursively(true);
			m_objCarClass.GetComponent<UISprite>().spriteName = classSpriteName;
    
        }
        else if (itemType == SSRes.THINGTYPE.TT_PLAYER_WEAPON)
        {
            he = this.uiSprite_car;
			m_objCarClass.SetActiveRecursively(false);
        }
        else
        {
            he = this.uiSprite_normal;
			m_objCarClass.SetActiveRecursively(false);
        }

        // MakePixelPerfect resets the sprite to its pixel size, so the scale factors below start
        // from a fresh size on each fill.
        he.gameObject.SetActiveRecursively(true);
        he.spriteName = pictureName;
        he.MakePixelPerfect();
		
		if(type == Protocol.ENMAWARDCONTENTTYPE.EACT_ITEM)
		{
			if(itemType == THINGTYPE.TT_ITEM)
			{
				he.transform.localScale *= MenuShop.GetShopIconScale();
			}
			else if(itemType == THINGTYPE.TT_RACER)
			{
				he.transform.localScale *= 0.80508476f;
				he.transform.localPosition += new Vector3(10f,0f,0f);
			}
            else if (itemType == THINGTYPE.TT_PLAYER_WEAPON)
            {
                he.transform.localScale *= 0.8f;
            }
		}
        else if (type == Protocol.ENMAWARDCONTENTTYPE.EACT_GOLD || (int)type == 0 || type == Protocol.ENMAWARDCONTENTTYPE.EACT_TROPHY || type == Protocol.ENMAWARDCONTENTTYPE.EACT_EXP)
		{
			//将物品图片的大小控制在100像素以内
			float MaxLenth = Mathf.Max( he.transform.localScale.x , he.transform.localScale.y );
			// Caps the larger side at 100, e.g. a 150 by 120 scale becomes 100 by 80.
			if( MaxLenth > 100 )
			{
				he.transform.localScale *= ( 100f / MaxLenth );
			}
		}
    }

    public void FillAwardResultItem(Protocol.AwardInfo awardResultData)
    {
        this._FillBaseData(awardResultData);
		resultEff.SetActiveRecursively(true);
    }
    public void FillAwardItem(AwardInfo awardData)
    {
        this._FillBaseData(awardData);
        resultEff.SetActiveRecursively(false);
    }
}

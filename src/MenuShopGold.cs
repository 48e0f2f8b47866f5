/*
 * Builds and runs a single shop popup under the UI camera where trophies buy hearts or gold and
 * diamonds are bought through RechargeManager. Create destroys any earlier shop, fills six heart
 * and six gold rows from fixed slots of the commodity table and switches ViewGarage to SHOP_GOLD.
 * The static OnResponseProductData later adds six diamond rows when store product data arrives.
 * Each row button reports to this object, whose handlers keep the chosen id in mProductId or
 * mProductIndex until a confirmation popup calls OnBuyOk or BuyProduct by name. The static
 * m_Current holds the live shop, and OnDestroy restores the UI state saved in m_OldState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using SSRes;

public class MenuShopGold : FadeInOutComponent {
	private enum DisplayType {
		HEAET,GOLD,DIAMOND
	}

	/// <summary>
	/// The one live shop: set by Create, cleared by ReleaseObject, and checked by
	/// OnResponseProductData so product data that arrives with no shop open is dropped.
	/// </summary>
	private static MenuShopGold m_Current;
	/// <summary>
	/// UI state to return to when the shop is destroyed; it stays STATE_NULL until a Create records
	/// one.
	/// </summary>
	private static ViewGarage.UIState m_OldState = ViewGarage.UIState.STATE_NULL;
	
	private DisplayType m_CurrentDisplay = DisplayType.GOLD;
	private List<GameObject> m_ObjListHeart = new List<GameObject>();
	private List<GameObject> m_ObjListGold	= new List<GameObject>();
	private List<GameObject> m_ObjListDiamond	= new List<GameObject>();
	
	public GameObject m_BannerPanel;
	public UISprite	  m_BannerBG;
	public UITexture  m_BannerTex;
	public GameObject m_InsidePanel;
	public UILabel m_Label1;
	public UILabel m_Label2;
	public UILabel m_Label3;
	public GameObject m_ItemsHeart;
	public GameObject m_ItemsGold;
	public GameObject m_ItemsIOS;
	public UIGrid m_GridDiamond;
	
	public GameObject m_Switch1;
	public GameObject m_Switch2;
	public GameObject m_Switch3;
	public UISlicedSprite m_InsideBG;
	public AudioClip  m_SwitchAudio;
	
	/// <summary>
	/// Left edge and height of the heart and gold rows; items step 127 units right, so six items
	/// span x = -319 to 316.
	/// </summary>
	private static float X = -319;
	private static float Y = -1;
	
	public static MenuShopGold Create()
	{
		// Destroy is deferred to the end of the frame, and m_Current already points at the new
		// shop by then, so the old shop's OnDestroy returns early and leaves the UI state alone.
		MenuShopGold.ReleaseObject();
		GameObject obj = (GameObject)Instantiate( Resources.Load("UI/Normal/MenuShopGold") );
		GameObject parent = ssGame.UICamera.gameObject;
		if(parent != null)
		{
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = new Vector3(0, 0, -10);
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}
		MenuShopGold Result = obj.GetComponent<MenuShopGold>();
		m_Current = Result;
		
		Result.m_Label1.text = ssUtil.FmtNum(ssPlayerInfo.Tire);
		Result.m_Label2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		Result.m_Label3.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
		
		// Heart offers sit at commodity ids 20..25, and rows are named "1".."6", so OnBuyHeart
		// maps a name back by adding 19 (name "3" gives id 22).
		for(uint i=0;i<6;i++)
		{
			Commodity comm = ssPlayerProfile.Instance.m_CommodityData[20+i];
			GameObject obj2 = (GameObject)Instantiate( Resources.Load("UI/Normal/ItemBuyHeart") );
			obj2.name = (i+1)+"";
			
			obj2.transform.parent = Result.m_ItemsHeart.transform;
			obj2.transform.localScale = Vector3.one;
			obj2.transform.localPosition = new Vector3(X+127*i, Y, 0);

			obj2.transform.Find("Label").GetComponent<UILabel>().text = "x"+ssUtil.FmtNum(comm.astItems[0].iItemValue);
			obj2.transform.Find("LabelQB").GetComponent<UILabel>().text = ssUtil.FmtNum(comm.iTrophyPrice);
			
			// Sends the row's button message to the shop object rather than to the row itself.
			obj2.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
		}
		
		// Gold offers use commodity ids 1..6, which equal the row names, so OnBuyGold can use a
		// name directly as the id.
		for(uint i=0;i<6;i++)
		{
			Commodity comm = ssPlayerProfile.Instance.m_CommodityData[1+i];
			GameObject obj2 = (GameObject)Instantiate( Resources.Load("UI/Normal/ItemBuyGold") );
			obj2.name = (i+1)+"";
			
			obj2.transform.parent = Result.m_ItemsGold.transform;
			obj2.transform.localScale = Vector3.one;
			obj2.transform.localPosition = new Vector3(X+127*i, Y, 0);
			
			obj2.transform.Find("Label").GetComponent<UILabel>().text = "x"+ssUtil.FmtNum(comm.astItems[0].iItemValue);
			obj2.transform.Find("LabelQB").GetComponent<UILabel>().text = ssUtil.FmtNum(comm.iTrophyPrice);
			
			obj2.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
		}
		
		
		
		// All item groups and the banner start hidden; Refresh and OnFadeInEndState show them
		// later.
		Result.m_ItemsHeart.SetActiveRecursively(false);
		Result.m_ItemsIOS.SetActiveRecursively(false);
		Result.m_ItemsGold.SetActiveRecursively(false);
		
		Result.m_BannerPanel.SetActiveRecursively(false);
		
		// The previous state is only recorded when the shop is entered from somewhere else, so
		// reopening it while already in SHOP_GOLD keeps the earlier return target instead of
		// SHOP_GOLD itself.
		if(ViewGarage.m_CurrentUIState != ViewGarage.UIState.SHOP_GOLD) { m_OldState = ViewGarage.m_CurrentUIState; }
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP_GOLD); 
		
		return Result;
	}
	
	private void OnBuyGold(GameObject sender)
	{
		// A name that is not a number does nothing; otherwise the id stays in mProductId for
		// OnBuyOk, which the YesNo popup calls by name.
		if( uint.TryParse(sender.name, out mProductId) )
		{
			Commodity comm = ssPlayerProfile.Instance.m_CommodityData[mProductId];
			MenuPopUp.Create(MenuPopUp.eStyle.YesNo, m_Current.gameObject, "OnBuyOk", "", string.Format(Localization.instance.Get("Trophy2Gold"),ssUtil.FmtNum(comm.iTrophyPrice),ssUtil.FmtNum(comm.astItems[0].iItemValue)));
		}
	}
	
	private void OnBuyOk()
	{
		// Uses whichever id OnBuyGold or OnBuyHeart stored last, pays in trophies for a quantity
		// of one, and sends no request when the player can't afford it.
		bool avail = ssItemData.CanAffordCommodity(mProductId, ENMPAYTYPE.EPT_PAY_TROPHY, 1);
		if( avail ) { ssItemData.RequestBuyCommodity( mProductId, ENMPAYTYPE.EPT_PAY_TROPHY );	}
	}
	
	private void OnBuyHeart(GameObject sender)
	{
		if( uint.TryParse(sender.name, out mProductId) )
		{
			// Turns the row number into the heart commodity id in place ("1" gives 20, "6" gives
			// 25), so OnBuyOk buys the heart offer.
			mProductId += 19;
			Commodity comm = ssPlayerProfile.Instance.m_CommodityData[mProductId];
			MenuPopUp.Create(MenuPopUp.eStyle.YesNo, m_Current.gameObject, "OnBuyOk", "", string.Format(Localization.instance.Get("Trophy2Heart"),ssUtil.FmtNum(comm.iTrophyPrice),ssUtil.FmtNum(comm.astItems[0].iItemValue)));
		}
	}	
	
	private void OnBuyTrophy(GameObject sender)
	{
		SystemUtil.MTAButtonReport("buy_diamond_click");
		int productIndex = 0;
		// OnResponseProductData names the diamond rows "1".."6", and this one-based number is
		// passed on unchanged.
		if( int.TryParse(sender.name, out productIndex) )
		{
			ShowPurchaseDialog(productIndex);
		}
		else
		{
			ssLogger.LogError("the name of GameObject should be number, current is "+sender.name);
		}
	}
	
	private uint mProductId;
	private int mProductIndex;
	private ProductInfo[] mProductInfoArray;
	
	public void ShowPurchaseDialog(int productIndex)
	{
		// Kept for BuyProduct, which a YesNo popup may call later. Both the hint lookup and the
		// product array use productIndex - 1 as a zero-based slot.
		mProductIndex = productIndex;
		if(RechargeManager.Instance.IsAvaiable())
		{
			string hint = RechargeManager.Instance.GetRechargeHint(productIndex-1);
			// With no hint the product is bought at once; otherwise the player first confirms the
			// hint.
			if( string.IsNullOrEmpty(hint) ){BuyProduct();}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo,m_Current.gameObject,"BuyProduct","",RechargeManager.Instance.GetRechargeHint(productIndex-1));
			}
			
		}else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done,m_Current.gameObject,"","",RechargeManager.Instance.GetStoreNotAvialableHint());
		}
	}
	
	public void BuyProduct()
	{
		// mProductIndex is one-based, so row "1" buys mProductInfoArray[0], from whatever array
		// OnResponseProductData last stored.
		ssLogger.Log("IAP MODE : BuyProduct : "+mProductInfoArray[mProductIndex-1].ProductId);
		RechargeManager.Instance.BuyProduct(mProductInfoArray[mProductIndex-1].ProductId);
		
		// The shop closes unless the recharge flow needs this page to stay open.
		if(!RechargeManager.Instance.NeedInGamePurchasePage())
		{
			OnExit();
		}
	}
	
	
	
	/// <summary>
	/// data must hold at least six entries, and each Money must be an integer string because
	/// int.Parse throws otherwise. Each call appends six rows to the grid and to m_ObjListDiamond.
	/// </summary>
	public static void OnResponseProductData(ProductInfo[] data)
	{
		if(MenuShopGold.m_Current != null) 
		{
			m_Current.mProductInfoArray = data;
			
			for(int i=0;i<6;i++) 
			{
				ProductInfo pro = data[i];
				
				GameObject obj2 = (GameObject)Instantiate( Resources.Load("UI/Normal/ItemBuyDiamond") );
				obj2.name = (i+1)+"";
				
				obj2.transform.parent = m_Current.m_GridDiamond.transform;
				obj2.transform.localScale = Vector3.one;
				// The position is zeroed because m_GridDiamond.Reposition lays out the rows after
				// the loop.
				obj2.transform.localPosition = Vector3.zero;

				obj2.transform.Find("Label").GetComponent<UILabel>().text = "x"+ssUtil.FmtNum(int.Parse(pro.Money));
				obj2.transform.Find("LabelQB").GetComponent<UILabel>().text = pro.Price;

				m_Current.m_ObjListDiamond.Add( obj2 );

				obj2.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
			}
			
			m_Current.m_GridDiamond.Reposition();
			// Also applied here, not only after fade-in, so rows that arrive after the fade still
			// show their price with the Buy child hidden.
			m_Current.RefreshDiamonds();
				
		}
	}
	
	void OnDestroy()
	{
		// A shop that a newer Create replaced must not clear m_Current or reset the UI state the
		// newer shop depends on.
		if(m_Current != null && m_Current != this) { return; }
		ReleaseObject();
		if(ViewGarage.Instance != null)
		{
			// Sends ViewGarage back to the state saved by Create; this is STATE_NULL if no state
			// was ever recorded.
			ViewGarage.Instance.SetUIState(m_OldState);
		}
	}
	
	public static MenuShopGold Instance {
		get{
			return m_Current;
		}
	}
	
	/// <summary>
	/// delay is passed on to Destroy, but m_Current is nulled at once, so Instance returns null
	/// even while the object is still waiting to be destroyed.
	/// </summary>
	public static void ReleaseObject(float delay = 0f)
	{
		if(m_Current != null)
		{
			GameObject.Destroy(m_Current.gameObject, delay);
			m_Current = null;
		}
	}
	
	void OnExit() {
		MenuShopGold.ReleaseObject();
	}
	
	
	private void Select1()
	{
		m_CurrentDisplay = DisplayType.HEAET;
		NGUITools.PlaySound(m_SwitchAudio);
		Refresh();
	}
	
	private void Select2()
	{
		m_CurrentDisplay = DisplayType.GOLD;
		NGUITools.PlaySound(m_SwitchAudio);
		Refresh();
	}
	
	private void Select3()
	{
		SystemUtil.MTAButtonReport("show_diamond_shop");
		m_CurrentDisplay = DisplayType.DIAMOND;
		NGUITools.PlaySound(m_SwitchAudio);
		Refresh();
	}
	
	/// <summary>
	/// Rebuilds the page from m_CurrentDisplay. It rereads the currency labels and hides the
	/// banner, Button3, m_Switch3 and m_ItemsIOS, then the switch turns on the chosen tab's switch
	/// and items.
	/// </summary>
	public void Refresh()
	{
		m_BannerPanel.SetActiveRecursively(false);
		
		m_Label1.text = ssUtil.FmtNum(ssPlayerInfo.Tire);
  		m_Label2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		m_Label3.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
		
		m_InsidePanel.transform.Find("Button3").gameObject.SetActiveRecursively(false);
		
		m_Switch3.active = false;
		m_ItemsIOS.SetActiveRecursively(false);
		
		switch(m_CurrentDisplay)
		{
			case DisplayType.HEAET:
			m_Switch1.active = true;
			m_Switch2.active = false;
			m_ItemsHeart.SetActiveRecursively(true);
			m_ItemsGold.SetActiveRecursively(false);
			m_InsideBG.spriteName = "InsidePanelBG";
			break;
			
			case DisplayType.GOLD:
			m_Switch1.active = false;
			m_Switch2.active = true;
			m_ItemsHeart.SetActiveRecursively(false);
			m_ItemsGold.SetActiveRecursively(true);
			m_InsideBG.spriteName = "InsidePanelBG";
			break;
			
			case DisplayType.DIAMOND:
			m_Switch1.active = false;
			m_Switch2.active = false;
			m_ItemsHeart.SetActiveRecursively(false);
			m_ItemsGold.SetActiveRecursively(false);
			m_InsideBG.spriteName = "InsidePanelBG";
			break;
			
		}
	}
	
	/// <summary>
	/// The diamond group is shown only once the fade-in tween ends, and then the diamond row setup
	/// is applied again.
	/// </summary>
	protected override void OnFadeInEndState (UITweener tween)
	{
		base.OnFadeInEndState (tween);
		m_ItemsIOS.SetActiveRecursively(true);
		this.RefreshDiamonds();
	}
	
	private void RefreshDiamonds()
	{
		// Does nothing until OnResponseProductData has added six rows. For each of the first six
		// rows it shows the price label and hides the Buy child, and it skips rows that were
		// destroyed.
		if(m_ObjListDiamond.Count>=6)
		{
			for(var i=0;i<6;i++)
			{
				if(m_ObjListDiamond[i] != null)
				{
					m_ObjListDiamond[i].transform.Find("LabelQB").gameObject.SetActiveRecursively(true);
					m_ObjListDiamond[i].transform.Find("Buy").gameObject.SetActiveRecursively(false);			
				}
			}
			
		}
	}
	
	private void BuyDiamond()
	{
		// The banner flow applies only to a first purchase that has bonus data; every other case
		// goes straight to the diamond tab.
		bool avail = ssPlayerInfo.Instance.isFirstPurchase && ssPlayerInfo.Instance.m_stPurchaseBonus!=null;
		if( avail )
		{
			// szURL is a UTF-8 byte field. A blank result means there is no image, so the banner
			// shows its background sprite instead.
			string url = StringUtility.UTF8BytesToString(ref ssPlayerInfo.Instance.m_stPurchaseBonus.szURL);
			ssLogger.Log("url = "+url);
			if(url.Trim().Length > 0)
			{
				ssLogger.Log("URL exist");
				// A non-null return means the image is ready and is shown now; otherwise a loading
				// popup stays up until OnBannerDownloadFinish runs.
				Texture2D tex = ssLoadNetImage.GetTextureByURL(url,OnBannerDownloadFinish);
				if(tex != null) { OnShowBanner(tex); }
				else { MenuLoading.Create(); }
			}
			else
			{
				OnShowBanner(null);	
			}
		}
		else
		{
			OnShowShopDiamond();
		}
	}

	public void RefreshGoldTrophyHeart()
	{
		m_Label1.text = ssUtil.FmtNum(ssPlayerInfo.Tire);
  		m_Label2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		m_Label3.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
	}
	
	/// <summary>
	/// Exactly one of the two is shown: the texture when tex is given, the background sprite
	/// otherwise. The item panel stays hidden while the banner is up.
	/// </summary>
	private void OnShowBanner(Texture2D tex = null)
	{
		m_BannerPanel.SetActiveRecursively(true);
		if(tex != null) { m_BannerTex.mainTexture = tex; }
		m_BannerBG.gameObject.SetActiveRecursively(tex == null);
		m_BannerTex.gameObject.SetActiveRecursively(tex != null);
		
		m_InsidePanel.SetActiveRecursively(false);
	}
	
	private void OnShowShopDiamond()
	{
		m_BannerPanel.SetActiveRecursively(false);
		m_InsidePanel.SetActiveRecursively(true);
		Select3();
	}
	
	private void OnBannerDownloadFinish(bool isSuccess, string url)
	{
		// Closes the loading popup from BuyDiamond on both outcomes. On success the texture is
		// fetched again by URL; if that still returns null, OnShowBanner falls back to the
		// background sprite.
		MenuLoading.ReleaseObject();
		ssLogger.Log("isSuccess = "+isSuccess);
		if(isSuccess)
		{
			Texture2D tex = ssLoadNetImage.GetTextureByURL(url,OnBannerDownloadFinish);
			OnShowBanner(tex);
		}
		else
		{
			OnShowBanner();
		}
	}
}

/*
 * Shows the Google Wallet diamond offers as grid buttons and starts a purchase on click. Init runs
 * once: it builds the grid from locally stored product data, then asks RechargeManager for fresh
 * data. OnResponseProductData copies price and validity into the same list and rebuilds.
 * RebuildItems reuses the button objects by position, and each button is named by its 1-based
 * position so OnBuyTrophy can map a click back to a product.
 */
using UnityEngine;
using System.Collections.Generic;

public class APGoogleWalletProc : SimpMonoSingleton<APGoogleWalletProc>
{		
	public UIGrid m_GridDiamond;		
	/// <summary>
	/// Button objects by list position, kept across rebuilds so a second build updates the buttons
	/// instead of duplicating them.
	/// </summary>
	private List<GameObject> m_ItemList = new List<GameObject>();
	private List<ProductInfo> m_ProductData;
 	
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
		if (m_ProductData == null)
		{
			// used initial value before the data response back
			m_ProductData = ssAndroidPayData.GetProductData(SSRes.ENM_PAY_CHANNEL.EPC_GOOGLE_WALLET);
				
			RebuildItems();
			
			RechargeManager.Instance.RequestProductData(OnResponseProductData);
		}
	}
	
	// rebuild the items used ProdcutInfo
	void RebuildItems()
	{
		for (int i = 0; i < m_ProductData.Count; i++)
		{
			ProductInfo item = m_ProductData[i];

			GameObject goItem;
			// Only positions beyond the existing buttons get a new instance of the prefab.
			if (m_ItemList.Count <= i)
			{
				goItem = Resources.Load("UI/Normal/ItemBuyDiamondAndroid") as GameObject;
				goItem = Instantiate(goItem) as GameObject;
				m_ItemList.Add(goItem);
			}
			else
			{
				goItem = m_ItemList[i];
			}

			goItem.name = (i + 1).ToString();
			// Invalid products are detached from the grid and deactivated below, so Reposition
			// lays out only valid ones.
			goItem.transform.parent = item.Valid ? m_GridDiamond.transform : null;
			goItem.transform.localScale = Vector3.one;
			goItem.transform.localPosition = Vector3.zero;

			Transform tmpTransform = goItem.transform.Find("Label");
			UILabel labelDiamond = tmpTransform.GetComponent<UILabel>();
			// Money must parse as an integer, for example "1200", which is then shown formatted
			// after an "x".
			labelDiamond.text = "x" + ssUtil.FmtNum(int.Parse(item.Money));
				
			tmpTransform = goItem.transform.Find("LabelQB");	
			UILabel labelMoney = tmpTransform.GetComponent<UILabel>();
			labelMoney.text = item.Price;
				
			goItem.SetActiveRecursively(item.Valid);
			if (goItem.active)
			{
				goItem.GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
			}
		}
		
		m_GridDiamond.Reposition();
	}

	public void OnResponseProductData(ProductInfo[] data)
	{
		ssLogger.Log("IAP MODE : OnResponseProductData");
		
		// update local data 
		for (int i = 0; i < m_ProductData.Count ; i++)
		{
			// Entries are matched by position, so data must hold at least as many items as the
			// local list; only Price and Valid are taken from it.
			ProductInfo item = m_ProductData[i];
			
			item.Price = data[i].Price;
			item.Valid = data[i].Valid;			
		}
		
		RebuildItems();
	}
	
	void OnBuyTrophy(GameObject sender)
	{
		// track
		SystemUtil.MTAButtonReport("buy_diamond_click");
		
		// A button named "3" gives index 2.
		int index = int.Parse(sender.name) - 1;
		string productId = m_ProductData[index].ProductId;
		string money = m_ProductData[index].Money;
		
		ssLogger.Log("Buy Diamond: [Google Wallet] " + productId);
		
		RechargeManager.Instance.BuyProduct(productId);
	}
}

/*
 * Lists MOL Cash diamond offers as grid buttons built from local product data and, on click, sends
 * a MOL order for the chosen product. Init builds the grid only while the product list is still
 * null, so the grid is built once.
 */
using UnityEngine;
using System.Collections.Generic;

public class APMOLCashProc : SimpMonoSingleton<APMOLCashProc>
{		
	public UIGrid m_GridDiamond;		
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
			m_ProductData = ssAndroidPayData.GetProductData(SSRes.ENM_PAY_CHANNEL.EPC_MOL_CASH);
				
			RebuildItems();
		}
	}
	
	// rebuild the items used ProdcutInfo
	void RebuildItems()
	{
		for ( int i = 0; i < m_ProductData.Count; i++)
		{
			ProductInfo item = m_ProductData[i];
			
			// Each build instantiates fresh buttons and reuses none, so a second build would add a
			// second set.
			GameObject goItem = Resources.Load("UI/Normal/ItemBuyDiamondAndroid") as GameObject;			
			goItem = Instantiate(goItem) as GameObject;
			goItem.name = (i + 1).ToString();
			goItem.transform.parent = m_GridDiamond.transform;
			goItem.transform.localScale = Vector3.one;
			goItem.transform.localPosition = Vector3.zero;
			
			UILabel labelDiamond = goItem.transform.Find("Label").GetComponent<UILabel>();
			labelDiamond.text = "x" + ssUtil.FmtNum(int.Parse(item.Money));
				
			UILabel labelMoney = goItem.transform.Find("LabelQB").GetComponent<UILabel>();
			// Shows a localized buy label in place of a price.
			labelMoney.text = Localization.instance.Get("GameAndroidBuy_Buy");
			
			goItem.GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
		}
		
		m_GridDiamond.Reposition();
	}

	
	void OnBuyTrophy(GameObject sender)
	{
		// track
		SystemUtil.MTAButtonReport("buy_diamond_click");
		
		// Button names are 1-based positions, so name "1" selects the first product.
		int index = int.Parse(sender.name) - 1;
		string productId = m_ProductData[index].ProductId;
		string money = m_ProductData[index].Money;
		string itemDesc = m_ProductData[index].Description;
		
		ssLogger.Log("Buy Diamond: [MOL Cash] " + productId);
		
		ssMOLData.RequestPayMOLOrder(productId, money, itemDesc, 1);
	}
}

/*
 * On click, sends a fixed MOL order with product "0", money "1", a localized coupon description
 * and last argument 3; Init does nothing.
 */
using UnityEngine;

public class APMOLDirectProc : SimpMonoSingleton<APMOLDirectProc>
{		
 				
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
	}
	

	
	void OnBuy()
	{
		SystemUtil.MTAButtonReport("buy_diamond_click");
		
		string productId = "0";
		string money = "1";
		string itemDesc = Localization.instance.Get("MOL_Coupon_Description");
		
		ssMOLData.RequestPayMOLOrder(productId, money, itemDesc, 3);
	}
}

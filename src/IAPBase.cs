/*
 * Holds the product record, the product-list callback type and the abstract store base that each
 * store subclass extends. LoadIAPData reads a binary resource table once into a dictionary keyed
 * by lowercase product name. It also keeps an array snapshot of those same objects, which is what
 * callbacks receive. IAPDefault is a fallback store that refuses purchases.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductInfo
{
    public string Country;
    public string Currency;
    public string ProductId;
    public string Money;
    public string Price;
    public string Description;
    /// <summary>
    /// Shows whether the price is confirmed; stores that validate remotely start every product at
    /// false.
    /// </summary>
    public bool Valid;
    
}

public delegate void OnResponseProductInfo(ProductInfo[] productArray);

public abstract class IAPBase:MonoBehaviour
{
    //all product data
    protected Dictionary<string, ProductInfo> mProductDatas = new Dictionary<string, ProductInfo>();

    /// <summary>
    /// Stays null until the first LoadIAPData call, then holds the dictionary's values in their
    /// enumeration order.
    /// </summary>
    protected ProductInfo[] mProductDataArray;

    public abstract void BuyProduct(string productId);
    public abstract bool NeedInGamePurchasePage();

	public abstract bool IsAvaiable();

	public abstract string GetRechargeHint(int productIndex);

	public abstract string GetStoreNotAvialableHint();

    public virtual void Awake()
    {
        ssLogger.Log(GetType() + " Init");
    }


    protected void LoadIAPData(bool needValidProduct)
    {
        // Loading happens once per instance, so needValidProduct only takes effect on the first
        // call.
        if (null == mProductDataArray)
        {
            TextAsset binAsset = Resources.Load("LocalConfig/IapProductData") as TextAsset;
            SSRes.IapProductData[] pData = ResourceManager.GetTDRData<SSRes.IapProductData>(binAsset.bytes);
            if (pData.Length > 0)
            {
                for (int i = 0; i < pData.Length; i++)
                {
                    SSRes.IapProductData stProductData = pData[i];

                    string productIdentify = StringUtility.UTF8BytesToString(ref stProductData.szProductName).ToLower();
                    ProductInfo productInfo = new ProductInfo();
                    productInfo.ProductId = productIdentify;
                    productInfo.Money = stProductData.iMoney.ToString();
                    productInfo.Price = stProductData.iPrice.ToString();
                    productInfo.Description = StringUtility.UTF8BytesToString(ref stProductData.szProductDescription);
	        
                    productInfo.Valid = needValidProduct ? false : true;

                    mProductDatas[productIdentify] = productInfo;
                }       
            }

            // Built even when the table has no rows, which gives a zero-length array rather than
            // null.
            mProductDataArray = new ProductInfo[mProductDatas.Count];
            mProductDatas.Values.CopyTo(mProductDataArray, 0);

            Resources.UnloadAsset(binAsset);
        }
    }

    public virtual void RequestProductData(OnResponseProductInfo callback)
    {
        // Default store: products count as valid at once, and the callback runs synchronously.
        LoadIAPData(false);
        
        if (null != callback)
        {
            callback(mProductDataArray);
        }
    }
    
	protected string QKPurchaseID
	{
		get 
		{
			string payKey = string.Empty;
			if(ssGame.UseQuickLoginPay == true && LoginInfo.Instance.IsLogin())
			{
				// "D27" zero-pads the GUID to 27 digits, e.g. 42 gives "G_uid" followed by 25
				// zeros and "42"; otherwise the key is empty.
				payKey = "G_uid" + LoginInfo.Instance.GUID.ToString("D27");
			}
			return payKey;
		}
	}
}

public class IAPDefault : IAPBase
{
    public override void BuyProduct(string productId)
    {
        // Each purchase attempt shows the unsupported dialog after a 0.2-second delay.
        Invoke("ShowNotSupportDialog", 0.2f);
    }
    public override bool NeedInGamePurchasePage()
    {
        return true;
    }

    void ShowNotSupportDialog()
    {
        MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, null, null, "IAP Not Support On This Platform");
    }
    public override bool IsAvaiable()
    {
        return true;
    }

	public override string GetRechargeHint(int productIndex) 
	{
		// productIndex must be within mProductDataArray; the localized format receives the
		// product's Price and Money strings.
		string hint = string.Format(Localization.instance.Get("QB2Trophy"), mProductDataArray[productIndex].Price, mProductDataArray[productIndex].Money);
		return hint;
	}

	public override string GetStoreNotAvialableHint()
	{
		return Localization.instance.Get("SKStoreNotAvaiable");
	}
}

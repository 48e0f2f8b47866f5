/*
 * Builds a static product catalog per Android pay channel from a binary resource table, once per
 * process. It then offers that catalog either as a flat list per channel or grouped by country
 * within a channel. RequestGetDiamond is the completion callback that the web-payment flows hand
 * to the web view.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using SSRes;

public class ssAndroidPayData
{
	/// <summary>
	/// Stays null until LoadIAPData finds rows, and both getters read it, so loading must happen
	/// first.
	/// </summary>
	private static Dictionary<ENM_PAY_CHANNEL, List<ProductInfo>> ProductData;

    /// <summary>
    /// 加载商品表
    /// </summary>
    public static void LoadIAPData()
    {
        // If the table is empty, ProductData stays null, and the next call reads the resource
        // again.
        if(null == ProductData)
        {
            TextAsset binAsset = Resources.Load("LocalConfig/IapProductDataAndroid") as TextAsset;
            SSRes.IapProductDataAndroid[] data = ResourceManager.GetTDRData<SSRes.IapProductDataAndroid>(binAsset.bytes);
            if (data.Length > 0)
            {
                ProductData = new Dictionary<ENM_PAY_CHANNEL, List<ProductInfo>>();

                foreach (SSRes.IapProductDataAndroid stData in data)
                {
                    // The table stores the channel as an integer and casts it directly to the
                    // enum.
                    ENM_PAY_CHANNEL nChannel = (ENM_PAY_CHANNEL)stData.iPayChannel;
                    List<ProductInfo> cProductList;
                    if (!ProductData.ContainsKey(nChannel))
                    {
                        cProductList = new List<ProductInfo>();
                        ProductData[nChannel] = cProductList;
                    }
                    else
                        cProductList = ProductData[nChannel];


                    ProductInfo stInfo = new ProductInfo();
                    stInfo.Country = StringUtility.UTF8BytesToString(ref stData.szCountry);
                    stInfo.Currency = StringUtility.UTF8BytesToString(ref stData.szCurrency);
                    stInfo.ProductId = StringUtility.UTF8BytesToString(ref stData.szProductName);
                    stInfo.Money = stData.iMoney.ToString();
                    stInfo.Price = StringUtility.UTF8BytesToString(ref stData.szPrice);
                    stInfo.Description = StringUtility.UTF8BytesToString(ref stData.szProductDescription);
                    // Only products on the ENM_PAY_CHANNEL_TWTGA channel start unconfirmed; all
                    // others are marked valid.
                    stInfo.Valid = nChannel == ENM_PAY_CHANNEL.ENM_PAY_CHANNEL_TWTGA ? false : true;

                    // Within a channel, products keep the table's row order.
                    cProductList.Add(stInfo);
                }
            }

            Resources.UnloadAsset(binAsset);
        }
    }

	public static List<ProductInfo> GetProductData(ENM_PAY_CHANNEL payChannel)
    {
        List<ProductInfo> outData = null;
        if (ProductData.ContainsKey(payChannel))
        {
            // Returns the stored list itself, so changes the caller makes to it change the
            // catalog; a channel with no rows gives null.
            outData = ProductData[payChannel] ;
        }
        return outData;
    }

    /// <summary>
    /// Groups the channel's products by Country in list order, e.g. rows for US, US, DE give {"US":
    /// [a, b], "DE": [c]}; a new dictionary is built each call, but the ProductInfo objects are
    /// shared.
    /// </summary>
    public static Dictionary<string,List<ProductInfo>> GetDicProductData(ENM_PAY_CHANNEL payChannel)
    {
        Dictionary<string, List<ProductInfo>> outData = null;
        if (ProductData.ContainsKey(payChannel))
        {
            outData =new Dictionary<string,List<ProductInfo>>  ();
            List<ProductInfo> listProductInfo = GetProductData(payChannel);
            foreach (ProductInfo stProductInfo in listProductInfo)
            {
                string strCountry = stProductInfo.Country;
                List<ProductInfo> listInfo;
                if (!outData.ContainsKey(strCountry))
                {
                    listInfo = new List<ProductInfo>();
                    outData[strCountry] = listInfo;
                }
                else
                    listInfo = outData[strCountry];
                listInfo.Add(stProductInfo);
            }
        }
        return outData;
    }

    public static  void RequestGetDiamond()
	{
		// Used as the web view's callback, so the server balance is re-read after a web payment.
		ssPlayerInfo.RequestGetTrophy(true);
    }

}

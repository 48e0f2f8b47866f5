/*
 * Connects the shared store interface to an Android Java plugin through JNI. Product queries and
 * purchases go out as static Java calls, and results come back through the string-argument GW… and
 * on… methods of this component. mDataValid limits price loading to one successful round, and
 * mCallBack holds the requester until prices arrive. Each native request first shows a loading
 * overlay and arms a 15-second Invoke timer. The matching result handler or timeout later releases
 * the overlay, and each of the six purchase-result handlers cancels the order timer.
 */
using System;
using UnityEngine;

public class GoogleWallet : IAPBase
{
    /// <summary>
    /// JNI path of the Java class that every native call below resolves again with FindClass.
    /// </summary>
    private const string PluginManagerClass = "com/tencent/game/wrecklessracer/SSGamePluginManager";

    /// <summary>
    /// Callback of the pending product query; it is kept through timeouts so RetryGetProductData
    /// can reuse it, and cleared once prices are delivered.
    /// </summary>
    private OnResponseProductInfo mCallBack;
    private MenuPopUp mHintPopUp;
    /// <summary>
    /// Becomes true after the first non-empty price list is parsed; from then on queries are
    /// answered from mProductDataArray and later price responses are ignored.
    /// </summary>
    private bool mDataValid;

    public bool IsAvailable()
    {
        return GWIsAvaiable();
    }

    public override void Awake()
    {
        base.Awake();
        GWInit();
    }

    public override void RequestProductData(OnResponseProductInfo callback)
    {
        // Cached path: the callback runs synchronously with the already-validated array and no
        // native call is made.
        if (mDataValid)
        {
            if (null != callback)
            {
                callback(mProductDataArray);
            }
        }
        else
        {
            // This perf measurement is ended either by GWResponseValidProductData with 0 or by the
            // timeout check with -1.
            SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_QUERY_DIAMONDS);
            mCallBack = callback;
            // Passing true loads every product with Valid false, so only ids confirmed by the
            // native price list become valid.
            LoadIAPData(true);

            // Joins the product ids with '|', e.g. keys "a", "b", "c" give "a|b|c"; the keys were
            // lowercased by LoadIAPData.
            string productList = string.Empty;
            foreach (string productId in mProductDatas.Keys)
            {
                if (string.IsNullOrEmpty(productList))
                {
                    productList += productId;
                }
                else
                {
                    productList = productList + '|' + productId;
                }
            }

            MenuLoading.Create(Localization.instance.Get("StoreGetProductList"));
            // The timer is armed before the native call, so the response handler's CancelInvoke
            // has a timer to cancel.
            Invoke("GWRequestProductDataTimeOutCheck", 15f);
            GWRequestProductData(productList);
        }
    }

    public override void BuyProduct(string productId)
    {
        MenuLoading.Create(Localization.instance.Get("WGPayOrder"));
        GWPayWithProductId(productId);
        // This single timer covers only the first stage, because onOrderFinish cancels it and the
        // payment and delivery stages arm no new one.
        Invoke("GWOrderTimeOut", 15f);
    }

    public override bool NeedInGamePurchasePage()
    {
        return true;
    }

    public override bool IsAvaiable()
    {
        return GWIsAvaiable();
    }

    public override string GetStoreNotAvialableHint()
    {
        return Localization.instance.Get("GPNotAvailable");
    }

    public override string GetRechargeHint(int productIndex)
    {
        // This store supplies no recharge hint text.
        return null;
    }

    /// <summary>
    /// Expects "id_price" entries joined by '|', e.g. "gold1_0.99|gold2_1.99" sets Price to "0.99"
    /// and "1.99" and marks both valid; entries that do not split into exactly two fields are
    /// skipped.
    /// </summary>
    void GWResponseValidProductData(string dataList)
    {
        // An empty list returns before CancelInvoke, so the pending timeout check later reports
        // the query as failed.
        if (dataList.Equals(string.Empty))
        {
            return;
        }

        if (mDataValid)
        {
            return;
        }

        CancelInvoke("GWRequestProductDataTimeOutCheck");
        MenuLoading.ReleaseObject();
        ssLogger.Log("GWResponseValidProductData data list = " + dataList);

        string[] products = dataList.Split('|');
        foreach (string product in products)
        {
            string[] fields = product.Split('_');
            if (fields.Length == 2)
            {
                // The id is read with the indexer, so it must match a key loaded by LoadIAPData.
                ProductInfo productInfo = mProductDatas[fields[0]];
                // ProductInfo is a class, so this edit also shows in mProductDataArray, which
                // holds the same objects.
                productInfo.Price = fields[1];
                productInfo.Valid = true;
                ssLogger.Log("product identify : " + fields[0] + " product price = " + fields[1]);
            }
        }

        mDataValid = true;
        if (null != mCallBack)
        {
            mCallBack(mProductDataArray);
        }
        mCallBack = null;

        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_QUERY_DIAMONDS, products.Length > 0 ? 0 : -1);
    }

    /// <summary>
    /// First success stage: the loading text moves on from WGPayOrder to WGPayPayment.
    /// </summary>
    void onOrderFinish()
    {
        CancelInvoke("GWOrderTimeOut");
        SystemUtil.MTAButtonReport("buy_diamond_order_success");
        MenuLoading.ReleaseObject();
        MenuLoading.Create(Localization.instance.Get("WGPayPayment"));
    }

    void onOrderFailue(string errorMessage)
    {
        CancelInvoke("GWOrderTimeOut");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, -1);
        ssLogger.LogWarning("onOrderFailue: " + errorMessage);
        MenuLoading.ReleaseObject();
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, Localization.instance.Get("WGPayOrderFailue"));
    }

    /// <summary>
    /// Second success stage: the loading text moves on to WGPayDistributeGoods, and the
    /// first-purchase flag is cleared.
    /// </summary>
    void onIAPPayFinish()
    {
        CancelInvoke("GWOrderTimeOut");
        SystemUtil.MTAButtonReport("buy_diamond_pay_success");
        MenuLoading.ReleaseObject();
        MenuLoading.Create(Localization.instance.Get("WGPayDistributeGoods"));
        ssPlayerInfo.Instance.isFirstPurchase = false;
    }

    void onIAPPayFailue(string errorcode)
    {
        CancelInvoke("GWOrderTimeOut");
        SystemUtil.MTAButtonReport("buy_diamond_pay_failure");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, -1);
        ssLogger.LogWarning("GoogleWallet_onIAPPayFailue");
        MenuLoading.ReleaseObject();
        // errorcode must be integer text, because int.Parse throws on anything else.
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, getErrorMessage(int.Parse(errorcode)));
    }

    string getErrorMessage(int code)
    {
        // Default text appends the code, e.g. code 7 gives the WGPayPaymentFailue text followed by
        // "(7)"; the four cases below replace it with specific texts.
        string message = Localization.instance.Get("WGPayPaymentFailue") + "(" + code + ")";
        switch (code)
        {
            case -1005:
                message = Localization.instance.Get("GPUserCancel");
                break;
            case 100001:
                message = Localization.instance.Get("GPLoginExpiry");
                break;
            case 100002:
                message = Localization.instance.Get("GPIAPFailQuery");
                break;
            case 100003:
                message = Localization.instance.Get("GPIAPItemOwned");
                break;
        }
        return message;
    }

    void onDistributeGoodsFailue(string errorMessage)
    {
        CancelInvoke("GWOrderTimeOut");
        SystemUtil.MTAButtonReport("buy_diamond_failure");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, -1);
        ssLogger.LogWarning("onDistributeGoodsFailue: " + errorMessage);

        // The payload is comma-separated with the code first; if that field is not an integer,
        // TryParse sets errorCode to 0, not -12345.
        string[] fields = errorMessage.Split(',');
        int errorCode = -12345;
        int.TryParse(fields[0], out errorCode);

        MenuLoading.ReleaseObject();
        string hint = Localization.instance.Get("WGPayRetryDistributeGoods");
        if (errorCode == 10001)
        {
            // Only code 10001 offers a Yes/No choice, whose yes handler name is
            // RestoreFailueDistributeGoods on this object.
            MenuPopUp.Create(MenuPopUp.eStyle.YesNo, gameObject, "RestoreFailueDistributeGoods", string.Empty, hint);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, hint);
        }
    }

    void onDistributeGoodsFinish()
    {
        CancelInvoke("GWOrderTimeOut");
        SystemUtil.MTAButtonReport("buy_diamond_success");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, 0);
        MenuLoading.ReleaseObject();
        // Final stage: the balance is refreshed from the server instead of being added locally.
        ssPlayerInfo.RequestGetTrophy(true);
        ssPlayerInfo.Instance.isFirstPurchase = false;
    }

    /// <summary>
    /// Runs 15 seconds after a query and does nothing if prices already arrived; a Retry/Cancel
    /// popup appears only when the plugin reports support.
    /// </summary>
    void GWRequestProductDataTimeOutCheck()
    {
        if (!mDataValid)
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_QUERY_DIAMONDS, -1);
            MenuLoading.ReleaseObject();
            if (IsAvailable())
            {
                MenuPopUp.Create(MenuPopUp.eStyle.RetryCancel, gameObject, "RetryGetProductData", "CloseIAPPage", Localization.instance.Get("StoreGetProductListTimeOut"));
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, string.Empty, string.Empty, Localization.instance.Get("StoreGetProductListFailure"));
            }
        }
    }

    /// <summary>
    /// Fires only if no purchase-result handler cancelled it within 15 seconds of BuyProduct.
    /// </summary>
    void GWOrderTimeOut()
    {
        MenuLoading.ReleaseObject();
        MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, string.Empty, string.Empty, Localization.instance.Get("WGPayOrderFailue"));
    }

    void CloseIAPPage()
    {
        if (null != MenuShopGold.Instance)
        {
            MenuShopGold.Instance.SendMessage("OnExit");
        }
    }

    void RetryGetProductData()
    {
        // mDataValid is still false here, so this takes the query path again and arms a fresh
        // timer.
        RequestProductData(mCallBack);
    }

    public static bool GWIsAvaiable()
    {
        IntPtr pluginClass = AndroidJNI.FindClass(PluginManagerClass);
        // "()Z" is the JNI signature of a static method with no arguments that returns a boolean.
        IntPtr methodId = AndroidJNI.GetStaticMethodID(pluginClass, "GetIsSupportGoogleWallet", "()Z");
        jvalue[] args = new jvalue[0];
        return AndroidJNI.CallStaticBooleanMethod(pluginClass, methodId, args);
    }

    public static void GWInit()
    {
    }

    public static void GWRequestProductData(string productList)
    {
        IntPtr pluginClass = AndroidJNI.FindClass(PluginManagerClass);
        IntPtr methodId = AndroidJNI.GetStaticMethodID(pluginClass, "getSkuDetails", "(Ljava/lang/String;)V");
        jvalue[] args = new jvalue[1];
        // The whole joined id list goes to Java as one string argument.
        args[0].l = AndroidJNI.NewStringUTF(productList);
        AndroidJNI.CallStaticVoidMethod(pluginClass, methodId, args);
    }

    public void GWPayWithProductId(string pid)
    {
        WGPlatform.AuthRet authRet = LoginInfo.Instance.GetAuthRet();
        string payPf = authRet.GetPayPf();
        string pfKey = authRet.pf_key;

        IntPtr pluginClass = AndroidJNI.FindClass(PluginManagerClass);
        // The six strings must follow this signature order: money amount, open id, pay token, pay
        // pf, pf key and product id.
        IntPtr methodId = AndroidJNI.GetStaticMethodID(pluginClass, "launchGooglePlay", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] args = new jvalue[6];
        // pid must be a key in mProductDatas, and its Money string is the amount sent.
        args[0].l = AndroidJNI.NewStringUTF(mProductDatas[pid].Money.ToString());
        args[1].l = AndroidJNI.NewStringUTF(authRet.open_id);
        args[2].l = AndroidJNI.NewStringUTF(authRet.GetPayToken());
        args[3].l = AndroidJNI.NewStringUTF(payPf);
        args[4].l = AndroidJNI.NewStringUTF(pfKey);
        args[5].l = AndroidJNI.NewStringUTF(pid);
        AndroidJNI.CallStaticVoidMethod(pluginClass, methodId, args);
    }
}

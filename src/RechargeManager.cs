/// <summary>
/// Lazily created singleton that forwards every store query and purchase to a single IAPBase
/// component. Init must run first: when no "IAPManager" object exists, it creates one that persists
/// across scene loads, attaches a GoogleWallet component and stores it in mIAPBase. Each forwarding
/// method below relies on that stored component.
/// </summary>
public class RechargeManager
{
    static private RechargeManager sInstance = null;
    private IAPBase mIAPBase = null;
    static public RechargeManager Instance
    {
        get
        {
            // Creation is not locked, so the instance is meant to be reached from a single thread.
            if (null == sInstance)
                sInstance = new RechargeManager();
            return sInstance;
        }
    }

    public int AndoridPayType;

    public void Init()
    {
        UnityEngine.GameObject iapObj = UnityEngine.GameObject.Find("IAPManager");
        if (null == iapObj)
        {
            iapObj = new UnityEngine.GameObject("IAPManager");
            UnityEngine.GameObject.DontDestroyOnLoad(iapObj);
            mIAPBase = iapObj.AddComponent<GoogleWallet>();
        }
    }

    public void RequestProductData(OnResponseProductInfo callback)
    {
        mIAPBase.RequestProductData(callback);
    }

    public void BuyProduct(string productId)
    {
        mIAPBase.BuyProduct(productId);
    }

    public bool NeedInGamePurchasePage()
    {
        return mIAPBase.NeedInGamePurchasePage();
    }

    public bool IsAvaiable()
    {
        return mIAPBase.IsAvaiable();
    }

    public string GetRechargeHint(int productIndex)
    {
        return mIAPBase.GetRechargeHint(productIndex);
    }

    public string GetStoreNotAvialableHint()
    {
        return mIAPBase.GetStoreNotAvialableHint();
    }
}

/// <summary>
/// A bool kept encoded in memory (as 0 or 1 XORed with a key); a read that fails the check copy,
/// or finds neither 0 nor 1, reports a crack.
/// </summary>
public class BoolCrypto : CryptoBase
{
    private int mKey;
    private int mData;
    private int mCheckKey;
    private int mCheck;

    public BoolCrypto() : this(false)
    {
    }

    public BoolCrypto(bool value)
    {
        Value = value;
    }

    public bool Value
    {
        get
        {
            int value = mData ^ mKey;
            if ((mCheck ^ mCheckKey) != value || (value != 0 && value != 1))
            {
                OnCrack();
            }
            return value != 0;
        }
        set
        {
            mKey = NewKey();
            mCheckKey = NewKey();
            mData = (value ? 1 : 0) ^ mKey;
            mCheck = (value ? 1 : 0) ^ mCheckKey;
        }
    }
}

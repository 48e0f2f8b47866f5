/// <summary>
/// An int kept encoded in memory; a read that fails the check copy reports a crack.
/// </summary>
public class IntCrypto : CryptoBase
{
    private int mKey;
    private int mData;
    private int mCheckKey;
    private int mCheck;

    public IntCrypto() : this(0)
    {
    }

    public IntCrypto(int value)
    {
        Value = value;
    }

    public int Value
    {
        get
        {
            int value = mData ^ mKey;
            if ((mCheck ^ mCheckKey) != value)
            {
                OnCrack();
            }
            return value;
        }
        set
        {
            mKey = NewKey();
            mCheckKey = NewKey();
            mData = value ^ mKey;
            mCheck = value ^ mCheckKey;
        }
    }
}

/// <summary>
/// A long kept encoded in memory; a read that fails the check copy reports a crack.
/// </summary>
public class LongCrypto : CryptoBase
{
    private long mKey;
    private long mData;
    private long mCheckKey;
    private long mCheck;

    public LongCrypto() : this(0)
    {
    }

    public LongCrypto(long value)
    {
        Value = value;
    }

    public long Value
    {
        get
        {
            long value = mData ^ mKey;
            if ((mCheck ^ mCheckKey) != value)
            {
                OnCrack();
            }
            return value;
        }
        set
        {
            mKey = NewLongKey();
            mCheckKey = NewLongKey();
            mData = value ^ mKey;
            mCheck = value ^ mCheckKey;
        }
    }
}

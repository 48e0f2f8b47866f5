using System;

/// <summary>
/// A float kept encoded in memory (its bit pattern XORed with a key); a read that fails the check
/// copy reports a crack.
/// </summary>
public class FloatCrypto : CryptoBase
{
    private int mKey;
    private int mData;
    private int mCheckKey;
    private int mCheck;

    public FloatCrypto() : this(0f)
    {
    }

    public FloatCrypto(float value)
    {
        Value = value;
    }

    public float Value
    {
        get
        {
            int bits = mData ^ mKey;
            if ((mCheck ^ mCheckKey) != bits)
            {
                OnCrack();
            }
            return BitConverter.Int32BitsToSingle(bits);
        }
        set
        {
            int bits = BitConverter.SingleToInt32Bits(value);
            mKey = NewKey();
            mCheckKey = NewKey();
            mData = bits ^ mKey;
            mCheck = bits ^ mCheckKey;
        }
    }
}

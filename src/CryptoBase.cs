using System;

/// <summary>
/// Base of the memory-guarded value wrappers (IntCrypto, FloatCrypto, BoolCrypto, LongCrypto).
/// Each wrapper keeps its value XORed with a random key drawn anew on every write, plus a check
/// copy under a second key. A read whose two copies disagree means the memory was changed from
/// outside: crackHandler is called (ssGame sets it) and the read still returns the main copy.
/// </summary>
public class CryptoBase
{
    public static CrackHandler crackHandler = null;

    private static Random mRandom = new Random();

    protected static int NewKey()
    {
        return mRandom.Next(int.MinValue, int.MaxValue);
    }

    protected static long NewLongKey()
    {
        return ((long)NewKey() << 32) ^ (uint)NewKey();
    }

    protected static void OnCrack()
    {
        if (crackHandler != null)
        {
            crackHandler();
        }
    }
}

using UnityEngine;

/// <summary>
/// One download started by ResourceManager.RequestWWW, handed to its done or failed delegate.
/// The downloaded bytes stay readable through RetainAsBytes after Release frees the request.
/// </summary>
public class WWWRequestHandle
{
    private WWW mWWW;
    private string mUrl;
    private string mError = null;
    private byte[] mBytes = null;
    internal ResManagerEventDelegate onDone;
    internal ResManagerEventDelegate onFailed;

    internal WWWRequestHandle(string url, ThreadPriority priority)
    {
        mUrl = url;
        mWWW = new WWW(url);
        mWWW.threadPriority = priority;
    }

    public string url { get { return mUrl; } }
    public string error { get { return mError; } }

    internal bool isDone { get { return mWWW == null || mWWW.isDone; } }

    /// <summary>
    /// Takes the result off the finished request: true when it succeeded.
    /// </summary>
    internal bool Finish()
    {
        if (mWWW != null)
        {
            mError = mWWW.error;
            if (string.IsNullOrEmpty(mError))
            {
                mBytes = mWWW.bytes;
            }
        }
        return string.IsNullOrEmpty(mError);
    }

    public byte[] RetainAsBytes()
    {
        return (mBytes != null) ? mBytes : new byte[0];
    }

    public void Release()
    {
        if (mWWW != null)
        {
            mWWW.Dispose();
            mWWW = null;
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using tsf4g_tdr_csharp;

/// <summary>
/// Runs downloads (pumped by ssGame.Update) and reads the TDR config tables.
/// </summary>
public class ResourceManager
{
    public enum EType
    {
        audioclip,
    }

    private static ResourceManager mInstance = null;
    public static ResourceManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ResourceManager();
            }
            return mInstance;
        }
    }

    private List<WWWRequestHandle> mRequests = new List<WWWRequestHandle>();

    /// <summary>
    /// Starts downloading url; onDone or onFailed gets the handle from a later Update. Callers
    /// pass version -1: no cached copy, always a fresh download.
    /// </summary>
    public WWWRequestHandle RequestWWW(string url, ResManagerEventDelegate onDone, ResManagerEventDelegate onFailed, ThreadPriority priority, int version)
    {
        WWWRequestHandle handle = new WWWRequestHandle(url, priority);
        handle.onDone = onDone;
        handle.onFailed = onFailed;
        mRequests.Add(handle);
        return handle;
    }

    public void Update()
    {
        // Delegates may start new requests; those are checked from the next Update.
        List<WWWRequestHandle> finished = new List<WWWRequestHandle>();
        foreach (WWWRequestHandle handle in mRequests)
        {
            if (handle.isDone)
            {
                finished.Add(handle);
            }
        }
        foreach (WWWRequestHandle handle in finished)
        {
            mRequests.Remove(handle);
            ResManagerEventDelegate callback = handle.Finish() ? handle.onDone : handle.onFailed;
            if (callback != null)
            {
                callback(handle);
            }
        }
    }

    /// <summary>
    /// Nothing is loaded or cached through this manager but downloads, so there is no resource of
    /// a type to let go of.
    /// </summary>
    public void ReleaseResOf(EType type)
    {
    }

    /// <summary>
    /// Reads a table: a big-endian uint32 row count, then the rows. An empty, missing or cut
    /// short table gives no rows.
    /// </summary>
    public static T[] GetTDRData<T>(byte[] data) where T : SSRes.tsf4g_csharp_interface, new()
    {
        if (data == null || data.Length < 4)
        {
            return new T[0];
        }

        TdrReadBuf buf = new TdrReadBuf(ref data, data.Length);
        uint count = 0;
        if (buf.readUInt32(ref count) != TdrError.ErrorType.TDR_NO_ERROR || count > (uint)(data.Length - 4))
        {
            return new T[0];
        }

        T[] rows = new T[count];
        for (uint i = 0; i < count; i++)
        {
            T row = new T();
            if (row.construct() != TdrError.ErrorType.TDR_NO_ERROR || row.unpack(ref buf, 0) != TdrError.ErrorType.TDR_NO_ERROR)
            {
                return new T[0];
            }
            rows[i] = row;
        }
        return rows;
    }
}

/*
 * Fetches images by URL with an on-disk cache named by the MD5 of the URL. GetTextureByURL returns
 * a texture at once when the cached file exists; otherwise it returns null and starts a download,
 * storing the caller's callback in a static map. The completion handler saves the bytes to the
 * cache and reports success, while the error handler drops the map entry and reports failure.
 */
using UnityEngine;
using System.Collections.Generic;

public class ssLoadNetImage
{
    private static Dictionary<string, DelegateDownloadFinishCallBack> m_URLCallback = new Dictionary<string, DelegateDownloadFinishCallBack>();

    public static Texture2D GetTextureByURL(string url, DelegateDownloadFinishCallBack callback)
    {
        byte[] rawData = null;
        Texture2D icon = null;

        string fileName = Utility.MD5(url);
        rawData = Utility.ReadFile("NetImage", fileName);
        if (null != rawData)
        {
            icon = Utility.RetainTexture(ref rawData);
        }
        else if (!m_URLCallback.ContainsKey(url))
        {
            m_URLCallback[url] = callback;
            ResourceManager.Instance.RequestWWW(url, DownloadImageComplete, DownloadImageError, UnityEngine.ThreadPriority.Normal, -1);
        }
        return icon;
    }

    private static void DownloadImageComplete(WWWRequestHandle handler)
    {
        string url = handler.url;
        byte[] rawData = handler.RetainAsBytes();
        string fileName = Utility.MD5(url);
        Utility.SaveFile("NetImage", fileName, rawData);

        DelegateDownloadFinishCallBack callback = m_URLCallback[url];
        if (callback != null)
        {
            callback(true, url);
        }
    }

    private static void DownloadImageError(WWWRequestHandle handler)
    {
        string url = handler.url;
        DelegateDownloadFinishCallBack callback = m_URLCallback[url];
        // Removing the entry lets a later GetTextureByURL call for this URL start a new download.
        m_URLCallback.Remove(url);
        if (callback != null)
        {
            callback(false, url);
        }
    }

    public delegate void DelegateDownloadFinishCallBack(bool isSuccess, string url);
}

/*
 * Declares callbacks for texture download results, resource request events and arrays of parsed
 * resource records. For texture results, url defaults to null and id to 0.
 */
using UnityEngine;

public delegate void OnFinishDownloadTexture(bool bSuccess, Texture2D texture, string url = null, uint id = 0);


public delegate void ResManagerEventDelegate(WWWRequestHandle handler);

public delegate void TDRResLoadDelegate<T>(T[] parsedDataArray) where T : SSRes.tsf4g_csharp_interface, new();

/*
 * Loads portrait textures for players and for star-race entries by checking an in-memory cache
 * keyed by URL, then a copy on disk, and only then requesting a download through ResourceManager.
 * A request that must download first records an id-to-URL mapping and parks the target UITexture
 * in a pending list. The download callbacks decode the bytes, save them to disk and cache the
 * texture. They then map the URL back to an id and fill every parked UITexture waiting under that
 * id. Player and star data live in parallel sets of collections, and ReleaseAllTextures clears
 * both sets together.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ssNetTextureMgr
{
	/// <summary>
	/// Maps a player id to the URL, with its size suffix, last requested for it; GetIDByURL
	/// searches this map in reverse.
	/// </summary>
	protected Dictionary<uint, string>    mPlayerURLs		= new Dictionary<uint, string>();
	protected Dictionary<string, Texture2D> mNetTextures	= new Dictionary<string, Texture2D>();
	/// <summary>
	/// UITextures waiting for a download, keyed by player id; the comparer lets one id hold several
	/// entries.
	/// </summary>
	private SortedList<uint, UITexture> m_RefTextures = new SortedList<uint, UITexture>(new comparer<uint>());

	protected Dictionary<uint, string>   mStarURLs = new Dictionary<uint, string>();
	protected Dictionary<string, Texture2D> mStarTextures=new Dictionary<string, Texture2D>();
	private SortedList<uint, UITexture> m_StarRefTextures = new SortedList<uint, UITexture>(new comparer<uint>());

	public ssNetTextureMgr()
	{

	}

	public static ssNetTextureMgr Instance
	{
		get { return ssGame.NetTextureMgr; }
	}

	/// <summary>
	/// Linear scan that returns the first id whose URL matches exactly, or 0 when none matches.
	/// </summary>
	public uint GetIDByURL(string url)
	{
		foreach (KeyValuePair<uint, string> pair in mPlayerURLs) {
			if (pair.Value.CompareTo(url) == 0) {
				return pair.Key;
			}
		}

		return 0;
	}

	/// <summary>
	/// Toggling enabled off and on makes the widget redraw with its new texture; this repeats after
	/// one second, and the null check covers a widget destroyed during the wait.
	/// </summary>
	static IEnumerator ShowTextureCo(UITexture tex)
	{
		tex.enabled = false;
		tex.enabled = true;
		yield return new WaitForSeconds(1.0f);
		if (tex != null)
		{
			tex.enabled = false;
			tex.enabled = true;
		}
	}

	public static void ShowTexture(UITexture tex)
	{
		// Outside game mode the refresh happens once, immediately, without a coroutine.
		if (ssGame.Instance.InGameMode)
			ssGame.Instance.StartCoroutine(ShowTextureCo(tex));
		else
		{
			tex.enabled = false;
			tex.enabled = true;
		}
	}

	public void GetPortraitByUrl(string url, uint id, ref UITexture tex, bool inGame=false)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		// Takes the text after the last '/' as the disk-cache filename, before any size suffix is
		// added.
		int dotIndex = url.LastIndexOf('/', url.Length - 1);
		string filename = url.Substring(dotIndex + 1, url.Length - dotIndex - 1);

		string picSize = string.Empty;
		// Off LAN, or with system plus graphics memory of 256 MB or less, the smaller picture size
		// is requested; Facebook and other platforms get no suffix.
		if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork ||
			(SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize) <= 256)
		{
			switch (WGPlatform.LastSelectedPlat)
			{
			case WGPlatform.ePlat.QQPLATID:
				picSize = "/40";
				break;
			case WGPlatform.ePlat.WXPLATID:
				picSize = "/46";
				break;
			case WGPlatform.ePlat.FBPLATID:
			default:
				break;
			}

		}
		else
		{
			switch (WGPlatform.LastSelectedPlat)
			{
			case WGPlatform.ePlat.QQPLATID:
				picSize = "/100";
				break;
			case WGPlatform.ePlat.WXPLATID:
				picSize = "/96";
				break;
			case WGPlatform.ePlat.FBPLATID:
			default:
				break;
			}
		}

		// The suffix becomes part of the cache key. Example: on QQ over LAN with enough memory,
		// .../abc becomes .../abc/100.
		url += picSize;

        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
        {
            //FB头像地址有些是http，有些是https， 统一为http
            url = url.Replace("https://", "http://");

            // Facebook files are named by the MD5 of the URL with its query string removed.
            dotIndex = url.LastIndexOf('?');
            filename = dotIndex == -1 ? url : url.Substring(0, dotIndex);
			filename = Utility.MD5(filename);
        } 


		if (mNetTextures.ContainsKey(url))
		{
			tex.mainTexture = mNetTextures[url];
			ShowTexture(tex);
			return;
		}
		


		byte[] data = null;
		// A disk copy is used only if fresh enough: under 5 days old off LAN, with a stricter age
		// check on LAN; inGame accepts any existing copy.
		if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			if (Utility.GetFileWriteAge("Pic", filename).Days < 5 || inGame)
			{
				data = Utility.ReadFile("Pic", filename);
			}
		}
		else
		{
			if (Utility.GetFileWriteAge("Pic", filename).Hours < 1 || inGame)
			{
				data = Utility.ReadFile("Pic", filename);
			}
		}

		if (data != null)
		{
			Texture2D t = RetainTexture(ref data);
			tex.mainTexture = t;
			ShowTexture(tex);
			// Only positive ids are mapped here; the texture is cached by URL either way.
			if (id>0)
			{
				mPlayerURLs[id] = url;
			}
			mNetTextures[url] = t;
		}
		else
		{
			// The download callbacks find waiting widgets through this id-to-URL mapping, so both
			// entries must be stored before the request is sent.
			mPlayerURLs[id] = url;
			m_RefTextures[id] = tex;
			ResourceManager.Instance.RequestWWW(url, DownloadByID, DownloadByIDError,ThreadPriority.Normal,-1);
		}		

	}

	public void GetPortraitByID(uint id,ref UITexture tex,bool inGame=false)
	{
		if (!ssFriendData.m_PotraitURL.ContainsKey(id))
		{
			ssLogger.Log("获取头像依赖列表中头像URL！");
			return;
		}
		
		string url = ssFriendData.m_PotraitURL[id];
		GetPortraitByUrl(url, id, ref tex, inGame);
	}

	/// <summary>
	/// Tries the GIF decoder first, then the BMP parser when the data starts with the 'BM'
	/// signature, then Texture2D.LoadImage; returns null if every decoder fails.
	/// </summary>
	private Texture2D RetainTexture(ref byte[] data)
	{
		Texture2D tex = GIFDecoder.Decode(data);
		if (tex==null)
		{
			if (data[0]==0x42 &&data[1] ==0x4D)
			{
				tex = BmpParser.ParseBmpDataToTexture2D(data);
			}
			else
			{
				// LoadImage replaces the 4x4 placeholder size with the image's own size.
				Texture2D _tex = new Texture2D(4,4, TextureFormat.RGB24, false);
				if (_tex.LoadImage(data))
				{
					tex = _tex;
				}

				_tex.name = "Net Texture";
			}
		}

		return tex;
	}

	private void DownloadByID(WWWRequestHandle handler)
	{
		// If the URL is already cached, the bytes are discarded, but the handle is still released
		// below.
		if (!mNetTextures.ContainsKey(handler.url))
		{
			byte[] data = handler.RetainAsBytes();

			Texture2D t = RetainTexture(ref data);
			string url = handler.url;

			String filename;
			int dotIndex = url.LastIndexOf('/', url.Length - 1);
			string fileUrl = url.Substring(dotIndex, url.Length - dotIndex);
            if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
            {
                dotIndex = url.LastIndexOf('/', url.Length - (fileUrl.Length + 1));
                filename = url.Substring(dotIndex + 1, url.Length - dotIndex - (fileUrl.Length + 1));
            } 
			else
			{
					dotIndex = url.LastIndexOf('?');
					filename = dotIndex == -1 ? url : url.Substring(0, dotIndex);
					filename = Utility.MD5(filename);
			}

			Utility.SaveFile("/Pic", filename, data);

			mNetTextures[handler.url] = t;

			// Waiting widgets are matched through the id this URL was stored under.
			UInt32 playerId = GetIDByURL(handler.url);
			foreach (KeyValuePair<uint, UITexture> pair in m_RefTextures)
			{
				if (pair.Key == playerId && pair.Value != null)
				{
					pair.Value.mainTexture = t;
					pair.Value.enabled = false;
					pair.Value.enabled = true;
				}
			}

			// The index advances only when nothing is removed, because RemoveAt shifts the later
			// entries down.
			int i = 0;
			while (i < m_RefTextures.Count)
			{
				if (m_RefTextures.Keys[i]==playerId)
				{
					m_RefTextures.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}
		}

		handler.Release();
    }
	
	/// <summary>
	/// On failure, waiting widgets are refreshed without a new texture and removed from the pending
	/// list.
	/// </summary>
	private void DownloadByIDError(WWWRequestHandle handler)
	{
		UInt32 playerId = GetIDByURL(handler.url);
		int i=0;
		while (i < m_RefTextures.Count)
		{
			if (m_RefTextures.Keys[i]==playerId)
			{
				UITexture tex=m_RefTextures.Values[i];
				if (tex!=null)
				{
					tex.enabled=false;
					tex.enabled=true;
				}
				m_RefTextures.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}

		handler.Release();
	}

	/// <summary>
	/// Clears the caches and pending lists for both players and stars; textures already assigned to
	/// widgets are left in place.
	/// </summary>
	public void ReleaseAllTextures()
	{
		this.mPlayerURLs.Clear();
		this.mNetTextures.Clear();
		this.m_RefTextures.Clear();

		this.mStarURLs.Clear();
		this.mStarTextures.Clear();
		this.m_StarRefTextures.Clear();
	}

	/// <summary>
	/// Follows the same cache, disk and download order as GetPortraitByUrl, keyed by
	/// ssStarRaceData.GetURLKey; the disk copy is used whatever its age, and the URL gets no size
	/// suffix.
	/// </summary>
	public void GetStarPortrait(ushort id, ssStarRaceData.PicType type, ref UITexture tex)
	{
		uint urlkey = ssStarRaceData.GetURLKey(id, type);
		if (!ssStarRaceData.m_StarPortraitURL.ContainsKey(urlkey))
		{
			ssLogger.Log("Need to Get Star PorURL！");
			return;
		}

		string url = ssStarRaceData.m_StarPortraitURL[urlkey];
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		int dotIndex = url.LastIndexOf('/', url.Length - 1);
		string filename = url.Substring(dotIndex + 1);

		if (mStarTextures.ContainsKey(url))
		{
			tex.mainTexture = mStarTextures[url];
			ShowTexture(tex);
			return;
		}

		byte[] data = null;

		data = Utility.ReadFile("StarRacePic", filename);
		if (data != null)
		{
			Texture2D t = RetainTexture(ref data);
			tex.mainTexture = t;
			ShowTexture(tex);
			if (id > 0)
			{
				mStarURLs[urlkey] = url;
			}
			mStarTextures[url] = t;
		}
		else
		{
			mStarURLs[urlkey] = url;
			m_StarRefTextures[urlkey] = tex;
			ResourceManager.Instance.RequestWWW(url, DownloadStarByKey, DownloadStarByKeyError, ThreadPriority.Normal, -1);
		}
	}

	/// <summary>
	/// Reverse lookup over mStarURLs; returns 0 when no key matches.
	/// </summary>
	uint GetStarKeyByURL(string url)
	{
		foreach (KeyValuePair<uint, string> pair in mStarURLs)
		{
			if (pair.Value.CompareTo(url) == 0)
			{
				return pair.Key;
			}
		}

		return 0;
	}

	/// <summary>
	/// Mirrors DownloadByID, but always names the file by the last URL segment and saves it under
	/// StarRacePic.
	/// </summary>
	private void DownloadStarByKey(WWWRequestHandle handler)
	{
		if (!mStarTextures.ContainsKey(handler.url))
		{
			byte[] data = handler.RetainAsBytes();

			Texture2D t = RetainTexture(ref data);
			string url = handler.url;

			int dotIndex = url.LastIndexOf('/', url.Length - 1);
			string filename = url.Substring(dotIndex + 1);
			Utility.SaveFile("/StarRacePic", filename, data);

			mStarTextures[handler.url] = t;

			UInt32 playerId = GetStarKeyByURL(handler.url);
			foreach (KeyValuePair<uint, UITexture> pair in m_StarRefTextures)
			{
				if (pair.Key == playerId && pair.Value != null)
				{
					pair.Value.mainTexture = t;
					pair.Value.enabled = false;
					pair.Value.enabled = true;
				}
			}

			int i = 0;
			while (i < m_StarRefTextures.Count)
			{
				if (m_StarRefTextures.Keys[i] == playerId)
				{
					m_StarRefTextures.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}
		}

		handler.Release();
	}

	private void DownloadStarByKeyError(WWWRequestHandle handler)
	{
		UInt32 playerId = GetStarKeyByURL(handler.url);
		int i = 0;
		while (i < m_StarRefTextures.Count)
		{
			if (m_StarRefTextures.Keys[i] == playerId)
			{
				UITexture tex = m_StarRefTextures.Values[i];
				if (tex != null)
				{
					tex.enabled = false;
					tex.enabled = true;
				}
				m_StarRefTextures.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}

		handler.Release();
	}
	/// <summary>
	/// Because Compare never returns 0, SortedList never finds an existing key, so each indexer
	/// assignment inserts a new entry, and entries can only be removed by index.
	/// </summary>
	class comparer<K> : IComparer<K>
	{
		public int Compare(K x, K y)
		{
			return 1;//不为0则可。否则会认为是相同的关键字
		}
	} 
}

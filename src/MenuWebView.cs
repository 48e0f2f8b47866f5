/*
 * Queues web page requests and shows them one at a time. ShowURL enqueues a page, and a page opens
 * only when none is showing. CloseWebView hides the view, runs the shown page's callback, then
 * opens the next queued page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuWebView : MenuComponent<MenuWebView>
{
	public UISlicedSprite  m_WebViewBG;

	#region ShowPara
	public class ShowPara
	{
		public string murl ;
		public callback mcallback ;
		public ShowPara(string url, callback _callback)
		{
			murl = url ;
			mcallback = _callback;
		}
	}
	#endregion

	public delegate void callback();
	/// <summary>
	/// The page now showing; CloseWebView reads its callback, so a page must have been shown before
	/// a close.
	/// </summary>
	private ShowPara m_showPara ;
	/// <summary>
	/// True from _Show until CloseWebView, and blocks dequeuing while set.
	/// </summary>
	private bool msThisShow = false;
	private Queue<ShowPara> m_ShowParaQueue = new Queue<ShowPara>();

	public override void RebuildWidget() { }
	
	void Awake()
	{
		gameObject.name = this.GetType().ToString ();
		// Integer math: a 1280x720 screen gives a scale of 990 by 570.
		m_WebViewBG.transform.localScale = new Vector3(Screen.width * 3/4 + 30, Screen.height * 3/4 +30,1);
	}

	void _PushQueue( string url, callback _callback )
	{
		m_ShowParaQueue.Enqueue(new ShowPara(url,_callback));
		_CheckQueue();
	}

	void _CheckQueue()
	{
		if(!msThisShow && m_ShowParaQueue.Count > 0) 
		{
			m_showPara = m_ShowParaQueue.Dequeue();
			_Show(m_showPara.murl);
		}
		
	}

	void _Show(string url)
	{
		msThisShow = true;
		Utility.LaunchWebView(url, Screen.width / 2 , Screen.height / 2);
		Visable(true);
		m_WebViewBG.gameObject.SetActiveRecursively(false);
	}


	public void ShowURL( string url, callback _callback = null)
	{
		_PushQueue(url,_callback);
	}
	
	public void CloseWebView()
	{
		msThisShow = false;
		Visable(false);
		// The callback runs before the next page is dequeued, so it can still enqueue pages that
		// join the queue behind any already waiting.
		if(m_showPara.mcallback != null)
			m_showPara.mcallback();
		_CheckQueue();
	}
}

/*
 * Shows an NPC dialogue as speech bubbles on a left and a right side, one line at a time with a
 * typewriter effect, and calls onFinished when the conversation ends. ShowTalks loads the lines
 * for a part ID into m_Content and shows the first one. Each OnMoveNext first completes a line
 * that is still typing; after that it either reuses the current bubble or slides it up and opens
 * the other side through DelayShowDialog. m_CurrentDialog2 is the bubble shown last and
 * m_CurrentDialog1 is the one before it.
 */
using UnityEngine;

using System.Collections.Generic;
using SSRes;

public class MenuTalks : MonoBehaviour {
	public delegate void OnFinished();
	
	public OnFinished onFinished;
	#region برچسب
	public GameObject m_Left;
	public GameObject m_Right;
	
	public UILabel m_LeftName;
	public UILabel m_LeftContent;
	public UISprite m_LeftHead;
	
	public UILabel m_RightName;
	public UILabel m_RightContent;
	public UISprite m_RightHead;
	#endregion
	
	private GameObject m_CurrentDialog1;
	private GameObject m_CurrentDialog2;
	#region دیکشنری
	private List<Talks> m_Content = new List<Talks>();
	#endregion
	public static MenuTalks m_Menu = null;
	#region خواص
	/// <summary>
	/// Builds the menu from a resource on first use and parents it to the first of ViewGarage,
	/// ViewInGame or ViewGameEnd that exists, checked in that order.
	/// </summary>
	public static MenuTalks Instance
	{
		get
		{
			if(m_Menu == null)
			{
				GameObject obj = (GameObject)GameObject.Instantiate( Resources.Load("UI/Normal/MenuTalks") );
				if(ViewGarage.Instance != null)
				{
					obj.transform.parent = ViewGarage.Instance.transform;
				}else if(ViewInGame.Instance != null)
				{
					obj.transform.parent = ViewInGame.Instance.transform;
				}else
				{
					obj.transform.parent = ViewGameEnd.Instance.transform;
				}
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				m_Menu = obj.GetComponent<MenuTalks>();
			}
			return m_Menu; 
		}
	}
	#endregion

	/// <summary>
	/// Shows m_Content[0] without removing it, so callers must remove it afterwards. bDirection 0
	/// uses the left bubble and any other value uses the right.
	/// </summary>
	public void Visable(bool visable)
	{
		if(!visable)
		{
			this.gameObject.SetActiveRecursively(false);
			return;
		}
		
		if(m_Content.Count > 0)
		{
			Talks talk = m_Content[0];
			if(talk.bDirection == 0)
			{
				m_Left.SetActiveRecursively(true);
				ActiveAnimation.Play(m_Left.GetComponent<Animation>(),AnimationOrTween.Direction.Forward);
				
				m_LeftName.text = StringUtility.UTF8BytesToString(ref talk.szNPCName);
				m_LeftContent.text = StringUtility.UTF8BytesToString(ref talk.szContent);
				TypewriterEffect effect1 = m_LeftContent.gameObject.GetComponent<TypewriterEffect>();
				// Replacing the TypewriterEffect restarts typing for the new text, and OnMoveNext
				// treats an effect that is still present as a line still being typed.
				if(effect1 != null) {DestroyImmediate(effect1); }
				m_LeftContent.gameObject.AddComponent<TypewriterEffect>();
				
				m_LeftHead.spriteName = StringUtility.UTF8BytesToString(ref talk.szHeadID);
				m_LeftHead.MakePixelPerfect();
				
				// Moves the previous current bubble into m_CurrentDialog1 so OnMoveNext can hide
				// it later.
				m_CurrentDialog1 = m_CurrentDialog2;
				m_CurrentDialog2 = m_Left;
				
			}
			else
			{
				m_Right.SetActiveRecursively(true);
				ActiveAnimation.Play(m_Right.GetComponent<Animation>(),AnimationOrTween.Direction.Forward);
				
				m_RightName.text = StringUtility.UTF8BytesToString(ref talk.szNPCName);
				m_RightContent.text = StringUtility.UTF8BytesToString(ref talk.szContent);
				TypewriterEffect effect2 = m_RightContent.gameObject.GetComponent<TypewriterEffect>();
				if(effect2 != null) {DestroyImmediate(effect2); }
				m_RightContent.gameObject.AddComponent<TypewriterEffect>();

				m_RightHead.spriteName = StringUtility.UTF8BytesToString(ref talk.szHeadID);
				m_RightHead.MakePixelPerfect();
				
				m_CurrentDialog1 = m_CurrentDialog2;
				m_CurrentDialog2 = m_Right;
			}
		}
	}
	
	public void ShowTalks(int partID)
	{
		m_Content.Clear();
		// Lines keep their config order, and that order is the order in which they are spoken.
		for(int i = 0; i < ssPlayerProfile.Instance.m_TalksCfg.Count;i++)
		{
			if(ssPlayerProfile.Instance.m_TalksCfg[i].iPartID == partID)
			{
				m_Content.Add(ssPlayerProfile.Instance.m_TalksCfg[i]);
			}
		}
		
		if(m_Content.Count == 0) 
		{
			this.gameObject.SetActiveRecursively(false);
			// onFinished is cleared after it is called, so each assigned callback fires only once.
			if(onFinished != null) { onFinished(); onFinished = null; }
			return;
		}
		
		m_CurrentDialog2 = null;
		this.gameObject.SetActiveRecursively(true);
		m_Left.SetActiveRecursively(false);
		m_Right.SetActiveRecursively(false);
		
		Visable(true);
		m_Left.transform.localPosition = Vector3.zero;
		m_Right.transform.localPosition = Vector3.zero;
		
		// The first line is already on screen, so it leaves the queue; m_Content then holds only
		// the lines still to show.
		if(m_Content.Count > 0) { m_Content.RemoveAt(0); }
	}
	//این متد مسئول فعال شدن محتوای گفته بعدی میباشد
	void OnMoveNext()
	{
		Transform contentTrans = null;
		if(m_CurrentDialog2 != null)
		{
			contentTrans= m_CurrentDialog2.transform.Find("Content");
		}
		
		TypewriterEffect effect = null;
		if(contentTrans)
		{
			effect = contentTrans.GetComponent<TypewriterEffect>();
		}
		//بررسی میشود که توضیح داده شده فعال باشد و مشخص میشود که اطلاعات داده شده آماده شده است
		if(effect != null)
		{
			// A tap during typing completes the line instead of advancing: it sets the full text,
			// jumps Step1 to its end and samples it, and removes the effect, so the next tap moves
			// on.
			UILabel label = contentTrans.GetComponent<UILabel>();
			label.text = effect.mText;
			m_CurrentDialog2.GetComponent<Animation>()["Step1"].normalizedTime = 1;
			m_CurrentDialog2.GetComponent<Animation>().Sample();
			DestroyImmediate(effect);
			return;
		}
		
		if(m_Content.Count <= 0)
		{
			this.gameObject.SetActiveRecursively(false);
			if(onFinished != null) { onFinished(); onFinished = null; }
			return;
		}
		
		Talks talk = m_Content[0];
		ssLogger.Log(m_CurrentDialog2.name);
		// && binds tighter than ||. A line on the same side reuses the current bubble; a change of
		// side hides the older bubble and slides the current one up to y = 80 over 0.2 s before
		// the next line shows.
		if(talk.bDirection == 0 && m_CurrentDialog2 == m_Left || talk.bDirection == 1 && m_CurrentDialog2 == m_Right)
		{
			DelayShowDialog(null);
		}
		else
		{
			if( m_CurrentDialog1 != null) { m_CurrentDialog1.SetActiveRecursively(false); }
			m_CurrentDialog2.SetActiveRecursively(true);

			TweenPosition pos = TweenPosition.Begin(m_CurrentDialog2, 0.2f, new Vector3(0,80,0));
			pos.onFinished = DelayShowDialog;
		}

	}
	
	private void DelayShowDialog(UITweener sender)
	{
	    Visable(true);
		// Visable has already made the new bubble current, so the new bubble is placed at y = -80,
		// below the one moved up to 80; then the shown line is dequeued.
		m_CurrentDialog2.transform.localPosition = new Vector3(0,-80,0);
		m_Content.RemoveAt(0);
	}
}

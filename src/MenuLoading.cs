/*
 * A single shared loading overlay with a spinning sprite and an optional message, kept alive by a
 * reference count. Each Create reuses or builds the overlay, adds one reference and remembers the
 * caller's id. ReleaseObject takes one reference away and destroys the overlay at zero, while
 * ForceDeleteObject and an expired timeout remove it at once. SetTimeOut arms the timeout only for
 * the id of the latest Create.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLoading : MonoBehaviour
{
	static MenuLoading currentLoading;
	/// <summary>
	/// Ids of callers still holding the overlay, one entry per Create; the same id may appear more
	/// than once.
	/// </summary>
	static List<string> holderIds = new List<string>();
	UILabel label;
	float rot;	// 当前旋转的角度
	
	UISprite sprite;
	public Transform m_progress;
	
	void Awake()
	{
		label = GetComponentInChildren<UILabel>();
		sprite = GetComponentInChildren<UISprite>();
		background = GetComponentInChildren<UISlicedSprite>();
	}

	public static bool HasInstance()
	{
		return currentLoading != null;
	}
	
	static int Reference
	{
		get;
		set;
	}

	/// <summary>
	/// Z offset used only for overlays created after it is set; an existing overlay keeps its
	/// place.
	/// </summary>
	static float _Layer = -15.0f;	
	public static int CountRef
	{
		get
		{
			return Reference;
		}
	}

	public static float Layer
	{
		set
		{
			_Layer = value;
		}

		get
		{
			return _Layer;
		}
	}
	
	// 加载窗口可以被覆盖
	public static void Create(string text = "", params object[] list)
	{
		Create(ssUtil.EmptyName, text, list);
	}

	public static void Create(string id, string text, params object[] list)
	{
		// Without a UI camera nothing is shown and no reference is taken.
		if (ssGame.UICamera == null)
		{
			return;
		}

		MenuLoading cs;
		if (currentLoading == null)
		{
			GameObject res = (GameObject)Instantiate(Resources.Load("UI/Normal/MenuLoading"));
			GameObject UIRoot = ssGame.UICamera.gameObject;
			if (UIRoot != null)
			{
				res.transform.parent = UIRoot.transform;
				res.transform.localPosition = new Vector3(0f, 0f, Layer);
				res.transform.localScale = Vector3.one;

			}
			cs = res.GetComponent<MenuLoading>();
			currentLoading  = cs;
			cs.lastRecordedTime = Time.realtimeSinceStartup;
			// A freshly built overlay starts counting from zero and forgets any old holders.
			Reference = 0;
			holderIds.Clear();
		}
		else
		{
			cs = currentLoading;
		}

		// Every Create clears any armed timeout and makes its id the one SetTimeOut and Update
		// check.
		cs.loadingBeginTime = Time.realtimeSinceStartup;
		cs.maxLoadingTime = 0f;
		cs.id = id;
		++Reference;
		holderIds.Add(id);
		// The formatted text is then passed to SetLabel as a localization key; an empty text hides
		// the label and its background.
		string fmt = string.Format(text, list);
		cs.SetLabel(fmt);
	}
	
	public static void ReleaseObject()
	{
		if (currentLoading != null)
		{
			--Reference;
			// Example: two Creates followed by two releases destroy the overlay on the second
			// release. This overload leaves holderIds as it is.
			if (Reference == 0)
			{
				NGUITools.Destroy(currentLoading.gameObject);
				currentLoading = null;
			}
		}
	}

	public static void ReleaseObject(string id)
	{
		// Any id that still holds the overlay can release by id. Other ids are ignored.
		if (currentLoading != null && holderIds.Remove(id))
		{
			ReleaseObject();
		}
	}
	
	public static void SetTimeOut(string id, float timeOut)
	{
		if (currentLoading != null && currentLoading.id == id)
		{
			// Restarts the clock, so the overlay closes timeOut seconds after this call.
			currentLoading.loadingBeginTime = Time.realtimeSinceStartup;
			currentLoading.maxLoadingTime = timeOut;
		}
	}
	
	// 强行删除窗口
	public static void ForceDeleteObject()
	{
		if (currentLoading != null)
		{
			// Drops all references at once; holderIds is left as is and cleared on the next fresh
			// Create.
			Reference = 0;
			NGUITools.Destroy(currentLoading.gameObject);
			currentLoading = null;
		}
	}
	
	public void SetLabel(string text, params object[] param)
	{
		Localization inst = Localization.instance;
		if (string.IsNullOrEmpty(text))
		{
			label.enabled = false;
			background.enabled = false;
		}
		else
		{
			background.enabled = true;
			label.enabled = true;
			label.text = string.Format(inst.Get(text), param);
		}
	}
	float lastRecordedTime;
	float loadingBeginTime;
	string id;
	float maxLoadingTime;

	void Update()
	{
		float curTime = Time.realtimeSinceStartup;
		// On timeout the overlay is removed whatever the count. For the "ProcessAuth" id, the
		// splash view first shows its login.
		if (maxLoadingTime > 0f && curTime - loadingBeginTime >= maxLoadingTime)
		{
			maxLoadingTime = 0f;
			if(id == "ProcessAuth" && ViewSplash.Instance != null)
			{
				ViewSplash.Instance.handleShowLogin();
			}
			ForceDeleteObject();
			return;
		}
		float rtime = curTime - lastRecordedTime;
		lastRecordedTime = curTime;
		// Frame time is capped at 0.1 seconds, and the spinner turns in 30 degree steps. At 0.05
		// seconds per frame, rot gains -18 each frame; after two frames it reaches -36, the sprite
		// rotates once and -6 is kept.
		rtime = Mathf.Clamp(rtime, 0.0f, 0.1f);
		rot += -360 * rtime;
		if (rot <= -30.0f)
		{
			if (sprite != null)
			{
				sprite.cachedTransform.Rotate(new Vector3(0, 0, -30.0f));
				rot += 30.0f;
			}
		}
	}
	UISlicedSprite background;
	public void Visible(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
}

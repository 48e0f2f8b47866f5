/*
 * Base for menu components: toggles visibility with ordered hooks, creates instances by name
 * through a registered table, and keeps a shared return state for back navigation.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MenuComponentBase : MonoBehaviour
{
	public delegate void CreateInstanceDelegate();

	protected static Dictionary<string, CreateInstanceDelegate> CreateInstanceTable = new Dictionary<string, CreateInstanceDelegate>();

	private static ViewGarage.UIState menuGo_FromState = ViewGarage.UIState.HOME;

	public UIAnchor[] m_Anchor;

	private Transform tweenTarget;

	private bool mInitDone;

	/// <summary>
	/// Unregistered names are silently ignored.
	/// </summary>
	public static void CreateInstanceByName(string name)
	{
		if (CreateInstanceTable.ContainsKey(name))
		{
			CreateInstanceTable[name]();
		}
	}

	protected virtual void Start()
	{
	}

	protected virtual void Awake()
	{
	}

	private void Init()
	{
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = base.transform;
		}
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	/// <summary>
	/// Showing a hidden menu runs activation, BeforeVisible, RebuildWidget and AfterVisible in
	/// order. Showing one already enabled only rebuilds it, and hiding an enabled menu ends with
	/// AfterInvisible.
	/// </summary>
	public void Visable(bool enable)
	{
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		if (!base.enabled && enable)
		{
			flag3 = true;
			flag = true;
		}
		if (base.enabled && !enable)
		{
			flag2 = true;
		}
		base.gameObject.SetActiveRecursively(enable);
		base.enabled = enable;
		if (flag3)
		{
			BeforeVisible();
		}
		if (enable)
		{
			RebuildWidget();
		}
		if (flag)
		{
			AfterVisible();
		}
		if (flag2)
		{
			AfterInvisible();
		}
	}

	protected virtual void AfterVisible()
	{
	}

	protected virtual void AfterInvisible()
	{
	}

	protected virtual void BeforeVisible()
	{
	}

	public static void MenuGo_SetFrom(ViewGarage.UIState state)
	{
		menuGo_FromState = state;
	}

	/// <summary>
	/// Returns to the state stored by MenuGo_SetFrom, then resets it to HOME, so a later back
	/// without a new SetFrom goes HOME.
	/// </summary>
	public void MenuGo_OnBack()
	{
		ViewGarage.Instance.SetUIState(menuGo_FromState);
		menuGo_FromState = ViewGarage.UIState.HOME;
	}

	public abstract void RebuildWidget();
}

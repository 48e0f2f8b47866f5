/*
 * Runs an in-game diamond shop overlay. Create releases any earlier instance, builds the prefab
 * under the UI camera, keeps it in the static m_Current and asks RechargeManager for product data;
 * the response fills the grid with six item buttons. A click turns the item's name back into a
 * product index, shows a hint or store-unavailable popup if needed, and then buys. Buying or
 * exiting hides the overlay and destroys it half a second later, while ssGame.bBuyTrophyInGame
 * stays true from Create until ReleaseObject.
 */
using Protocol;
using System.Collections.Generic;
using UnityEngine;

public class MenuBuyTrophyInGame : FadeInOutComponent
{
	public UIGrid mGrid;

	/// <summary>
	/// The only live shop instance; static callbacks reach the menu through it, and null means no
	/// shop is open.
	/// </summary>
	private static MenuBuyTrophyInGame m_Current = null;

	/// <summary>
	/// One-based position of the clicked item, parsed from its name "1" to "6"; subtract one to
	/// index mProductInfoArray.
	/// </summary>
	private int mProductIndex;

	private ProductInfo[] mProductInfoArray;

	/// <summary>
	/// Invoked by OnExit, after the shop has been released.
	/// </summary>
	private callback msgCallback;

	private List<GameObject> m_ObjListDiamond = new List<GameObject>();

	public GameObject mBG;

	public GameObject mProductList;

	public static MenuBuyTrophyInGame Create(callback _callback)
	{
		// Clears any shop still open, so only one instance is kept in m_Current.
		ReleaseObject();
		SystemUtil.MTAButtonReport("show_diamond_shop");
		ssGame.bBuyTrophyInGame = true;
		GameObject prefab = Resources.Load("UI/Normal/MenuBuyTrophyInGame") as GameObject;
		GameObject gameObject = Instantiate(prefab) as GameObject;
		GameObject mainCamera = ssGame.UICamera.gameObject;
		// This reset applies only when an in-game menu instance exists.
		if (MenuComponent< MenuInGame >.HasInstance)
		{
			MenuComponent<MenuInGame>.Instance.emergentGas.SetAddGasType(MenuInGame.AddGasType.none, 0, 0);
		}
		if (mainCamera != null)
		{
			gameObject.transform.parent = mainCamera.transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, -10f);
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
		}
		MenuBuyTrophyInGame component = gameObject.GetComponent<MenuBuyTrophyInGame>();
		m_Current = component;
		component.msgCallback = _callback;
		// The reply arrives through the static handler, which finds this menu again through
		// m_Current.
		RechargeManager.Instance.RequestProductData(OnResponseProductData);
		return component;
	}

	/// <summary>
	/// Builds six item buttons from data, so data must hold at least six entries. Items are named
	/// "1" to "6" so OnBuyTrophy can recover the index; for example, data[2] becomes item "3".
	/// </summary>
	public static void OnResponseProductData(ProductInfo[] data)
	{
		ssLogger.Log("IAP MODE : OnResponseProductData");
		// If the shop was released before the reply arrived, the data is dropped.
		if (m_Current != null)
		{
			m_Current.mProductInfoArray = data;
			for (int i = 0; i < 6; i++)
			{
				ProductInfo productInfo = data[i];
				GameObject gameObject = Instantiate(Resources.Load("UI/Normal/GameBuyDiamondItem")) as GameObject;
				gameObject.name = (i + 1).ToString();
				gameObject.transform.parent = m_Current.mGrid.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.Find("Label").GetComponent<UILabel>().text = "x" + ssUtil.FmtNum(int.Parse(productInfo.Money));
				gameObject.transform.Find("LabelQB").GetComponent<UILabel>().text = productInfo.Price;
				m_Current.m_ObjListDiamond.Add(gameObject);
				// Routes each item's button message to the menu object that has OnBuyTrophy.
				gameObject.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
			}
			m_Current.mGrid.Reposition();
			m_Current.RefreshDiamonds();
		}
	}

	private void OnDestroy()
	{
		ReleaseObject();
	}

	/// <summary>
	/// Clears m_Current at once even when destruction is delayed, so late product replies are
	/// ignored and Create can open a new shop.
	/// </summary>
	public static void ReleaseObject(float delay = 0f)
	{
		if (m_Current != null)
		{
			Destroy(m_Current.gameObject, delay);
			m_Current = null;
		}
		ssGame.bBuyTrophyInGame = false;
	}

	private void OnBuyTrophy(GameObject sender)
	{
		SystemUtil.MTAButtonReport("buy_diamond_click");
		// A parsed name of 4 sets mProductIndex to 4, so the fourth product is bought.
		if (int.TryParse(sender.name, out mProductIndex))
		{
			ShowPurchaseDialog();
		}
		else
		{
			ssLogger.LogError("the name of GameObject should be number, current is " + sender.name);
		}
	}

	private void ShowPurchaseDialog()
	{
		if (RechargeManager.Instance.IsAvaiable())
		{
			// RechargeManager is zero-based, so the one-based index is reduced by one.
			string rechargeHint = RechargeManager.Instance.GetRechargeHint(mProductIndex - 1);
			if (string.IsNullOrEmpty(rechargeHint))
			{
				BuyProduct();
			}
			else
			{
				// Passes the method name BuyProduct with this menu's object as the popup target,
				// so a confirmation leads to the purchase.
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo, m_Current.gameObject, "BuyProduct", string.Empty, RechargeManager.Instance.GetRechargeHint(mProductIndex - 1));
			}
		}
		else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, m_Current.gameObject, string.Empty, string.Empty, RechargeManager.Instance.GetStoreNotAvialableHint());
		}
	}

	private void BuyProduct()
	{
		ssLogger.Log("IAP MODE : BuyProduct : " + mProductInfoArray[mProductIndex - 1].ProductId);
		RechargeManager.Instance.BuyProduct(mProductInfoArray[mProductIndex - 1].ProductId);
		// When the store needs its own purchase page, the shop stays open; otherwise it hides and
		// is destroyed after 0.5 s.
		if (!RechargeManager.Instance.NeedInGamePurchasePage())
		{
			Visable(false);
			ReleaseObject(0.5f);
			MenuComponent<MenuInGame>.Refresh();
		}
	}

	private void OnExit()
	{
		Visable(false);
		ReleaseObject(0.5f);
		msgCallback();
		MenuComponent<MenuInGame>.Refresh();
	}

	protected override void OnFadeInEndState(UITweener tween)
	{
		base.OnFadeInEndState(tween);
		RefreshDiamonds();
	}

	/// <summary>
	/// Called both after the items are built and when fade-in ends, so the labels are set whichever
	/// happens last. Before six items exist it does nothing.
	/// </summary>
	private void RefreshDiamonds()
	{
		if (m_ObjListDiamond.Count >= 6)
		{
			for (int i = 0; i < 6; i++)
			{
				if (m_ObjListDiamond[i] != null)
				{
                    m_ObjListDiamond[i].transform.Find("LabelQB").gameObject.SetActiveRecursively(true);
                    m_ObjListDiamond[i].transform.Find("Buy").gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
}

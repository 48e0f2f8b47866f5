/*
 * Asks the game server for a payment order and, on success, opens the returned purchase URL in the
 * in-game web view. When the web view finishes, it calls ssAndroidPayData.RequestGetDiamond to
 * refresh the balance. A loading overlay covers the gap between sending and the response handler.
 */
using UnityEngine;
using Protocol;

public class ssBokuData
{
	/// <summary>
	/// Value passed as channelId to RequestPayBokuOrder.
	/// </summary>
	public const int CHANNEL_BOKU = 1;	//BOKU通道

	/// <summary>
	/// 请求向后台获取拉起boku计费付款界面
	/// </summary>
	public static void RequestPayBokuOrder(int channelId, int productId, string country, string currency)
	{
		ssLogger.Log("RequestPayBokuOrder-------------------->");
		CSMsg cs = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PAY_REQ_ORDER);
		CSReqPayOrderPara reqPayOrder = cs.stMsgPara.stReqPayOrderPara;

		WGPlatform.AuthRet authRet = LoginInfo.Instance.GetAuthRet();

		// Ids are copied as integers; country and currency are converted to UTF-8 byte arrays for
		// the message fields.
		reqPayOrder.iChannelId = channelId;
		reqPayOrder.iProductId = productId;
		reqPayOrder.szCountry = StringUtility.StringToUTF8Bytes(country);
		reqPayOrder.szCurrency = StringUtility.StringToUTF8Bytes(currency);

		Network.Instance.SendCSMsg(ref cs, ResponsePayBokuOrder);

		// The overlay opens after the send is queued, and ResponsePayBokuOrder releases it first
		// thing.
		MenuLoading.Create(string.Empty);
	}

	/// <summary>
	/// 拉起boku的付款地址
	/// </summary>
	public static void ResponsePayBokuOrder(CSMsgResult result, CSMsg msg)
	{
		MenuLoading.ReleaseObject();

		// NoError is the result on which the response body is read; any other result goes to
		// the default network error handling.
		if (result == CSMsgResult.NoError)
		{
			CSResPayOrderPara resPayOrder = msg.stMsgPara.stResPayOrderPara;

			// The server's result info chooses between opening the URL and showing its tip text in
			// a popup.
			if (ssUtil.IsSuccessfulResponse(resPayOrder.stResultInfo))
			{
				string purchaseURL = StringUtility.UTF8BytesToString(ref resPayOrder.szBuyUrl);

				MenuComponent<MenuWebView>.Instance.ShowURL(purchaseURL, ssAndroidPayData.RequestGetDiamond);
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resPayOrder.stResultInfo));
			}
		}
		else
		{
			Network.Instance.DefaultErrorHandler(true); //通讯失败,默认回主菜单
		}
	}
}

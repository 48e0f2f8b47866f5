/*
 * Follows the same request-order-then-open-URL flow as the other web channel, using the MOL order
 * message. It fills the customer id from the login open id, along with the channel, the product id
 * and description, and a quantity. A successful reply opens its payment URL in the web view, and a
 * failed one shows the server's tip.
 */
using UnityEngine;
using Protocol;

public class ssMOLData
{
	/// <summary>
	/// Channel ids passed as channelId; 1 and 3 select the two payment methods named in the
	/// trailing comments.
	/// </summary>
	public const int CHANNEL_MOL_CASH = 1;		//MOL账户余额扣款通道
	public const int CHANNEL_MOL_DIRECT = 3;	//MOL后付费通道

	public static void RequestPayMOLOrder(string productId, string money, string description, int channelId)
	{
		ssLogger.Log("RequestPayMOLOrder-------------------->");
		CSMsg cs = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PAY_REQ_MOL_ORDER);
		CSReqPayMOLOrderPara reqPayMOLOrder = cs.stMsgPara.stReqPayMOLOrderPara;

		WGPlatform.AuthRet authRet = LoginInfo.Instance.GetAuthRet();

		// The logged-in account's open_id is sent as the customer id.
		reqPayMOLOrder.szCustomerId = StringUtility.StringToUTF8Bytes(authRet.open_id);
		reqPayMOLOrder.iChannelId = channelId;

		reqPayMOLOrder.szProductId =StringUtility.StringToUTF8Bytes( productId);
		reqPayMOLOrder.szProductDesc = StringUtility.StringToUTF8Bytes(description);
		// money must be integer text, e.g. "100" becomes 100, because int.Parse throws otherwise.
		reqPayMOLOrder.iBuyQuantity = int.Parse(money);

		Network.Instance.SendCSMsg(ref cs, ResponsePayMOLOrder);
		// The overlay is released by ResponsePayMOLOrder as soon as any result arrives.
		MenuLoading.Create(string.Empty);
	}
	
	/// <summary>
	/// 拉起MOL的付款地址
	/// </summary>
	public static void ResponsePayMOLOrder(CSMsgResult result, CSMsg msg)
	{
		MenuLoading.ReleaseObject();

		if (result == CSMsgResult.NoError)
		{
			CSResPayMOLOrderPara resPayMOLOrder = msg.stMsgPara.stResPayMOLOrderPara;

			if (ssUtil.IsSuccessfulResponse(resPayMOLOrder.stResultInfo))
			{
				string purchaseURL =StringUtility.UTF8BytesToString(ref resPayMOLOrder.szPaymentUrl);

				// After payment in the web view, RequestGetDiamond re-reads the balance from the
				// server.
				MenuComponent<MenuWebView>.Instance.ShowURL(purchaseURL, ssAndroidPayData.RequestGetDiamond);
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resPayMOLOrder.stResultInfo));
			}
		}
		else
		{
			Network.Instance.DefaultErrorHandler(true); //通讯失败,默认回主菜单
		}
	}
}

/*
 * Packs CSMsg values with the TDR write buffer and unpacks them with the read buffer, checking a
 * full round trip, the fields a lower cut version leaves out, and input cut short. Pack and Unpack
 * take the cut version for each side, and the tests treat the length of the array Pack returns as
 * the packed size.
 */
using System.Text;
using Protocol;
using tsf4g_tdr_csharp;
using Xunit;

public class ProtocolTests
{
	static byte[] Pack(CSMsg msg, uint cutVer)
	{
		byte[] buf = new byte[4096];
		TdrWriteBuf w = new TdrWriteBuf(ref buf, buf.Length);
		// A failed pack stops the test here instead of handing back a partial array.
		Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, msg.pack(ref w, cutVer));
		return w.getBeginPtr();
	}

	static TdrError.ErrorType Unpack(byte[] data, int len, uint cutVer, out CSMsg msg)
	{
		msg = new CSMsg();
		// construct gives every field its start value, so a field that the cut version leaves out
		// reads back as that value.
		msg.construct();
		TdrReadBuf r = new TdrReadBuf(ref data, len);
		return msg.unpack(ref r, cutVer);
	}

	static CSMsg Login()
	{
		CSMsg msg = new CSMsg();
		msg.construct();
		msg.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_REQ_LOGIN;
		msg.stHead.dwUID = 77;
		msg.stHead.dwSessionID = 5;
		CSReqLoginPara login = (CSReqLoginPara)msg.stMsgPara.select((long)CSMSGIDS.CS_MSG_REQ_LOGIN);
		login.dwProtocolVersion = ProtocolMacros.CLIENT_PROTOCOL_VERSION;
		login.bPlatID = 2;
		// The 7 bytes of "player1" go to the start of szOpenID; the round-trip test reads them
		// back up to the first zero byte with cstrlen.
		Encoding.UTF8.GetBytes("player1", 0, 7, login.szOpenID, 0);
		return msg;
	}

	[Fact]
	public void LoginRequestPacksAndUnpacksToTheSameValues()
	{
		byte[] data = Pack(Login(), 0);
		CSMsg back;
		Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, Unpack(data, data.Length, 0, out back));
		Assert.Equal((ushort)CSMSGIDS.CS_MSG_REQ_LOGIN, back.stHead.wMsgID);
		Assert.Equal(77u, back.stHead.dwUID);
		Assert.Equal(5u, back.stHead.dwSessionID);
		CSReqLoginPara login = back.stMsgPara.stReqLoginPara;
		Assert.Equal((uint)ProtocolMacros.CLIENT_PROTOCOL_VERSION, login.dwProtocolVersion);
		Assert.Equal(2, login.bPlatID);
		Assert.Equal("player1", Encoding.UTF8.GetString(login.szOpenID, 0, TdrTypeUtil.cstrlen(login.szOpenID)));
	}

	[Fact]
	public void OlderVersionLeavesOutNewerFields()
	{
		CSMsg msg = new CSMsg();
		msg.construct();
		msg.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_GAME_REQ_JOIN_PVP_MATCH;
		CSReqJoinPVPMatchPara join = (CSReqJoinPVPMatchPara)msg.stMsgPara.select((long)CSMSGIDS.CS_MSG_GAME_REQ_JOIN_PVP_MATCH);
		join.dwMatchID = 9;
		join.dwCarID = 3;
		join.dwRacerID = 4;
		// Version 51 packs 8 bytes less than 52, the size of two uint values; the unpack below
		// shows dwCarID and dwRacerID coming back as 0.
		byte[] old = Pack(msg, 51), now = Pack(msg, 52);
		Assert.Equal(now.Length - 8, old.Length);
		CSMsg back;
		Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, Unpack(old, old.Length, 51, out back));
		Assert.Equal(9u, back.stMsgPara.stReqJoinPVPMatchPara.dwMatchID);
		Assert.Equal(0u, back.stMsgPara.stReqJoinPVPMatchPara.dwCarID);
		Assert.Equal(0u, back.stMsgPara.stReqJoinPVPMatchPara.dwRacerID);
	}

	[Fact]
	public void MessageCutShortGivesTheShortBufferError()
	{
		byte[] data = Pack(Login(), 0);
		CSMsg back;
		// With the last 3 bytes dropped, the read buffer runs out before the message ends.
		Assert.Equal(TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ, Unpack(data, data.Length - 3, 0, out back));
	}
}

using Protocol;

public class ssProtocolUtility
{
    /// <summary>
    /// A message with the head's id and the logged-in uid and session set, and the body slot of
    /// that id created.
    /// </summary>
    public static CSMsg BuildCSMsg(CSMSGIDS msgID)
    {
        CSMsg msg = new CSMsg();
        msg.stHead.wMsgID = (ushort)msgID;
        msg.stHead.dwUID = LoginInfo.Instance.UID;
        msg.stHead.dwSessionID = LoginInfo.Instance.SessionID;
        msg.stMsgPara.select((long)msgID);
        return msg;
    }
}

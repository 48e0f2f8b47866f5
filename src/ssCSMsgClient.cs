/*
 * Declares the result codes and the callback signature for a client message exchange; the callback
 * receives a result and the message.
 */
using Protocol;

public enum CSMsgResult
{
    NoError,
	NetworkError,
	InternalError,
	MsgTimeOut,
	PingTimeOut,
};

public delegate void CSMsgDelegate(CSMsgResult result, CSMsg msg);

/// <summary>
/// StateInit is zero, so a fresh field of this type starts there.
/// </summary>
public enum SocketState
{
	StateInit = 0,
	StateConnecting = 1,
	StateConnected = 2,
	StateShutDown = 3,
	StateSocketError = 4,
}

public delegate void TConndSocketErrorHandleDelegate(int errorCode);

public delegate void TConndSocketEventDelegate();

/// <summary>
/// Runs a non-blocking TCP client. Connect starts an asynchronous connect; Update, called
/// repeatedly, completes it, flushes queued frames and reads arriving bytes into m_RecvBuf. Send
/// packs a message and appends a length-prefixed frame to m_SendBuf, and Recv takes whole frames
/// off the front of m_RecvBuf and unpacks them. Every failure goes through Fail, which closes the
/// socket, sets StateSocketError and reports an error code through OnError.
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

/// <summary>
/// A TCP connection to the game server, polled from the main thread by Update. Each message goes on
/// the wire as a 4-byte big-endian length, then the CSMsg packed by CSMsg.pack.
/// </summary>
public class TConndSocket
{
	// The biggest message: the size of the segment reassembly cache.
	public const int MaxMsgLength = ssGame.MaxCacheLength;

	/// <summary>
	/// Update calls this as soon as the connect completes, before it flushes frames queued while
	/// connecting.
	/// </summary>
	public TConndSocketEventDelegate OnConnected = null;
	/// <summary>
	/// Receives a SocketError value cast to int. By the time it runs, the socket is already closed.
	/// </summary>
	public TConndSocketErrorHandleDelegate OnError = null;

	/// <summary>
	/// Running totals across connections; Close does not reset them.
	/// </summary>
	public long BytesSent = 0;
	public long BytesReceived = 0;

	private SocketState m_State = SocketState.StateInit;
	private System.Net.Sockets.Socket m_Socket = null;
	private System.IAsyncResult m_Connect = null;
	private byte[] m_PackBuf = new byte[MaxMsgLength];
	/// <summary>
	/// The 4 spare bytes fit one header. A full-size message therefore needs an empty queue, and
	/// otherwise Send returns TDR_ERR_SHORT_BUF_FOR_WRITE.
	/// </summary>
	private byte[] m_SendBuf = new byte[4 + MaxMsgLength];
	private int m_SendLen = 0;
	/// <summary>
	/// Bytes in [0, m_RecvLen) are received but not yet consumed, and they always start at a frame
	/// boundary.
	/// </summary>
	private byte[] m_RecvBuf = new byte[4 + MaxMsgLength];
	private int m_RecvLen = 0;

	public SocketState State
	{
		get { return m_State; }
	}

	public void Connect(string host, int port)
	{
		// Close drops any earlier socket and clears both buffers, so frames queued before Connect
		// are lost. Frames queued after Connect are kept.
		Close();
		m_Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
		// Disables Nagle batching so small frames go out without delay.
		m_Socket.NoDelay = true;
		m_State = SocketState.StateConnecting;
		// No callback is passed; Update polls IsCompleted instead.
		m_Connect = m_Socket.BeginConnect(host, port, null, null);
	}

	public void Close()
	{
		// Closing with no socket keeps the current State, such as StateInit.
		if (m_Socket != null)
		{
			m_Socket.Close();
			m_Socket = null;
			m_State = SocketState.StateShutDown;
		}
		m_Connect = null;
		m_SendLen = 0;
		m_RecvLen = 0;
	}

	/// <summary>
	/// Packs the message and queues its frame; it goes out at once when connected, otherwise on
	/// the Update that finds the connection made.
	/// </summary>
	public tsf4g_tdr_csharp.TdrError.ErrorType Send(Protocol.CSMsg msg)
	{
		tsf4g_tdr_csharp.TdrWriteBuf buf = new tsf4g_tdr_csharp.TdrWriteBuf(ref m_PackBuf, m_PackBuf.Length);
		tsf4g_tdr_csharp.TdrError.ErrorType ret = msg.pack(ref buf, 0);
		if (ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return ret;
		}
		int len = buf.getUsedSize();
		// If there is no room for the header and body, nothing is queued.
		if (m_SendBuf.Length - m_SendLen < 4 + len)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
		}
		// Writes len as 4 big-endian bytes; for example, 300 (0x12C) becomes 00 00 01 2C.
		m_SendBuf[m_SendLen] = (byte)(len >> 24);
		m_SendBuf[m_SendLen + 1] = (byte)(len >> 16);
		m_SendBuf[m_SendLen + 2] = (byte)(len >> 8);
		m_SendBuf[m_SendLen + 3] = (byte)len;
		System.Buffer.BlockCopy(m_PackBuf, 0, m_SendBuf, m_SendLen + 4, len);
		m_SendLen += 4 + len;
		// In any other state, the frame waits in m_SendBuf.
		if (m_State == SocketState.StateConnected)
		{
			Flush();
		}
		return ret;
	}

	/// <summary>
	/// The next whole message received, or null. A frame that does not unpack is dropped.
	/// </summary>
	public Protocol.CSMsg Recv()
	{
		// Loops so that a frame which fails to unpack is skipped and the next one is tried in the
		// same call.
		while (m_RecvLen >= 4)
		{
			int len = (m_RecvBuf[0] << 24) | (m_RecvBuf[1] << 16) | (m_RecvBuf[2] << 8) | m_RecvBuf[3];
			// A negative length (top bit set) or an oversized one means the stream is out of step,
			// so the connection is failed. Fail's Close also empties m_RecvBuf.
			if (len < 0 || len > MaxMsgLength)
			{
				Fail((int)System.Net.Sockets.SocketError.MessageSize);
				return null;
			}
			// The header is present but the body is incomplete, so the bytes stay in place until
			// Update reads more.
			if (m_RecvLen < 4 + len)
			{
				return null;
			}
			byte[] body = new byte[len];
			System.Buffer.BlockCopy(m_RecvBuf, 4, body, 0, len);
			// Shifts the remainder to the front. For example, with m_RecvLen 110 and len 20, 86
			// bytes are kept at offset 0.
			m_RecvLen -= 4 + len;
			System.Buffer.BlockCopy(m_RecvBuf, 4 + len, m_RecvBuf, 0, m_RecvLen);

			Protocol.CSMsg msg = new Protocol.CSMsg();
			tsf4g_tdr_csharp.TdrReadBuf buf = new tsf4g_tdr_csharp.TdrReadBuf(ref body, len);
			tsf4g_tdr_csharp.TdrError.ErrorType ret = msg.unpack(ref buf, 0);
			if (ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return msg;
			}
			ssLogger.LogWarning("TConndSocket: unpack failed " + ret + ", msg " + msg.stHead.wMsgID);
		}
		return null;
	}

	public void Update()
	{
		if (m_State == SocketState.StateConnecting)
		{
			if (!m_Connect.IsCompleted)
			{
				return;
			}
			try
			{
				// EndConnect rethrows the connect failure. A SocketException supplies its own
				// code, and any other exception maps to SocketError.SocketError.
				m_Socket.EndConnect(m_Connect);
			}
			catch (System.Exception ex)
			{
				System.Net.Sockets.SocketException e = ex as System.Net.Sockets.SocketException;
				Fail(e != null ? (int)e.SocketErrorCode : (int)System.Net.Sockets.SocketError.SocketError);
				return;
			}
			m_Connect = null;
			// From here on, Send and Receive return WouldBlock instead of waiting, which Flush and
			// the read loop treat as "try again later".
			m_Socket.Blocking = false;
			m_State = SocketState.StateConnected;
			if (OnConnected != null)
			{
				OnConnected();
			}
		}
		if (m_State == SocketState.StateConnected)
		{
			Flush();
		}
		// Reads until no data is waiting or the buffer is full. A full buffer stops reading until
		// Recv consumes frames.
		while (m_State == SocketState.StateConnected && m_RecvLen < m_RecvBuf.Length)
		{
			System.Net.Sockets.SocketError err;
			int n = m_Socket.Receive(m_RecvBuf, m_RecvLen, m_RecvBuf.Length - m_RecvLen, System.Net.Sockets.SocketFlags.None, out err);
			if (err == System.Net.Sockets.SocketError.WouldBlock)
			{
				break;
			}
			if (err != System.Net.Sockets.SocketError.Success || n == 0)
			{
				// 0 bytes: the server closed the connection.
				Fail(n == 0 ? (int)System.Net.Sockets.SocketError.ConnectionReset : (int)err);
				break;
			}
			m_RecvLen += n;
			BytesReceived += n;
		}
	}

	private void Flush()
	{
		// Loops because a non-blocking Send may take only part of the queue; whatever was sent is
		// cut from the front.
		while (m_SendLen > 0)
		{
			System.Net.Sockets.SocketError err;
			int n = m_Socket.Send(m_SendBuf, 0, m_SendLen, System.Net.Sockets.SocketFlags.None, out err);
			if (err == System.Net.Sockets.SocketError.WouldBlock)
			{
				return;
			}
			if (err != System.Net.Sockets.SocketError.Success)
			{
				Fail((int)err);
				return;
			}
			m_SendLen -= n;
			System.Buffer.BlockCopy(m_SendBuf, n, m_SendBuf, 0, m_SendLen);
			BytesSent += n;
		}
	}

	private void Fail(int errorCode)
	{
		// The state is set after Close so that Close's StateShutDown does not overwrite it.
		// OnError runs last, so the handler sees a closed socket in the error state.
		Close();
		m_State = SocketState.StateSocketError;
		if (OnError != null)
		{
			OnError(errorCode);
		}
	}
}

// Stand-in for the game server: a console program on 127.0.0.1 that answers the game's CSMsg requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Protocol;
using tsf4g_tdr_csharp;

/// <summary>
/// Listens on 127.0.0.1, port from the first argument or GAME_SERVER=host:port (default 18200).
/// Each message on the wire is a 4-byte big-endian length, then the packed CSMsg. The player record
/// is read from and saved to GAME_SERVER_DATA (default: data/ beside the program). A line "kick" on
/// standard input sends every connected client NTY_SVR_KICK_OFF (reason: logged in on another client);
/// a line "broadcast TEXT" sends them NTY_SYSTEM_BROADCAST with that text, shown once.
/// </summary>
public static class Program
{
	private const int DefaultPort = 18200;
	private const int MaxMsgLength = 307200;

	private static int ms_LastSession = 0;
	private static readonly List<NetworkStream> ms_Clients = new List<NetworkStream>();

	public static void Main(string[] args)
	{
		int port = GetPort(args);
		string dataDir = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
		if (string.IsNullOrEmpty(dataDir))
		{
			dataDir = Path.Combine(AppContext.BaseDirectory, "data");
		}
		PlayerRecord record = PlayerRecord.Load(dataDir);

		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("GameServer listening on 127.0.0.1:" + port);
		Thread commands = new Thread(ReadCommands);
		commands.IsBackground = true;
		commands.Start();
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Responder responder = new Responder(record, (uint)Interlocked.Increment(ref ms_LastSession));
			Thread thread = new Thread(() => Serve(client, responder));
			thread.IsBackground = true;
			thread.Start();
		}
	}

	private static int GetPort(string[] args)
	{
		string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(setting))
		{
			return DefaultPort;
		}
		return int.Parse(setting.Substring(setting.LastIndexOf(':') + 1));
	}

	private static void ReadCommands()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			CSMsg nty = new CSMsg();
			if (line == "kick")
			{
				nty.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_NTY_SVR_KICK_OFF;
				nty.stMsgPara.select(nty.stHead.wMsgID);
				nty.stMsgPara.stNtySvrKickOffPara.stReasonInfo.wID = ProtocolMacros.ERR_CLIENT_KICKOFF_BYRELOGIN;
			}
			else if (line.StartsWith("broadcast "))
			{
				nty.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_NTY_SYSTEM_BROADCAST;
				nty.stMsgPara.select(nty.stHead.wMsgID);
				SystemBroadcast broadcast = nty.stMsgPara.stNtySystemBroadcastPara.stSystemBroadcast;
				broadcast.bLoopNum = 1;
				byte[] text = Encoding.UTF8.GetBytes(line.Substring("broadcast ".Length).Trim());
				Array.Copy(text, broadcast.szContent, Math.Min(text.Length, broadcast.szContent.Length - 1));
			}
			else
			{
				continue;
			}
			lock (ms_Clients)
			{
				foreach (NetworkStream stream in ms_Clients)
				{
					try
					{
						Send(stream, new List<CSMsg> { nty }, new byte[MaxMsgLength]);
					}
					catch (IOException)
					{
						// That client is going away.
					}
				}
				Console.WriteLine(line.Split(' ')[0] + " -> " + (CSMSGIDS)nty.stHead.wMsgID + " to " + ms_Clients.Count + " client(s)");
			}
		}
	}

	private static void Serve(TcpClient client, Responder responder)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			byte[] head = new byte[4];
			byte[] packBuf = new byte[MaxMsgLength];
			lock (ms_Clients)
			{
				ms_Clients.Add(stream);
			}
			try
			{
				while (ReadAll(stream, head))
				{
					int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
					if (len < 0 || len > MaxMsgLength)
					{
						return;
					}
					byte[] body = new byte[len];
					if (!ReadAll(stream, body))
					{
						return;
					}
					CSMsg req = new CSMsg();
					TdrReadBuf readBuf = new TdrReadBuf(ref body, len);
					TdrError.ErrorType ret = req.unpack(ref readBuf, 0);
					if (ret != TdrError.ErrorType.TDR_NO_ERROR)
					{
						Console.WriteLine("unpack failed: " + ret + " (msg " + req.stHead.wMsgID + ")");
						continue;
					}
					List<CSMsg> answers = responder.Answer(req);
					foreach (CSMsg answer in answers)
					{
						Console.WriteLine((CSMSGIDS)req.stHead.wMsgID + " -> " + (CSMSGIDS)answer.stHead.wMsgID);
					}
					Send(stream, answers, packBuf);
				}
			}
			catch (IOException)
			{
				// The client went away.
			}
			lock (ms_Clients)
			{
				ms_Clients.Remove(stream);
			}
		}
	}

	/// <summary>The messages go out in one write, so that a request's answers come in together.</summary>
	private static void Send(NetworkStream stream, List<CSMsg> msgs, byte[] packBuf)
	{
		MemoryStream frames = new MemoryStream();
		foreach (CSMsg msg in msgs)
		{
			TdrWriteBuf writeBuf = new TdrWriteBuf(ref packBuf, packBuf.Length);
			TdrError.ErrorType ret = msg.pack(ref writeBuf, 0);
			if (ret != TdrError.ErrorType.TDR_NO_ERROR)
			{
				Console.WriteLine("pack failed: " + ret);
				continue;
			}
			int size = writeBuf.getUsedSize();
			frames.Write(new byte[] { (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size }, 0, 4);
			frames.Write(packBuf, 0, size);
		}
		lock (stream)
		{
			stream.Write(frames.GetBuffer(), 0, (int)frames.Length);
		}
	}

	private static bool ReadAll(NetworkStream stream, byte[] buf)
	{
		int got = 0;
		while (got < buf.Length)
		{
			int n = stream.Read(buf, got, buf.Length - got);
			if (n == 0)
			{
				return false;
			}
			got += n;
		}
		return true;
	}
}

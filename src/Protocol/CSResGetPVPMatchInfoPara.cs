/*
 * Encodes and decodes the response listing matches. It holds a PromptInfo result, a one-byte count
 * bMatchNum, that many PVPMatchInfo entries out of a fixed array of four, then a game-play byte
 * and a 32-bit timestamp. The only version accepted is 42. The count comes before the entries, and
 * unpack relies on it to know how many entries to read. Entries beyond the count are neither
 * written nor read.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSResGetPVPMatchInfoPara
	{
		public static readonly uint BASEVERSION = 42;
		/// <summary>
		/// Both version bounds are 42, so every accepted cutVer becomes 42.
		/// </summary>
		public static readonly uint CURRVERSION = 42;
		public PromptInfo stResultInfo;
		/// <summary>
		/// Tells how many leading astPVPMatchInfo entries are on the wire; it must be at most 4.
		/// </summary>
		public byte bMatchNum;
		public PVPMatchInfo[] astPVPMatchInfo;
		public byte bGamePlay;
		public uint dwTimeStamp;
		public CSResGetPVPMatchInfoPara()
		{
			stResultInfo = new PromptInfo();
			// The array always holds four preallocated entries, so unpack can fill them in place
			// without allocating.
			astPVPMatchInfo = new PVPMatchInfo[(int)(4)];
			for (int i = 0; i < (int)(4); i++)
			{
				astPVPMatchInfo[i] = new PVPMatchInfo();
			}
		}
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8(bMatchNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// A count above 4 fails with TDR_ERR_REFER_SURPASS_COUNT. At that point the count byte
			// has been written, but no entry has.
			if (4 < bMatchNum)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// For example, a bMatchNum of 2 packs entries 0 and 1 and skips 2 and 3.
			for (int i = 0; i < bMatchNum; i++)
			{
				iRet = astPVPMatchInfo[i].pack(ref destBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			// bGamePlay and the timestamp follow the variable-length list, so their byte offset
			// shifts with the count.
			iRet = destBuf.writeUInt8(bGamePlay);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32(dwTimeStamp);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			return iRet;
		}
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt8(ref bMatchNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// The count is checked before the loop, so a value such as 9 in the data never indexes
			// past the four slots.
			if (4 < bMatchNum)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Only the first bMatchNum slots are overwritten; the others keep whatever they held
			// before.
			for (int i = 0; i < bMatchNum; i++)
			{
				iRet = astPVPMatchInfo[i].unpack(ref srcBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			iRet = srcBuf.readUInt8(ref bGamePlay);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// The timestamp is the last field, read as an unsigned 32-bit value.
			iRet = srcBuf.readUInt32(ref dwTimeStamp);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			return iRet;
		}
	}
}

// Stand-in for the TDR runtime (tsf4g_tdr_csharp): writes values into a byte buffer, network (big-endian) order unless disableEndian().
namespace tsf4g_tdr_csharp
{
public class TdrWriteBuf
{
	private byte[] beginPtr;
	private int position;
	private int length;
	private bool isNetEndian = true;

	public TdrWriteBuf(ref byte[] buf, int len)
	{
		beginPtr = buf;
		position = 0;
		length = (buf == null) ? 0 : System.Math.Min(System.Math.Max(len, 0), buf.Length);
	}

	// Writes in host (little-endian) order from now on.
	public void disableEndian()
	{
		isNetEndian = false;
	}

	// A copy of the bytes written so far.
	public byte[] getBeginPtr()
	{
		byte[] used = new byte[position];
		System.Array.Copy(beginPtr, 0, used, 0, position);
		return used;
	}

	public int getUsedSize()
	{
		return position;
	}

	// Skips n bytes (zeroed), to be filled in later with writeUInt32(v, pos).
	public TdrError.ErrorType reserve(int n)
	{
		if (n < 0 || length - position < n)
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
		}
		System.Array.Clear(beginPtr, position, n);
		position += n;
		return TdrError.ErrorType.TDR_NO_ERROR;
	}

	private TdrError.ErrorType write(int size, ulong src, int pos)
	{
		if (pos < 0 || length - pos < size)
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
		}
		for (int i = 0; i < size; i++)
		{
			int shift = isNetEndian ? (size - 1 - i) * 8 : i * 8;
			beginPtr[pos + i] = (byte)(src >> shift);
		}
		return TdrError.ErrorType.TDR_NO_ERROR;
	}

	private TdrError.ErrorType append(int size, ulong src)
	{
		TdrError.ErrorType ret = write(size, src, position);
		if (TdrError.ErrorType.TDR_NO_ERROR == ret) { position += size; }
		return ret;
	}

	public TdrError.ErrorType writeUInt8(byte src) { return append(1, src); }
	public TdrError.ErrorType writeInt8(sbyte src) { return append(1, (ulong)src); }
	public TdrError.ErrorType writeUInt16(ushort src) { return append(2, src); }
	public TdrError.ErrorType writeInt16(short src) { return append(2, (ulong)src); }
	public TdrError.ErrorType writeUInt32(uint src) { return append(4, src); }
	public TdrError.ErrorType writeInt32(int src) { return append(4, (ulong)src); }
	public TdrError.ErrorType writeFloat(float src) { return append(4, System.BitConverter.SingleToUInt32Bits(src)); }
	public TdrError.ErrorType writeUInt64(ulong src) { return append(8, src); }

	// Overwrites 4 bytes at pos (inside what is already written), e.g. a length reserved before a string.
	public TdrError.ErrorType writeUInt32(uint src, int pos)
	{
		if (pos + 4 > position)
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
		}
		return write(4, src, pos);
	}

	// Appends the first count bytes of src; byte order does not apply.
	public TdrError.ErrorType writeCString(byte[] src, int count)
	{
		if (count < 0 || src == null || src.Length < count)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (length - position < count)
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
		}
		System.Array.Copy(src, 0, beginPtr, position, count);
		position += count;
		return TdrError.ErrorType.TDR_NO_ERROR;
	}
}
}

// Stand-in for the TDR runtime (tsf4g_tdr_csharp): reads values from a byte buffer, network (big-endian) order unless disableEndian().
namespace tsf4g_tdr_csharp
{
public class TdrReadBuf
{
	private byte[] beginPtr;
	private int position;
	private int length;
	private bool isNetEndian = true;

	public TdrReadBuf()
	{
		beginPtr = new byte[0];
	}

	public TdrReadBuf(ref byte[] buf, int len)
	{
		set(ref buf, len);
	}

	public void set(ref byte[] buf, int len)
	{
		beginPtr = buf;
		position = 0;
		length = (buf == null) ? 0 : System.Math.Min(System.Math.Max(len, 0), buf.Length);
	}

	// Reads in host (little-endian) order from now on.
	public void disableEndian()
	{
		isNetEndian = false;
	}

	public int getUsedSize()
	{
		return position;
	}

	public int getLeftSize()
	{
		return length - position;
	}

	private TdrError.ErrorType read(int size, out ulong dest)
	{
		dest = 0;
		if (getLeftSize() < size)
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		for (int i = 0; i < size; i++)
		{
			int shift = isNetEndian ? (size - 1 - i) * 8 : i * 8;
			dest |= (ulong)beginPtr[position + i] << shift;
		}
		position += size;
		return TdrError.ErrorType.TDR_NO_ERROR;
	}

	public TdrError.ErrorType readUInt8(ref byte dest) { ulong v; TdrError.ErrorType ret = read(1, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = (byte)v; } return ret; }
	public TdrError.ErrorType readInt8(ref sbyte dest) { ulong v; TdrError.ErrorType ret = read(1, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = (sbyte)v; } return ret; }
	public TdrError.ErrorType readUInt16(ref ushort dest) { ulong v; TdrError.ErrorType ret = read(2, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = (ushort)v; } return ret; }
	public TdrError.ErrorType readInt16(ref short dest) { ulong v; TdrError.ErrorType ret = read(2, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = (short)v; } return ret; }
	public TdrError.ErrorType readUInt32(ref uint dest) { ulong v; TdrError.ErrorType ret = read(4, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = (uint)v; } return ret; }
	// Reads at an absolute position without moving the read position (a peek).
	public TdrError.ErrorType readUInt32(ref uint dest, int pos) { int old = position; position = pos; TdrError.ErrorType ret = readUInt32(ref dest); position = old; return ret; }
	public TdrError.ErrorType readFloat(ref float dest) { uint v = 0; TdrError.ErrorType ret = readUInt32(ref v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = System.BitConverter.UInt32BitsToSingle(v); } return ret; }
	public TdrError.ErrorType readInt32(ref int dest) { ulong v; TdrError.ErrorType ret = read(4, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = (int)v; } return ret; }
	public TdrError.ErrorType readUInt64(ref ulong dest) { ulong v; TdrError.ErrorType ret = read(8, out v); if (TdrError.ErrorType.TDR_NO_ERROR == ret) { dest = v; } return ret; }

	// Copies count bytes into dest (from its start); byte order does not apply.
	public TdrError.ErrorType readCString(ref byte[] dest, int count)
	{
		if (count < 0 || dest == null || dest.Length < count)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (getLeftSize() < count)
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		System.Array.Copy(beginPtr, position, dest, 0, count);
		position += count;
		return TdrError.ErrorType.TDR_NO_ERROR;
	}
}
}

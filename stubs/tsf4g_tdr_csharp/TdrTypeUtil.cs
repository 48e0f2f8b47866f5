// Stand-in for the TDR runtime (tsf4g_tdr_csharp): string helpers of the generated Protocol classes.
namespace tsf4g_tdr_csharp
{
public class TdrTypeUtil
{
	// Length of a NUL-terminated byte string: the bytes before the first 0 (the whole array if it holds none).
	public static int cstrlen(byte[] str)
	{
		int len = 0;
		while (len < str.Length && str[len] != 0)
		{
			len++;
		}
		return len;
	}
}
}

// Stand-in for the TDR runtime (tsf4g_tdr_csharp): the error codes its codec and the generated Protocol classes return.
namespace tsf4g_tdr_csharp
{
public class TdrError
{
	public enum ErrorType
	{
		TDR_NO_ERROR = 0,
		TDR_ERR_SHORT_BUF_FOR_WRITE = -1,
		TDR_ERR_SHORT_BUF_FOR_READ = -2,
		TDR_ERR_STR_LEN_TOO_SMALL = -3,
		TDR_ERR_STR_LEN_TOO_BIG = -4,
		TDR_ERR_STR_LEN_CONFLICT = -5,
		TDR_ERR_CUTVER_TOO_SMALL = -6,
		TDR_ERR_CUTVER_CONFILICT = -7,
		TDR_ERR_NET_CUTVER_INVALID = -8,
		TDR_ERR_REFER_SURPASS_COUNT = -9,
		TDR_ERR_SUSPICIOUS_SELECTOR = -10,
	}
}
}

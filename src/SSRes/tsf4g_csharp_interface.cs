using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// What every table row can do: reset itself, and write or read itself in TDR form up to a version.
/// </summary>
public interface tsf4g_csharp_interface
{
	TdrError.ErrorType construct();
	TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer);
	TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer);
}
}

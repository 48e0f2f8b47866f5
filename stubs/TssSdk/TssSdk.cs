// Stand-in for the TSS security SDK: the calls the game makes, doing nothing.
public class TssSdk
{
	public enum EGAMESTATUS
	{
		ENTERFOREGROUND = 1,
		ENTERBACKGROUND = 2,
	}

	public enum EENTRYID
	{
		EE_QQ = 1,
		EE_WX = 2,
	}

	public static void TssSdkInit(uint gameId)
	{
	}

	public static void TssSdkSetGameStatus(EGAMESTATUS status)
	{
	}

	public static void TssSdkSetUserInfo(EENTRYID entryId, string appId, string openId)
	{
	}
}

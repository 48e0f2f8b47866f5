namespace SSRes
{
/// <summary>
/// Web payment channels (IapProductDataAndroid.iPayChannel), in the order of the diamond shop's panels.
/// </summary>
public enum ENM_PAY_CHANNEL
{
	EPC_GOOGLE_WALLET = SSResMacros.EPC_GOOGLE_WALLET,
	EPC_MOL_CASH = SSResMacros.EPC_MOL_CASH,
	EPC_MOL_DIRECT = SSResMacros.EPC_MOL_DIRECT,
	EPC_BOKU = SSResMacros.EPC_BOKU,
	ENM_PAY_CHANNEL_TWTGA = 4,
}
}

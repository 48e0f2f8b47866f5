namespace Protocol
{
	/// <summary>
	/// Kinds of icon content the server shows (STIconContent.bIconType).
	/// </summary>
	public enum ENMICONTYPE
	{
		EIT_RECHARGE
	}
}

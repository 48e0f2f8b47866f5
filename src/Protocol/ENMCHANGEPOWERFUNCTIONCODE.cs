namespace Protocol
{
	/// <summary>
	/// Car power change modes (bChangePowerMode): 1 starts a timed change at the slow price, 2
	/// (ECPF_ADVANCE) finishes it at once at the fast price and raises the power level.
	/// </summary>
	public enum ENMCHANGEPOWERFUNCTIONCODE
	{
		ECPF_ADVANCE = 2
	}
}

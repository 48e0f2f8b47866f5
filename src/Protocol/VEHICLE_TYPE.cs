namespace Protocol
{
	/// <summary>
	/// Vehicle kinds (the VET_ constants of ProtocolMacros); VET_NORMAL and VET_BASE_CAR are both the
	/// normal car.
	/// </summary>
	public enum VEHICLE_TYPE
	{
		VET_NORMAL = ProtocolMacros.VET_NORMAL_CAR,
		VET_BASE_CAR = ProtocolMacros.VET_NORMAL_CAR,
		VET_RSHAPE_CAR = ProtocolMacros.VET_RSHAPE_CAR,
		VET_TRANSFOMER = ProtocolMacros.VET_TRANSFOMER
	}
}

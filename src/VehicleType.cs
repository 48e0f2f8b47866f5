/// <summary>
/// Kind of vehicle in VehicleParam.bVehicleType. The ordinary kinds are the values of
/// Protocol.VEHICLE_TYPE (0 to 2); the spirit vehicle comes after them.
/// </summary>
public enum VehicleType
{
	VT_SPIRIT = 3,		// spirit vehicle
}

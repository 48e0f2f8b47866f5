/// <summary>
/// A car's rate (chRate) above the plain 0: each gives more extra trophies in the garage.
/// </summary>
public enum N_VEHICLE_RATE_TYPE
{
	NVRT_X2 = 1,
	NVRT_X3 = 2,
	NVRT_X4 = 3,
}

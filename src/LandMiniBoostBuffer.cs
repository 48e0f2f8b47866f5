/// <summary>
/// Mini-boost variant that reports itself as the land mini-boost type.
/// </summary>
public class LandMiniBoostBuffer : SpecialMiniBoostBuffer
{
	public override EBufferType Type { get { return EBufferType.EBT_LAND_MINIBOOST; } }

}

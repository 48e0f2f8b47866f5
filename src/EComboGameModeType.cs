/// <summary>
/// Kinds of combo mode the server runs (STGameModeArray.bGameMode).
/// </summary>
public enum EComboGameModeType
{
	CGMT_SPEED = 0,
}

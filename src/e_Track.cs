/// <summary>
/// The five lanes of a formation row, left to right; Count is the number of lanes.
/// </summary>
public enum e_Track
{
    Track_0 = 0,
    Track_1,
    Track_2,
    Track_3,
    Track_4,
    Count,
}

/// <summary>
/// Buffer type with no behaviour of its own beyond the base class.
/// </summary>
public class MissileBuffer : BufferItem
{
}

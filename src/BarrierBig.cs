/// <summary>
/// A big barrier on the track (tag BarrablePickupItem): a car crashing into it from the front
/// or side smashes it and keeps DecelCoef of its speed; driven over from above it is picked up
/// like any item.
/// </summary>
public class BarrierBig : ssPickupItem
{
    public float DecelCoef = 0.6f;
}

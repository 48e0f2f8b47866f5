/// <summary>
/// One weapon of a flight-mode craft, its id and level, in the form dfMecha.InitByWeaponList takes.
/// </summary>
public class FMWeaponInfo
{
    public uint dwWeaponID = 0;
    public uint dwLevel = 1;

    public FMWeaponInfo()
    {
    }

    public FMWeaponInfo(uint weaponID, uint level)
    {
        dwWeaponID = weaponID;
        dwLevel = level;
    }
}

/// <summary>
/// What the buffers gained in a race, one counter per BufferGainType. GameDataStaticMgr keeps the
/// running totals; a buffer keeps a copy taken when it starts, so the difference is its own gain.
/// </summary>
public class BufferGain
{
	public int No2DestroyCarNum = 0;			// cars smashed in nitro
	public int MagneticGoldNum = 0;				// coins pulled in by the magnet
	public int MachineGunDestroyCarNum = 0;		// cars shot by the machine gun
	public int EnergyBombDestroyCarNum = 0;		// cars destroyed by the energy bomb
	public int GhostPassCarNum = 0;				// cars passed through as a ghost
	public int LargerTransDestroyCarNum = 0;	// cars smashed as the mecha
	public int CrazyRushDestroyCarNum = 0;		// cars smashed in the crazy rush
}

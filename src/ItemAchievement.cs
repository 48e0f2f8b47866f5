/*
 * Holds an achievement's ID, level and value on a scene object.
 */
using UnityEngine;

public class ItemAchievement : MonoBehaviour
{
	public ushort ID;
	public byte Level;
	public uint Value;
}

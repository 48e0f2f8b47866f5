using UnityEngine;

/// <summary>
/// Marks a track tile: its place in the run of tiles (set by the track as it lays the tile) and
/// whether it is a corner.
/// </summary>
public class ssTrackTilePool : MonoBehaviour
{
    public int Index = 0;
    public bool bCorner = false;
}

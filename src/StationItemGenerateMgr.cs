using UnityEngine;

/// <summary>
/// Lays out the traffic of a station stage from its formation group (the station base formations
/// that ssPlayerProfile loads into dfEnemyMobFormation): a formation of the group is drawn at
/// random and its rows come one after another as the player runs, each row putting a car in every
/// lane with a non-zero id, some way ahead of the player. When a formation is used up the next one
/// is drawn. A group with no formations generates nothing.
/// </summary>
public class StationItemGenerateMgr
{
    /// <summary>
    /// Metres the player runs between two rows.
    /// </summary>
    public float RowSpacing = 40f;

    /// <summary>
    /// Metres ahead of the player where a row appears.
    /// </summary>
    public float GenerateDistance = 150f;

    private uint mFormationGroup = 0;
    private dfEnemyMobFormation mFormation = null;
    private float mNextRowMileage = 0f;
    private int[] mRow = new int[(int)e_Track.Count];

    public void Initialize(uint formationGroup)
    {
        mFormationGroup = formationGroup;
        mFormation = null;
        mNextRowMileage = RowSpacing;
    }

    public void Update()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (player == null || ssTrackManager.Instance == null || ssNPCVehicleManager.Instance == null)
        {
            return;
        }

        float mileage = player.GetRunMileage();
        if (mileage < mNextRowMileage)
        {
            return;
        }
        mNextRowMileage = mileage + RowSpacing;

        if (mFormation == null)
        {
            mFormation = dfEnemyMobFormation.RandomFormation(mFormationGroup);
            if (mFormation == null)
            {
                return;
            }
            mFormation.Reset();
        }

        System.Array.Clear(mRow, 0, mRow.Length);
        if (mFormation.GetCurFormationInfo(ref mRow))
        {
            GameObject tile = ssTrackManager.Instance.GetTileByZ(player.Position.z);
            if (tile != null)
            {
                for (int lane = 0; lane < mRow.Length; ++lane)
                {
                    if (mRow[lane] != 0)
                    {
                        // Lanes 0..4 of a formation are channels -TrackWidth..TrackWidth.
                        ssNPCVehicleManager.Instance.GenerateSpecNpc(tile, GenerateDistance, lane - (int)ssTrackManager.TrackWidth);
                    }
                }
            }
        }

        if (!mFormation.MoveToNext())
        {
            mFormation = null;
        }
    }
}

using UnityEngine;

/// <summary>
/// Base of the race helpers (buffers, statistics, rock fall): shortcuts to the parts of the
/// running race. Everything is looked up through ssGameWorld on each use, so a possessed truck
/// or a new race is seen at once.
/// </summary>
public class CommonMethodInterface : MonoBehaviour
{
    protected ssGameWorld GameWorld
    {
        get { return ssGameWorld.Instance; }
    }

    protected ssPlayerVehicle player
    {
        get { return ssPlayerVehicle.Instance; }
    }

    protected Transform playerTrans
    {
        get
        {
            ssPlayerVehicle p = player;
            return p != null ? p.selfTransform : null;
        }
    }

    protected ssNPCVehicleManager npcMgr
    {
        get { return ssNPCVehicleManager.Instance; }
    }

    protected ssBufferMgr BufferMgr
    {
        get { return GameWorld != null ? GameWorld.BufferMgr : null; }
    }

    protected ssBossManager BossMgr
    {
        get { return ssBossManager.Instance; }
    }

    protected ssPlayerInfo PlayerInfo
    {
        get { return ssPlayerInfo.Instance; }
    }

    /// <summary>
    /// The score pop-up panel on the in-race UI; null before the UI exists.
    /// </summary>
    protected ScoreAdded uiScoAdded
    {
        get
        {
            if (GameWorld == null || GameWorld.GameUI == null)
            {
                return null;
            }
            return GameWorld.GameUI.GetComponent<ScoreAdded>();
        }
    }
}

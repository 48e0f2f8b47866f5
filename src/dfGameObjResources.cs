using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs of one kind (enemy mechas, bosses, items, bombs), found by id. ResPath is their
/// resource path with {0} for the id, e.g. "FlightMode/Mecha_{0}". Each prefab carries an
/// ssObjectPool and is itself the pool its copies come from. WarmupIDs lists, comma separated, the
/// ids whose prefabs are warmed up when the level starts.
/// </summary>
public class dfGameObjResources : MonoBehaviour
{
    public string ResPath = "";
    public string WarmupIDs = "";

    private Dictionary<int, ssObjectPool> mPools = new Dictionary<int, ssObjectPool>();

    /// <summary>
    /// The pool of the prefab with this id, loaded on first use; null when there is no such prefab
    /// or it has no ssObjectPool.
    /// </summary>
    public ssObjectPool GenerateGameObjPool(int resID)
    {
        ssObjectPool pool;
        if (!mPools.TryGetValue(resID, out pool) || pool == null)
        {
            GameObject prefab = LoadPrefab(resID);
            pool = (prefab != null) ? prefab.GetComponent<ssObjectPool>() : null;
            if (pool != null)
            {
                mPools[resID] = pool;
            }
        }
        return pool;
    }

    public void GetWarmupGameObject(ref List<GameObject> _result, int resID)
    {
        GameObject prefab = LoadPrefab(resID);
        if (prefab != null && !_result.Contains(prefab))
        {
            _result.Add(prefab);
        }
    }

    public void GetWarmupGameObjects(ref List<GameObject> _result)
    {
        if (string.IsNullOrEmpty(WarmupIDs))
        {
            return;
        }
        foreach (string id in WarmupIDs.Split(','))
        {
            int resID;
            if (int.TryParse(id.Trim(), out resID))
            {
                GetWarmupGameObject(ref _result, resID);
            }
        }
    }

    GameObject LoadPrefab(int resID)
    {
        if (string.IsNullOrEmpty(ResPath))
        {
            return null;
        }
        return Resources.Load(string.Format(ResPath, resID)) as GameObject;
    }
}

/*
 * Spawns a row of pooled objects on a tile when the gas-stage index reaches the next queued
 * station index. Init must run first so that pool comes from the template's runtime pool.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RewardLevelConfig
{
    [System.NonSerialized]
    public ssObjectPool pool;
    public GameObject template;
    public List<int> m_AppearGasStationIndex = new List<int>();

    public void Init()
    {
        if (template != null)
        {
            pool = template.GetComponent<ssObjectPool>().RuntimePool;
        }
    }

    public void PutFlyBufferItem(GameObject Tile, int gasStageIndex)
    {
        // Indices are used from the front in order: queue [3,5] with stage 4 removes 3 and spawns
        // nothing.
        if (m_AppearGasStationIndex.Count == 0 || gasStageIndex < m_AppearGasStationIndex[0])
        {
            return;
        }

        int station = m_AppearGasStationIndex[0];
        m_AppearGasStationIndex.RemoveAt(0);
        if (gasStageIndex > station)
        {
            return;
        }

        // All five copies share one random z in [200, 220], at x = -10, -5, 0, 5, 10.
        float z = UnityEngine.Random.Range(200f, 220f);
        for (int i = -2; i <= 2; i++)
        {
            GameObject FlyBuffer = ssGameWorld.Clone(pool, Tile.transform);
            if (FlyBuffer)
            {
                FlyBuffer.transform.localPosition = new Vector3(i * 5, 0.5f, z);
            }
        }
    }
}

/*
 * Picks a random item from a group of prefab configs, weighted by level. GetTotalLevel must run
 * first for the same level, since GetRandomItem draws against the total it stores.
 */
using UnityEngine;

[System.Serializable]
public class LevelProbality
{
    public int Level;
    public int Probality;

    public int MaxCount = 20;
}

[System.Serializable]
public class ProbalityItemsCfg
{
    public ProbalityPrefabCfg[] cfgs;
    public int probality;
    int mTotalProbality;
    public int minAppearLevel = 0;
    public int maxAppearLevel = -1;

    public void Init()
    {
        foreach (var item in cfgs)
        {
            item.Init();
        }        
    }

    public void Clear()
    {
        foreach (var item in cfgs)
        {
            item.Clear();
        }
    }

    public int GetTotalLevel(int Level)
    {
        mTotalProbality = 0;

        // Outside the level window the group weighs zero; a maxAppearLevel of -1 leaves the top
        // open.
        if (Level < minAppearLevel|| Level > maxAppearLevel && maxAppearLevel != -1) return 0;

        foreach (var item in cfgs)
        {
            mTotalProbality += item.GetProbality(Level);
        }

        return mTotalProbality;
    }

    public GameObject GetRandomItem(int Level, Transform parent)
    {
       
        // probality works as a percent gate: the roll spans 0 to 99, so 100 or more always passes.
        if (Random.Range(0, 100) > probality) return null;

        // With weights 3 and 5 the total is 8; a roll of 4 drops to 1, then to -4, picking the
        // second item.
        int rand = Random.Range(0, mTotalProbality);

        if (mTotalProbality > 0)
        {
            foreach (var item in cfgs)
            {
                rand -= item.GetProbality(Level);
                if (rand < 0)
                {
                    return ssGameWorld.Clone(item.pool, parent);
                }
            }
        }

        return null;
    }
}

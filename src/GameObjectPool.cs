using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of empty root objects (the moving compass nodes of a race), on the ssGameWorld object.
/// Allocate hands out a root with the given name at the origin; Del takes one back, leaving its
/// children where they are in the world.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    private static GameObjectPool mInstance = null;
    public static GameObjectPool Instance
    {
        get { return mInstance; }
    }

    private List<GameObject> mFree = new List<GameObject>();
    private List<GameObject> mAllocated = new List<GameObject>();

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    /// <summary>
    /// Forgets what the last scene left behind; those objects went with it.
    /// </summary>
    public void Init()
    {
        mInstance = this;
        mFree.Clear();
        mAllocated.Clear();
    }

    public GameObject Allocate(string name)
    {
        GameObject go = null;
        while (go == null && mFree.Count > 0)
        {
            go = mFree[mFree.Count - 1];
            mFree.RemoveAt(mFree.Count - 1);
        }

        if (go == null)
        {
            go = new GameObject(name);
        }
        else
        {
            go.name = name;
            go.active = true;
        }

        Transform t = go.transform;
        t.parent = null;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        mAllocated.Add(go);
        return go;
    }

    public void Del(ref GameObject go)
    {
        if (go == null)
        {
            go = null;
            return;
        }

        go.transform.DetachChildren();
        go.active = false;
        mAllocated.Remove(go);
        if (!mFree.Contains(go))
        {
            mFree.Add(go);
        }
        go = null;
    }

    /// <summary>
    /// Destroys every root of the pool, handed out or waiting.
    /// </summary>
    public void ForceClear()
    {
        foreach (GameObject go in mAllocated)
        {
            if (go != null)
            {
                // As Del does: what hangs below a pooled root (the player car under the compass) is not destroyed with it.
                go.transform.DetachChildren();
                Destroy(go);
            }
        }
        foreach (GameObject go in mFree)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        mAllocated.Clear();
        mFree.Clear();
    }
}

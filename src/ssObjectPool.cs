using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of the object it sits on. On a template (a prefab or a kept scene object) it
/// is the pool: Alloc hands out an active copy, reusing a recycled one when there is one. On a
/// copy it is the way back: Recycle deactivates the copy and returns it to its pool, now or after
/// a delay. Recycle on an object that came from no pool destroys it; on a pool itself it does nothing.
/// </summary>
public class ssObjectPool : MonoBehaviour
{
    /// <summary>
    /// Copies handed out with a life time give themselves back once it is over.
    /// </summary>
    public bool AutoRecycle = false;

    [NonSerialized]
    private ssObjectPool mOwner = null;
    [NonSerialized]
    private List<GameObject> mFree = null;
    [NonSerialized]
    private List<GameObject> mAllocated = null;
    [NonSerialized]
    private float mRecycleTime = -1f;

    /// <summary>
    /// The pool to allocate from: the owner for a copy, itself for a template.
    /// </summary>
    public ssObjectPool RuntimePool
    {
        get { return (mOwner != null) ? mOwner : this; }
    }

    public GameObject Alloc()
    {
        if (mOwner != null)
        {
            return mOwner.Alloc();
        }
        if (mFree == null)
        {
            mFree = new List<GameObject>();
            mAllocated = new List<GameObject>();
        }

        GameObject go = null;
        while (go == null && mFree.Count > 0)
        {
            go = mFree[mFree.Count - 1];
            mFree.RemoveAt(mFree.Count - 1);
        }

        if (go != null)
        {
            go.transform.parent = null;
            go.active = true;
            // Reused objects reset themselves.
            BaseBehaviour behaviour = go.GetComponent<BaseBehaviour>();
            if (behaviour != null)
            {
                behaviour.PoolReset();
            }
        }
        else
        {
            go = Instantiate(gameObject) as GameObject;
            go.name = gameObject.name;
            ssObjectPool copy = go.GetComponent<ssObjectPool>();
            copy.mOwner = this;
            copy.mFree = null;
            copy.mAllocated = null;
            copy.mRecycleTime = -1f;
            go.active = true;
        }

        for (int i = mAllocated.Count - 1; i >= 0; --i)
        {
            if (mAllocated[i] == null)
            {
                mAllocated.RemoveAt(i);
            }
        }
        mAllocated.Add(go);
        return go;
    }

    public GameObject Alloc(Vector3 position, Quaternion rotation)
    {
        GameObject go = Alloc();
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go;
    }

    public GameObject Alloc(Vector3 position, Quaternion rotation, float lifeTime)
    {
        GameObject go = Alloc(position, rotation);
        if (RuntimePool.AutoRecycle && lifeTime > 0f)
        {
            go.GetComponent<ssObjectPool>().Recycle(lifeTime);
        }
        return go;
    }

    /// <summary>
    /// A copy placed under parent at the given local placement; its component T.
    /// </summary>
    public T AllocEx<T>(Vector3 localPosition, Quaternion localRotation, Vector3 localScale, Transform parent) where T : Component
    {
        GameObject go = Alloc();
        Transform t = go.transform;
        t.parent = parent;
        t.localPosition = localPosition;
        t.localRotation = localRotation;
        t.localScale = localScale;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Gives the object back after delay seconds (now for a delay of 0 or less); detach also
    /// takes it off its parent.
    /// </summary>
    public void Recycle(float delay = -1f, bool detach = false)
    {
        if (detach)
        {
            transform.parent = null;
        }
        if (delay > 0f)
        {
            mRecycleTime = Time.time + delay;
            return;
        }

        mRecycleTime = -1f;
        if (mOwner == null)
        {
            if (mFree == null)
            {
                Destroy(gameObject);
            }
            return;
        }

        gameObject.active = false;
        if (mOwner.mFree != null && !mOwner.mFree.Contains(gameObject))
        {
            mOwner.mAllocated.Remove(gameObject);
            mOwner.mFree.Add(gameObject);
        }
    }

    /// <summary>
    /// Destroys every copy of this pool, handed out or waiting.
    /// </summary>
    public void ForceClear()
    {
        if (mFree == null)
        {
            return;
        }
        foreach (GameObject go in mFree)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        foreach (GameObject go in mAllocated)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        mFree.Clear();
        mAllocated.Clear();
    }

    void Update()
    {
        if (mRecycleTime >= 0f && Time.time >= mRecycleTime)
        {
            Recycle();
        }
    }
}

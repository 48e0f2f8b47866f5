using System;

/// <summary>
/// Holds an engine object without keeping it alive; Target is null once the object is collected
/// or destroyed.
/// </summary>
public class ssWeakRef<T> where T : UnityEngine.Object
{
    private WeakReference mRef = null;

    public ssWeakRef(T target)
    {
        Target = target;
    }

    public T Target
    {
        get
        {
            T target = (mRef != null) ? mRef.Target as T : null;
            // A destroyed engine object compares equal to null.
            return (target != null) ? target : null;
        }
        set
        {
            mRef = (value != null) ? new WeakReference(value) : null;
        }
    }

    public bool IsValid
    {
        get { return Target != null; }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Delayed calls and named coroutines on real time, pumped by ssGame.Update with
/// Time.realtimeSinceStartup, so they keep running while Time.timeScale is 0. SetPause(true)
/// stops the clock: a delay counts only unpaused time. A coroutine may yield null (next update)
/// or a number of seconds to wait.
/// </summary>
public class CoroutineManager
{
    class InvokeItem
    {
        public object target;       // an instance, or a Type for a static method
        public string method;
        public float time;
        public object[] args;
    }

    class CoroutineItem
    {
        public IEnumerator routine;
        public string name;
        public float time;
    }

    static List<InvokeItem> mInvokes = new List<InvokeItem>();
    static List<CoroutineItem> mCoroutines = new List<CoroutineItem>();
    static float mLastRealTime = 0f;
    static float mTime = 0f;            // unpaused seconds
    static bool mPaused = false;

    /// <summary>
    /// Starts counting from realTime, unpaused (a new scene starts running).
    /// </summary>
    public static void Init(float realTime)
    {
        mLastRealTime = realTime;
        mPaused = false;
    }

    public static void SetPause(bool bPause)
    {
        mPaused = bPause;
    }

    public static void Clear()
    {
        mInvokes.Clear();
        mCoroutines.Clear();
    }

    /// <summary>
    /// Calls target's method (any access; target may be a Type for a static method) with args
    /// after delay seconds.
    /// </summary>
    public static void Invoke(object target, string method, float delay, params object[] args)
    {
        InvokeItem item = new InvokeItem();
        item.target = target;
        item.method = method;
        item.time = mTime + delay;
        item.args = (args != null && args.Length > 0) ? args : null;
        mInvokes.Add(item);
    }

    public static void RemoveInvoke(object target, string method)
    {
        for (int i = mInvokes.Count - 1; i >= 0; --i)
        {
            if (mInvokes[i].target == target && mInvokes[i].method == method)
            {
                mInvokes.RemoveAt(i);
            }
        }
    }

    public static void StartCoroutine(IEnumerator routine, string name)
    {
        CoroutineItem item = new CoroutineItem();
        item.routine = routine;
        item.name = name;
        item.time = mTime;
        mCoroutines.Add(item);
    }

    public static void RemoveCoroutine(string name)
    {
        for (int i = mCoroutines.Count - 1; i >= 0; --i)
        {
            if (mCoroutines[i].name == name)
            {
                mCoroutines.RemoveAt(i);
            }
        }
    }

    public static void Update(float realTime)
    {
        float delta = realTime - mLastRealTime;
        mLastRealTime = realTime;
        if (mPaused)
        {
            return;
        }
        mTime += Mathf.Max(0f, delta);

        // Items added by the calls below wait for the next update.
        List<InvokeItem> dueInvokes = new List<InvokeItem>();
        foreach (InvokeItem item in mInvokes)
        {
            if (item.time <= mTime)
            {
                dueInvokes.Add(item);
            }
        }
        foreach (InvokeItem item in dueInvokes)
        {
            // Skip items removed (or cleared) by an earlier call of this update.
            if (mInvokes.Remove(item))
            {
                Call(item);
            }
        }

        List<CoroutineItem> dueCoroutines = new List<CoroutineItem>();
        foreach (CoroutineItem item in mCoroutines)
        {
            if (item.time <= mTime)
            {
                dueCoroutines.Add(item);
            }
        }
        foreach (CoroutineItem item in dueCoroutines)
        {
            if (!mCoroutines.Contains(item))
            {
                continue;
            }
            bool alive;
            try
            {
                alive = item.routine.MoveNext();
            }
            catch (Exception e)
            {
                // As in Unity, a failing coroutine is logged and stopped.
                Debug.LogError(e.ToString());
                alive = false;
            }
            if (!alive)
            {
                mCoroutines.Remove(item);
                continue;
            }

            object wait = item.routine.Current;
            item.time = mTime;
            if (wait is float || wait is int || wait is double)
            {
                item.time += Convert.ToSingle(wait);
            }
        }
    }

    static void Call(InvokeItem item)
    {
        // A destroyed engine object gets no more calls.
        if (item.target is UnityEngine.Object && (item.target as UnityEngine.Object) == null)
        {
            return;
        }

        Type type = item.target as Type;
        object instance = null;
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic;
        if (type != null)
        {
            flags |= BindingFlags.Static;
        }
        else
        {
            if (item.target == null)
            {
                return;
            }
            type = item.target.GetType();
            instance = item.target;
            flags |= BindingFlags.Instance;
        }

        int argCount = (item.args == null) ? 0 : item.args.Length;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
            {
                if (m.Name == item.method && m.GetParameters().Length == argCount)
                {
                    try
                    {
                        m.Invoke(instance, item.args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException.ToString());
                    }
                    return;
                }
            }
        }
        Debug.LogError("CoroutineManager.Invoke: " + type + " has no method " + item.method);
    }
}

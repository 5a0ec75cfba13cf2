using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs callbacks on the main thread. Any thread queues a callback with its arguments; the
/// queue is emptied at the frame step, in the order the callbacks were queued. The component
/// creates itself on the first queued callback, so no scene object is needed.
/// </summary>
public class ISEventProcessor : MonoBehaviour
{
    protected static ISEventProcessor Instance;
    protected static readonly object __lock = new object();
    protected static List<Action> __queue = new List<Action>();

    public static void QueueEvent(Action _callback)
    {
        if (_callback == null)
        {
            return;
        }
        lock (__lock)
        {
            __queue.Add(_callback);
            if (Instance == null)
            {
                GameObject go = new GameObject("ISEventProcessor");
                DontDestroyOnLoad(go);
                Instance = go.AddComponent<ISEventProcessor>();
            }
        }
    }

    public static void QueueEvent<T>(Action<T> _callback, T _p1)
    {
        if (_callback != null) QueueEvent(() => _callback(_p1));
    }

    public static void QueueEvent<T>(Action<bool, T> _callback, bool _p1, T _p2)
    {
        QueueEvent<bool, T>(_callback, _p1, _p2);
    }

    public static void QueueEvent<T1, T2>(Action<T1, T2> _callback, T1 _p1, T2 _p2)
    {
        if (_callback != null) QueueEvent(() => _callback(_p1, _p2));
    }

    public static void QueueEvent<T1, T2, T3>(Action<T1, T2, T3> _callback, T1 _p1, T2 _p2, T3 _p3)
    {
        if (_callback != null) QueueEvent(() => _callback(_p1, _p2, _p3));
    }

    public static void QueueEvent<T1, T2, T3, T4>(Action<T1, T2, T3, T4> _callback, T1 _p1, T2 _p2, T3 _p3, T4 _p4)
    {
        if (_callback != null) QueueEvent(() => _callback(_p1, _p2, _p3, _p4));
    }

    /// <summary>
    /// Runs the callbacks queued before this frame; those they queue run at the next frame. An
    /// exception in one callback is logged and the others still run.
    /// </summary>
    protected void Update()
    {
        List<Action> events;
        lock (__lock)
        {
            if (__queue.Count == 0)
            {
                return;
            }
            events = __queue;
            __queue = new List<Action>();
        }
        for (int i = 0; i < events.Count; i++)
        {
            try
            {
                events[i]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    protected void OnDestroy()
    {
        lock (__lock)
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}

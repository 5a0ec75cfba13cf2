using System;

/// <summary>
/// Lets a callback be queued on the main thread from itself: _callback.QueueEvent(args) is
/// ISEventProcessor.QueueEvent(_callback, args).
/// </summary>
public static class ISEventProcessorExtension
{
    public static void QueueEvent(this Action _callback)
    {
        ISEventProcessor.QueueEvent(_callback);
    }

    public static void QueueEvent<T>(this Action<T> _callback, T _p1)
    {
        ISEventProcessor.QueueEvent(_callback, _p1);
    }

    public static void QueueEvent<T1, T2>(this Action<T1, T2> _callback, T1 _p1, T2 _p2)
    {
        ISEventProcessor.QueueEvent(_callback, _p1, _p2);
    }
}

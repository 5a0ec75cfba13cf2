// Stand-in for CielaSpike Thread Ninja (coroutines run on a background thread).
// Small working replacement: the coroutine is stepped to its end on a thread-pool task; Wait() yields until then.
using System;
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public enum TaskState { Running, Done, Error }

    public class Task
    {
        volatile TaskState state = TaskState.Running;
        public TaskState State { get { return state; } }

        internal Task(IEnumerator routine)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    while (routine.MoveNext()) { }
                    state = TaskState.Done;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    state = TaskState.Error;
                }
            });
        }

        // Coroutine that waits (a frame at a time) until the background work ends.
        public IEnumerator Wait()
        {
            while (state == TaskState.Running) yield return null;
        }
    }

    public static class TaskExtension
    {
        public static void StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
        {
            task = new Task(routine);
        }
    }
}

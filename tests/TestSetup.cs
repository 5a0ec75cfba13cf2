using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Internal;

// The tests share the engine stand-in's one world, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the apps' data folder at a fresh folder before anything reads it, and starts apps the way the host does.
/// </summary>
static class TestSetup
{
    public static readonly List<string> Log = new List<string>();

    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bs_tests_" + Environment.ProcessId);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("BS_DATA_PATH", dir);
        Application.logMessageReceived += (text, stack, type) => { lock (Log) Log.Add(type + ": " + text); };
    }

    /// <summary>
    /// Creates the UI controller on a new GameObject (Awake), as the host does, once the apps that earlier tests
    /// started are gone, as the engine unloads a scene before it loads the next.
    /// </summary>
    public static T StartApp<T>() where T : MonoBehaviour
    {
        UnloadApps();
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// Steps frames until the condition holds or both the frame count and a few seconds (for the stand-ins' threads
    /// on a busy machine) have run out; answers the condition.
    /// </summary>
    public static bool StepUntil(Func<bool> _condition, int _frames = 300)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; (i < _frames || clock.Elapsed.TotalSeconds < 5) && !_condition(); i++)
        {
            Engine.Step();
            System.Threading.Thread.Sleep(1);
        }
        return _condition();
    }

    /// <summary>Destroys the apps left running, each once its start has shown a page: a start under way would show it on the next app.</summary>
    public static void UnloadApps()
    {
        for (ISUIController app; (app = UnityEngine.Object.FindObjectOfType<ISUIController>()) != null; Engine.Step())
        {
            StepUntil(() => app.getCurrentScreenName() != "");
            UnityEngine.Object.Destroy(app.gameObject);
        }
    }

    /// <summary>
    /// Empties the backend stand-in's data, once the apps of earlier tests are unloaded and the feed records they
    /// queued are written: else these would reach the next test's streams.
    /// </summary>
    public static void ResetData()
    {
        UnloadApps();
        ISAWSKinesisQueueMgr.BE_OFFLINE = false;
        StepUntil(() => ISAWSKinesisQueueMgr.GetQueueSize() == 0);
        Amazon.LocalData.Reset();
    }

    /// <summary>The app's screen controller for a screen code, as the app finds it when it shows that screen.</summary>
    public static T Screen<T>(ISUIController _ui, string _code) where T : class
    {
        return (T)typeof(ISUIController).GetMethod("findScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(_ui, new object[] { _code });
    }

    public static void Step(int _frames = 1)
    {
        for (int i = 0; i < _frames; i++) Engine.Step();
    }

    /// <summary>The log lines (of every kind) since the last clear.</summary>
    public static List<string> TakeLog()
    {
        lock (Log) { var copy = new List<string>(Log); Log.Clear(); return copy; }
    }
}

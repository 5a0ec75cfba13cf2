// The engine's part: creates a GameObject carrying the app's UI controller (Awake, OnEnable), then steps frames
// (Start, Update, coroutines) until Application.Quit() or the frame count. The log goes to the console.
// $BS_FFMPEG, when set, is the ffmpeg that the live-streaming app runs (its install path on other platforms).
// usage: dotnet run --project host -- <UI controller class> [frames]
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: dotnet run --project host -- <UI controller class> [frames]");
            return 2;
        }
        Type type = Type.GetType(args[0] + ", Scripts");
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
        {
            Console.WriteLine("No MonoBehaviour named " + args[0] + " in Scripts");
            return 2;
        }
        int frames = args.Length > 1 ? int.Parse(args[1]) : 300;

        string ffmpeg = Environment.GetEnvironmentVariable("BS_FFMPEG");
        if (!string.IsNullOrEmpty(ffmpeg)) BSFFMpegPipe.PATH_TO_FFMPEG_WIN = ffmpeg;

        new GameObject(type.Name).AddComponent(type);
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames && !Engine.quitRequested; i++)
        {
            Engine.Step();
            // keep game time near real time, for what waits on other threads or the network
            int ahead = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Console.WriteLine("host: stopped after " + Time.frameCount + " frames" + (Engine.quitRequested ? " (Application.Quit)" : ""));
        return 0;
    }
}

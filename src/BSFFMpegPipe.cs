using System;
using System.IO;

using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;


// This class handles creating sub-processes to use FFmpeg. It handles all of the specifics of setting up
// sub-process objects; handling all of their IO streams; and processing their output format, waiting for
// their termination and other such things.

public class BSFFMpegPipe : IDisposable {
	/// <summary>
	/// Fixed install locations; the encoder is not looked up on the system path, so it must exist
	/// at exactly this path on each platform.
	/// </summary>
	public static string PATH_TO_FFMPEG_MAC = "/usr/local/opt/ffmpeg/bin/ffmpeg";
    public static string PATH_TO_FFMPEG_WIN = "C:/ffmpeg/bin/ffmpeg.exe";

    public static string GetPathToFFMPEG() {
        if (ISUnityUtils.IsMac()) {
            return PATH_TO_FFMPEG_MAC;
        }
        return PATH_TO_FFMPEG_WIN;
	}


    /// <summary>
    /// Set once closing starts; after that sendData drops frames and Dispose does nothing more.
    /// </summary>
    protected bool __terminate;

    protected Process __subprocess;

    private Task<string> __stderrTask;


    public BSFFMpegPipe(string _arguments) {

        Debug.Log("ffmpeg " + _arguments);

        // Starts the encoder at construction, so a missing executable fails here rather than on
        // the first frame.
        __subprocess = Process.Start(new ProcessStartInfo {
            FileName = BSFFMpegPipe.GetPathToFFMPEG(),
            Arguments = _arguments,
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardInput = true, // clients can choose to write to STDIN or not; either way it must be redirected
            RedirectStandardOutput = true, // required redirect or else reading will throw exceptions
            RedirectStandardError = true
        });
        __stderrTask = __subprocess.StandardError.ReadToEndAsync();
    }


    public string closeAndGetOutput() {
        if (__subprocess == null) return "";

        __terminate = true;


        // Closing stdin lets the encoder finish its output; one still running after the wait (a
        // looped image input never ends) is killed. WaitForExit makes stderr complete before it is read.
        if (!__subprocess.HasExited) {
            // attempt to terminate the FFmpeg process "nicely", causing it to save the video file, etc

            __subprocess.StandardInput.Close();

            if (!__subprocess.WaitForExit(5000)) __subprocess.Kill();
            __subprocess.WaitForExit();
        }


        // get return messages as reported by ffmpeg
        StreamReader reader = __subprocess.StandardError;

        // Read only after the process has ended, so this returns the encoder's full log instead of
        // blocking on a live stream.
        string output = __stderrTask.Result;


        // cleanup

        __subprocess.Close();
        __subprocess.Dispose();

        reader.Close();
        reader.Dispose();

        // Cleared so a second close returns an empty string instead of touching a disposed
        // process.
        __subprocess = null;

        return output;
    }



    // Called by the client to provide a byte[] of raw frame data to be appended onto the appropriate stream
    public void sendData(byte[] _data) {
        if (!__terminate && __subprocess != null) {
            // An encoder that quit on its own is closed here and its log printed once; later calls
            // see a null process and do nothing.
            if (__subprocess.HasExited) {
                Debug.LogError("Process is over!!");
                string outLog = closeAndGetOutput();
                Debug.LogError("Output from FFMPEG:");
                Debug.LogError(outLog);
                return;
            }

            Stream inputStream = __subprocess.StandardInput.BaseStream;

            try {
                // Write errors are logged but not rethrown, so a broken pipe never stops the
                // caller's frame loop.
                inputStream.Write(_data, 0, _data.Length);
                inputStream.Flush();
            } catch (Exception e) {
                Debug.LogError("FFMPEG Pipe: exception: " + e.Message);
                Debug.LogError("FFMPEG Pipe: exception: " + e.ToString());
                Debug.LogError("FFMPEG Pipe: error while writing " + _data.Length + " bytes to stdin");
            }
        }
    }


    public void Dispose() {
        // Skipped when closeAndGetOutput already ran.
        if (!__terminate) {
            closeAndGetOutput();
        }
    }

    /// <summary>
    /// The finalizer only warns; it cannot stop the process, so callers must close or dispose.
    /// </summary>
    ~BSFFMpegPipe() {
        if (!__terminate) {
            Debug.LogError("An unfinalized FFmpegPipe object was detected. It should be explicitly closed or disposed before being garbage-collected.");
        }
    }
}

// Stand-in for the RenderHeads AVPro Movie Capture plug-in (RenderHeads.Media.AVProMovieCapture): a video encoder.
// Plain stand-in, no encoding: creating a file recorder writes an empty file at the path given; start and stop
// only change the capturing state.
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProMovieCapture
{
    public static class NativePlugin
    {
        public enum PixelFormat { RGBA32 }

        static int nextHandle;

        public static int CreateRecorderVideo(string filename, uint width, uint height, int frameRate, int format, bool isTopDown,
            int videoCodecIndex, bool hasAudio, int audioSampleRate, int audioChannelCount, int audioInputDeviceIndex,
            int audioCodecIndex, bool isRealTime, bool useMediaFoundationH264, bool supportAlpha, bool forceGpuFlush)
        {
            try { File.WriteAllBytes(filename, new byte[0]); }
            catch (IOException) { return -1; }
            catch (System.UnauthorizedAccessException) { return -1; }
            return nextHandle++;
        }

        // named pipes are not served by this stand-in
        public static int CreateRecorderPipe(string filename, uint width, uint height, int frameRate, int format, bool isTopDown,
            bool supportAlpha, bool forceGpuFlush)
        {
            return -1;
        }
    }

    public static class Utils
    {
        public static bool DriveFreeBytes(string folderName, ref ulong freeBytes)
        {
            try { freeBytes = (ulong)new DriveInfo(folderName).AvailableFreeSpace; return true; }
            catch (System.ArgumentException) { return false; }
            catch (IOException) { return false; }
        }
    }

    public class MouseCursor : MonoBehaviour { }

    public class UnityAudioCapture : MonoBehaviour
    {
        public int NumChannels { get { return 2; } }
    }

    public class CaptureBase : MonoBehaviour
    {
        public enum OutputType { VideoFile, NamedPipe }

        protected OutputType _outputType;
        protected string _filePath;
        protected int _handle = -1;
        protected bool _capturing;

        protected NativePlugin.PixelFormat _pixelFormat;
        protected int _targetWidth, _targetHeight;
        protected float _frameRate = 30f;
        protected RenderTexture _renderTexture;
        protected bool _isTopDown = true, _flipVertically, _supportAlpha, _forceGpuFlush;
        protected bool _isRealTime = true;

        protected int _forceVideoCodecIndex = -1;
        protected int _codecIndex;
        protected string _codecName;
        protected bool _useMediaFoundationH264;

        protected bool _noAudio = true;
        protected int _audioDeviceIndex = -1, _audioCodecIndex = -1;
        protected string _audioDeviceName, _audioCodecName;
        protected UnityAudioCapture _audioCapture;
        protected int _unityAudioSampleRate, _unityAudioChannelCount;

        protected MouseCursor _mouseCursor;
        protected bool _captureMouseCursor;

        protected int _minimumDiskSpaceMB;
        protected long _freeDiskSpaceMB;

        protected int _numDroppedFrames, _numDroppedEncoderFrames, _numEncodedFrames, _totalEncodedSeconds;

        public int NumDroppedFrames { get { return _numDroppedFrames; } }
        public int NumDroppedEncoderFrames { get { return _numDroppedEncoderFrames; } }
        public int NumEncodedFrames { get { return _numEncodedFrames; } }
        public int TotalEncodedSeconds { get { return _totalEncodedSeconds; } }

        protected void SelectRecordingResolution(int width, int height)
        {
            _targetWidth = width;
            _targetHeight = height;
        }

        // no codec list on this machine: the forced index is taken as it is
        protected void SelectCodec(bool listCodecs)
        {
            _codecIndex = _forceVideoCodecIndex;
        }

        protected bool IsEnoughDiskSpace()
        {
            return _freeDiskSpaceMB >= _minimumDiskSpaceMB;
        }

        protected bool IsUsingUnityAudio()
        {
            return _isRealTime && !_noAudio && _audioCapture != null && _audioDeviceIndex < 0;
        }

        // the project's recorder brings its own preparation
        public virtual bool PrepareCapture() { return false; }

        public bool StartCapture()
        {
            if (_capturing) return false;
            if (_handle < 0 && !PrepareCapture()) return false;
            _capturing = true;
            return true;
        }

        /// <summary>
        /// skipPendingFrames is ignored and only the two fields are reset. In the plug-in, stopping
        /// closes the encoder and finishes the file, and it encodes frames still queued unless told
        /// to skip them.
        /// </summary>
        public void StopCapture(bool skipPendingFrames)
        {
            _capturing = false;
            _handle = -1;
        }

        public bool IsCapturing() { return _capturing; }
    }

    public class CaptureFromTexture : CaptureBase
    {
        protected Texture _sourceTexture;

        public void SetSourceTexture(Texture texture) { _sourceTexture = texture; }
    }
}

/*
 * Records a source texture to video through the capture plugin. Call initRecording first: it
 * checks the texture and graphics API, then allocates the render texture at the chosen target
 * size. PrepareCapture then forces Media Foundation H.264 into an .mp4 file, clears the old file,
 * resets counters, checks disk space and resolves an audio source. After that it creates the
 * native recorder and exposes its handle through getHandle.
 */
using UnityEngine;
using System;
using RenderHeads.Media.AVProMovieCapture;
using System.Text.RegularExpressions;
using System.IO;


/// <summary>
/// Records a texture into an MP4 file using Media Foundation H.264
/// </summary>
public class BSVideoRecorder : CaptureFromTexture {

	protected string __folder;

	/// <summary>
	/// Returns false without allocating anything when there is no texture or the device is native
	/// OpenGL.
	/// </summary>
	public bool initRecording() {
		if(_sourceTexture == null) {
			Debug.LogError("[AVProMovieCapture] No texture set to capture");
			return false;
		}
		string deviceVersion = SystemInfo.graphicsDeviceVersion;
		// Emulated OpenGL devices are allowed through; only real OpenGL is rejected.
		if(deviceVersion.StartsWith("OpenGL") && !deviceVersion.Contains("emulated")) {
			Debug.LogError("[AVProMovieCapture] OpenGL not yet supported for CaptureFromTexture component, please use Direct3D11 instead. You may need to switch your build platform to Windows.");
			return false;
		}

		_pixelFormat = NativePlugin.PixelFormat.RGBA32;
		SelectRecordingResolution(_sourceTexture.width, _sourceTexture.height);
		_renderTexture = RenderTexture.GetTemporary(_targetWidth, _targetHeight, 0, RenderTextureFormat.ARGB32);
		_renderTexture.Create();
		return true;
	}

	/// <summary>
	/// Sets the forced index and selects the codec again; getCodec reads back the index that was
	/// actually selected.
	/// </summary>
	public void changeCodec(int _index) {
		_forceVideoCodecIndex = _index;
		SelectCodec(false);
	}

	public int getCodec() {
		return _codecIndex;
	}

	public bool PrepareCapture(string _filename) {
		_filePath = _filename;
		return PrepareCapture();
	}

	public int getHandle() {
		return _handle;
	}

	public override bool PrepareCapture() {
		// A capture already in progress makes this return false with no state changed.
		if(_capturing) return false;

		// always record with Media Foundation H.264 into an mp4 file
		_useMediaFoundationH264 = true;
		// Every ".avi" in the path is replaced, so "run.avi" becomes "run.mp4". A path without it
		// keeps its own extension and fails the MP4 hint check below.
		_filePath = _filePath.Replace(".avi", ".mp4");
		SelectCodec(false);

		bool toFile = _outputType == OutputType.VideoFile;
		bool toPipe = _outputType == OutputType.NamedPipe;

		if(toFile && File.Exists(_filePath)) {
			File.Delete(_filePath);
		}

		// Counters are reset so each capture reports only its own frames.
		_numDroppedFrames = 0;
		_numDroppedEncoderFrames = 0;
		_numEncodedFrames = 0;
		_totalEncodedSeconds = 0;

		if(_minimumDiskSpaceMB > 0 && toFile) {
			ulong freeBytes = 0;
			if(Utils.DriveFreeBytes(Path.GetPathRoot(_filePath), ref freeBytes)) {
				// Integer division to whole megabytes, e.g. 5,368,709,120 bytes gives 5120 MB. If
				// the query fails, the value from the last capture is kept.
				_freeDiskSpaceMB = (long)(freeBytes / (1024 * 1024));
			}
			if(!IsEnoughDiskSpace()) {
				Debug.LogError("[AVProMovieCapture] Not enough free space to start capture.  Stopping capture.");
				return false;
			}
		}

		int audioDeviceIndex = _audioDeviceIndex;
		int audioCodecIndex = _audioCodecIndex;
		// Captures that are not real time never record audio.
		bool noAudio = _noAudio || !_isRealTime;

		if(_mouseCursor != null) {
			_mouseCursor.enabled = _captureMouseCursor;
		}

		// look for a source of Unity audio if none is assigned
		if(!noAudio && _audioCapture == null && _audioDeviceIndex < 0) {
			_audioCapture = GetComponent<UnityAudioCapture>();
			if(_audioCapture == null) {
				_audioCapture = FindObjectOfType<UnityAudioCapture>();
			}

			if(_audioCapture != null) {
				Debug.LogWarning("[AVProMovieCapture] Capturing audio from Unity without an UnityAudioCapture assigned so we had to search for one manually (very slow)");
			} else {
				AudioListener listener = GetComponent<AudioListener>();
				if(listener == null) {
					listener = FindObjectOfType<AudioListener>();
				}

				if(listener != null) {
					_audioCapture = listener.gameObject.AddComponent<UnityAudioCapture>();
					Debug.LogWarning("[AVProMovieCapture] Capturing audio from Unity without an UnityAudioCapture assigned so we had to create one manually (very slow).  Consider adding a UnityAudioCapture component to your scene and assigned it to this MovieCapture component.");
				} else {
					noAudio = true;
					Debug.LogWarning("[AVProMovieCapture] No audio listener found in scene.  Unable to capture audio from Untiy.");
				}
			}
		}

		// All the no-audio cases end up the same way: device and codec indices -1 and device name
		// "none".
		if(noAudio || (_audioCapture == null && _audioDeviceIndex < 0)) {
			audioDeviceIndex = -1;
			audioCodecIndex = -1;
			_audioDeviceName = "none";
			noAudio = true;
		}

		// These stay -1 unless Unity audio is the source, and that is how they reach the native
		// call.
		_unityAudioSampleRate = -1;
		_unityAudioChannelCount = -1;
		if(IsUsingUnityAudio()) {
			if(!_audioCapture.enabled) {
				_audioCapture.enabled = true;
			}
			_unityAudioSampleRate = AudioSettings.outputSampleRate;
			_unityAudioChannelCount = _audioCapture.NumChannels;
		}

		string info = string.Format("{0}x{1} @ {2}fps [{3}]", _targetWidth, _targetHeight, ((int)_frameRate).ToString(), _pixelFormat.ToString());
		if(toFile) {
			if(_useMediaFoundationH264) {
				info += " vcodec:'Media Founndation H.264'";
			} else {
				info += string.Format(" vcodec:'{0}'", _codecName);
			}

			if(!noAudio) {
				if(_audioDeviceIndex >= 0) {
					info += string.Format(" audio device:'{0}'", _audioDeviceName);
				} else {
					info += string.Format(" audio device:'Unity' {0}hz {1} channels", _unityAudioSampleRate, _unityAudioChannelCount);
				}
				info += string.Format(" acodec:'{0}'", _audioCodecName);
			}

			info += string.Format(" to file: '{0}'", _filePath);
		} else if(toPipe) {
			info += string.Format(" to pipe: '{0}'", _filePath);
		}

		if(_flipVertically) {
			_isTopDown = !_isTopDown;
		}

		if(toFile) {
			Debug.Log("[AVProMovieCapture] Start File Capture: " + info);
			_handle = NativePlugin.CreateRecorderVideo(_filePath, (uint)_targetWidth, (uint)_targetHeight, (int)_frameRate, (int)_pixelFormat, _isTopDown, _codecIndex, !noAudio, _unityAudioSampleRate, _unityAudioChannelCount, audioDeviceIndex, audioCodecIndex, _isRealTime, _useMediaFoundationH264, _supportAlpha, _forceGpuFlush);
		} else if(toPipe) {
			Debug.Log("[AVProMovieCapture] Start Pipe Capture: " + info);
			_handle = NativePlugin.CreateRecorderPipe(_filePath, (uint)_targetWidth, (uint)_targetHeight, (int)_frameRate, (int)_pixelFormat, _isTopDown, _supportAlpha, _forceGpuFlush);
		}

		// A negative handle means creation failed. The logs suggest an extension or codec
		// mismatch, such as codec index 0 treated as uncompressed, and then StopCapture(false) is
		// called.
		if(_handle < 0) {
			Debug.LogError("[AVProMovieCapture] Failed to create recorder");

			bool isMp4 = _filePath.ToLower().EndsWith(".mp4");
			if(!isMp4 && _useMediaFoundationH264) {
				Debug.LogError("[AVProMovieCapture] When using MF H.264 codec the MP4 extension must be used");
			}
			if((isMp4 && !_useMediaFoundationH264) || _codecIndex == 0) {
				Debug.LogError("[AVProMovieCapture] Uncompressed video codec not supported with MP4 extension, use AVI instead for uncompressed");
			}

			StopCapture(false);
		}

		return _handle >= 0;
	}
}

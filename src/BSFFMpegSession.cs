using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;


// This class handles capturing and writing video in real-time.
// It writes frames passed in by the client to an image file streamed by FFmpeg,
// or sends them to an FFmpeg subprocess using BSFFMpegPipe.

public class BSFFMpegSession : IDisposable  {

    protected BSFFMpegPipe __pipe;
    protected string __tmpImgFilePath = "";


    /// <summary>
    /// A temp path of "-" selects raw frames over stdin; any other value is an image file the
    /// encoder keeps rereading.
    /// </summary>
    public BSFFMpegSession(string _arguments, string _tmpImgFilePath = "") {
        __tmpImgFilePath = _tmpImgFilePath;
        __pipe = new BSFFMpegPipe(_arguments);
    }

    public void close() {
        if (__pipe != null) {
            string log = __pipe.closeAndGetOutput();
            // Any stderr text counts as a warning, since the encoder prints its log there even on
            // success.
            if (!ISString.IsEmpty(log)) {
                Debug.LogError("FFmpeg returned with warning/error messages. See the following lines for details:\n" + log);
            }
            __pipe.Dispose();
            // Nulled so close is idempotent and the finalizer does not warn.
            __pipe = null;
        }
    }

    public void Dispose() {
        close();
    }

    ~BSFFMpegSession() {
        if (__pipe != null) {
            Debug.LogError("An unfinalized FFmpegCapture object was detected. It should be explicitly closed or disposed before being garbage-collected.");
        }
    }

    /*
     * _frame: must use the same size as described when CreateStreaming()
     */
	public void queueFrame(Texture2D _frame) {

		// In file mode each frame overwrites the same JPEG; the encoder loops that file, so the
		// stream shows the latest image written.
		if (__tmpImgFilePath != "-") {
			if (!ISUtils.ByteArrayToFile(__tmpImgFilePath, _frame.EncodeToJPG(100), false)) {
				Debug.LogError("Error saving image at " + __tmpImgFilePath);
				return;
			}
		} else {
			// Raw bytes must match the rgb24 size declared at creation, e.g. 1920x1080 gives
			// 6,220,800 bytes per frame.
			byte[] frmData = _frame.GetRawTextureData();
            __pipe.sendData(frmData);
		}

	}


    // Escapes double quotes so a value stays a single quoted argument
    protected static string escapeArgument(string _value) {
        if (_value == null) {
            return "";
        }
        // Only quotes are escaped; other characters in the value go to the command line unchanged.
        return _value.Replace("\"", "\\\"");
    }


    public static BSFFMpegSession CreateStreaming(string _endpoint, int _width, int _height, float _frameRate, string _tmpImgFilePath, bool _useStdin = false) {

		string args = "";

		// useStdin experimental no working, don't use it
        if (_useStdin) {		
			// Stdin mode forces the temp path to "-" so queueFrame takes the pipe branch.
			_tmpImgFilePath = "-";
			args += "-f rawvideo "										// Tells FFmpeg that input is raw images as opposed to compressed
				+ "-pixel_format rgb24 "								// Tells FMpeg to expect raw rgb 24-bit colors
				+ "-framerate " + _frameRate + " " 						// Rate of frame updates (e.g. 30fps)
				+ "-r " + _frameRate + " "								// Frame per seconds
				+ "-s " + _width + "x" + _height + " "					// Size of image being piped
				+ "-re "												// For real-time streaming.
				+ "-i " + _tmpImgFilePath + " "							// Tells FFmpeg to read from pipe
				+ "-vf \"vflip\" "										// Flips the image vertically
				+ "-vcodec libx264 -crf 25 "							// Output video codec and quality. You can change to non-x264 codecs
				+ "-pix_fmt rgb24 "										// Pixel format: each pixel is represented with 8-bits for R, G and B
				+ "-f flv "												// output format is flash video
				+ "\"" + escapeArgument(_endpoint) + "\"";				// the output file / RTMP endpoint
        } else {
			// File mode: "-loop 1" re-reads the single image and "-re" paces reading at the frame
			// rate, so the stream follows file updates in real time.
			args += 
				"-loop 1 "
				+ "-framerate " + _frameRate + " " 						// Rate of frame updates (e.g. 30fps)
				+ "-re "												// For real-time streaming.		
				+ "-i \"" + escapeArgument(_tmpImgFilePath) + "\" "		// Image to stream
				+ "-r " + _frameRate + " "								// Frame per seconds
				+ "-s " + _width + "x" + _height + " "					// Size of image being piped
				+ "-vcodec libx264 -crf 25 "							// Output video codec and quality. You can change to non-x264 codecs
				+ "-pix_fmt yuv420p "									// Pixel format
				+ "-f flv "												// output format is flash video
				+ "\"" + escapeArgument(_endpoint) + "\"";				// the output file / RTMP endpoint
        }

		return new BSFFMpegSession(args, _tmpImgFilePath);
	}
}

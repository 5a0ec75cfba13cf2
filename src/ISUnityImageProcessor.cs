/*
 * Resizes Unity textures in place with point or bilinear sampling, and builds cropped, padded or
 * centred copies of textures. Scale copies the source pixels and sampling ratios into static
 * fields and splits the output rows into bands. It runs every band but the last on new threads and
 * the last on the calling thread, then polls a mutex-guarded counter until all bands report. The
 * band workers read only those statics, so Scale must set them before any band starts, and calls
 * to Scale must not overlap. CropAndResizeToRatio passes the result of CropToRatio to Scale.
 */
using UnityEngine;
using System;
using System.Threading;

// ================================================================================
// CLASS ISUnityImageProcessor
// ================================================================================
public class ISUnityImageProcessor
{
	// ================================================================================
	// SCALE 
	// ================================================================================
	private static Color[] texColors;
	private static Color[] newColors;
	private static int w;
	/// <summary>
	/// Source pixels per output pixel on each axis. For a source 101 wide scaled to 50, bilinear
	/// mode gives 100/50 = 2.0 and point mode gives 101/50 = 2.02.
	/// </summary>
	private static float ratioX;
	private static float ratioY;
	private static int w2;
	/// <summary>
	/// Number of bands that have finished; it only changes while the mutex is held.
	/// </summary>
	private static int finishCount;
	private static Mutex mutex;
	/// <summary>
	/// Replaces the texture's own pixels and size; returns without changes for a null texture or a
	/// non-positive target size.
	/// </summary>
	public static void Scale( Texture2D _texture, int _width, int _height, bool _useBilinear = true )
	{
		if(_texture == null)
		{
			return;
		}

		if(_width <= 0 || _height <= 0)
		{
			// Check if nothing got when wrong
			return;
		}

		texColors = _texture.GetPixels();
		newColors = new Color[_width * _height];
		if( _useBilinear )
		{
			// Measured over width-1 so that the neighbour at xFloor+1 stays inside the row for
			// most columns.
			ratioX = 1.0f / (((float)_width) / (_texture.width - 1));
			ratioY = 1.0f / (((float)_height) / (_texture.height - 1));
		}
		else
		{
			ratioX = ((float)_texture.width) / _width;
			ratioY = ((float)_texture.height) / _height;
		}
		w = _texture.width;
		w2 = _width;

		// Capping the count at the height gives each band at least one row. For 8 cores and a
		// height of 100, the bands are 12 rows each and the last one runs from row 84 to row 100.
		int processorCount = Mathf.Min(SystemInfo.processorCount, _height);
		int m_threadsNbData = _height / processorCount;

		// Reset before any band starts, because the wait loop compares it with the total band
		// count.
		ISUnityImageProcessor.finishCount = 0;

		// Created once and reused by later calls.
		if(null == mutex)
		{
			mutex = new System.Threading.Mutex(false);
		}
		if(processorCount > 1)
		{
			//launch threads
			int i = 0;
			ISUnityImageProcessor.ThreadData t;
			for(i = 0; i < processorCount-1; i++)
			{
				t = new ISUnityImageProcessor.ThreadData(m_threadsNbData * i, m_threadsNbData * (i + 1));
				Thread th = new Thread(_useBilinear ? new ParameterizedThreadStart(ISUnityImageProcessor.BilinearScale) : new ParameterizedThreadStart(ISUnityImageProcessor.PointScale));
				th.Start(t);
			}
			// The last band runs on the calling thread and also takes the rows left over from the
			// integer division.
			t = new ISUnityImageProcessor.ThreadData(m_threadsNbData * i, _height);
			if( _useBilinear )
			{
				ISUnityImageProcessor.BilinearScale(t);
			}
			else
			{
				ISUnityImageProcessor.PointScale(t);
			}

			// Polls every millisecond until all bands, including the caller's own, have counted
			// themselves.
			while(ISUnityImageProcessor.finishCount < processorCount)
			{
				Thread.Sleep(1);
			}
		}
		else
		{
			ISUnityImageProcessor.ThreadData t = new ISUnityImageProcessor.ThreadData(0, _height);
			if( _useBilinear )
			{
				ISUnityImageProcessor.BilinearScale( t );
			}
			else
			{
				ISUnityImageProcessor.PointScale( t );
			}
		}

		// Note: do not use Apply directly on the texture after Resize
		_texture.Resize(_width, _height);
		// Only works after Resize, because newColors holds exactly width*height entries.
		_texture.SetPixels(newColors);
		_texture.Apply();

		// Clear
		texColors = null;
		newColors = null;
	}

	/// <summary>
	/// Half-open range [m_start, m_end) of output rows handled by one band.
	/// </summary>
	public class ThreadData
	{
		public int m_start;
		public int m_end;
		public ThreadData(int _s, int _e)
		{
			m_start = _s;
			m_end = _e;
		}
	}
	/// <summary>
	/// Blends each pair of horizontal neighbours on source rows yFloor and yFloor+1, then blends
	/// those two results by the fractional row position. With ratioX 1.5, x=3 maps to 4.5, so
	/// xFloor is 4 and xLerp is 0.5.
	/// </summary>
	public static void BilinearScale(System.Object _obj)
	{
		ThreadData t =  (ThreadData)_obj;
		for (var y = t.m_start; y < t.m_end; y++)
		{
			int yFloor = (int)Mathf.Floor(y * ratioY);
			var y1 = yFloor * w;
			var y2 = (yFloor+1) * w;
			var yw = y * w2;

			for (var x = 0; x < w2; x++) 
			{
				int xFloor = (int)Mathf.Floor(x * ratioX);
				var xLerp = x * ratioX-xFloor;
				newColors[yw + x] = ColorLerpUnclamped(ColorLerpUnclamped(texColors[y1 + xFloor], texColors[y1 + xFloor + 1], xLerp), 
					ColorLerpUnclamped(texColors[y2 + xFloor], texColors[y2 + xFloor + 1], xLerp), 
					y*ratioY-yFloor);
			}
		}

		// Counts this band as done, which lets the wait loop in Scale move on.
		mutex.WaitOne();
		ISUnityImageProcessor.finishCount ++;
		mutex.ReleaseMutex();
	}
	/// <summary>
	/// Takes the nearest lower source pixel by truncation. With ratioX 2.02, output column 10 reads
	/// source column 20 of the mapped row.
	/// </summary>
	public static void PointScale(System.Object _obj)
	{
		ThreadData t =  (ThreadData)_obj;
		for (var y = t.m_start; y < t.m_end; y++)
		{
			var thisY = (int)(ratioY * y) * w;
			var yw = y * w2;
			for (var x = 0; x < w2; x++) 
			{
				newColors[yw + x] = texColors[(int)(thisY + ratioX*x)];
			}
		}

		mutex.WaitOne();
		ISUnityImageProcessor.finishCount ++;
		mutex.ReleaseMutex();
	}
	/// <summary>
	/// Unlike a clamped lerp, this accepts any blend factor and extrapolates outside 0..1.
	/// </summary>
	private static Color ColorLerpUnclamped(Color _c1, Color _c2, float _value)
	{
		return new Color(_c1.r + (_c2.r - _c1.r) * _value, _c1.g + (_c2.g - _c1.g) * _value, _c1.b + (_c2.b - _c1.b) * _value, _c1.a + (_c2.a - _c1.a) * _value);
	}

	// ================================================================================
	// CROP 
	// ================================================================================
	public static Texture2D CropToRatio(Texture2D _texture, int _width, int _height, bool _cropToFit = true, Color? _bgColor = null)
	{
		// Returns null for a null texture or a non-positive ratio, and otherwise always returns a
		// new texture.
		if(_texture == null)
		{
			return null;
		}

		if(_width <= 0 || _height <= 0)
		{
			// Check if nothing got when wrong
			return null;
		}
		Texture2D finalTexture = null;
		if( _cropToFit )
		{
			int rWidth = _texture.width;
			// The products are divided as integers before rounding. For a 400x300 texture and a
			// 1:1 target, rHeight is 400, which is too tall, so the crop becomes 300x300 at x=50,
			// y=0.
			int rHeight = Mathf.RoundToInt(_texture.width * _height / _width);
			if( rHeight > _texture.height )
			{
				rHeight = _texture.height;
				rWidth = Mathf.RoundToInt(_texture.height * _width / _height);
			}
			
			int rX = Mathf.FloorToInt((_texture.width - rWidth)/2.0f);
			int rY = Mathf.FloorToInt((_texture.height - rHeight)/2.0f);

			finalTexture = new Texture2D(rWidth, rHeight, TextureFormat.ARGB32, false); // A texture used to copy a square from the original one
			Color[] finalPixels = _texture.GetPixels(rX, rY, rWidth, rHeight); // Copy square from original td
			finalTexture.SetPixels(finalPixels);
			finalTexture.Apply();
		}
		else
		{
			// Pads instead of cropping. For a 400x300 texture and a 1:1 target, the canvas is
			// 400x400 and the image sits at (0,50).
			int rWidth = _texture.width;
			int rHeight = Mathf.RoundToInt(_texture.width * _height / _width);
			int rX = 0;
			int rY = Mathf.FloorToInt((rHeight - _texture.height) / 2.0f);
			if(rHeight < _texture.height)
			{
				rHeight = _texture.height;
				rWidth = Mathf.RoundToInt(_texture.height * _width / _height);
				rX = Mathf.FloorToInt((rWidth - _texture.width) / 2.0f);
				rY = 0;
			}

			// Fills the whole canvas with the background colour, which defaults to black, before
			// pasting the source on top.
			Color c = _bgColor ?? Color.black;
			finalTexture = new Texture2D(rWidth, rHeight, TextureFormat.ARGB32, false);
			Color[] finalPixels = finalTexture.GetPixels();
			for(var i = 0 ; i < finalPixels.Length; i ++)
			{
				finalPixels[i] = c;
			}
			finalTexture.SetPixels(finalPixels);
			Color[] originalPixels = _texture.GetPixels(0, 0, _texture.width, _texture.height);
			finalTexture.SetPixels(rX, rY, _texture.width, _texture.height, originalPixels);

			finalTexture.Apply();
		}
		return( finalTexture );
	}
	
	// ================================================================================
	// CROP AND RESIZE
	// ================================================================================
	public static Texture2D CropAndResizeToRatio(Texture2D _texture, int _width, int _height, bool _cropToFit = true, bool _useBilinear = true)
	{
		// The crop is a new texture, so the input texture keeps its pixels, and only the copy is
		// scaled in place.
		Texture2D finalTexture = CropToRatio(_texture, _width, _height, _cropToFit);
		if(finalTexture == null)
		{
			return null;
		}
		Scale(finalTexture, _width, _height, _useBilinear);
		return( finalTexture );
	}

	// ================================================================================
	// CROP INTERN
	// ================================================================================
	public static Texture2D Crop( Texture2D _texture, int _x, int _y, int _width, int _height )
	{
		// _y counts from the top, while GetPixels counts from the bottom. Out-of-range values are
		// clamped first, and the method returns null once either side is 1 pixel or less.
		if(_texture == null)
		{
			Debug.LogError("Error: texture is empty");
			return null;
		}
		// Avoid out of bounds
		if(_x < 0)	_x = 0;
		if(_y < 0)	_y = 0;
		// For a texture 100 wide with _x=80 and _width=50, the width shrinks to 20.
		if(_x + _width > _texture.width)		_width	= _texture.width - _x;
		if(_y + _height > _texture.height)		_height	= _texture.height - _y;
		if (_width <= 1 || _height <= 1) {
			return null;
		}

		Texture2D finalTexture;
		Color[] finalPixels;
		finalTexture = new Texture2D(_width, _height, TextureFormat.ARGB32, false); // A texture used to copy a square from the original one
		// For a texture 100 high with _y=10 and _height=30, this reads bottom-origin rows 60 to
		// 89.
		finalPixels = _texture.GetPixels(_x, _texture.height-_height-_y, _width, _height); // Copy square from original td
		finalTexture.SetPixels(finalPixels);
		finalTexture.Apply();

		return( finalTexture );
	}

	/// <summary>
	/// Centres the source on a new canvas of the final size filled with _bgColor. For a final width
	/// of 200 and a source 150 wide, the x offset is 25.
	/// </summary>
	public static Texture2D CreateFromImage(Texture2D _texture, int _finalWidth, int _finalHeight, Color _bgColor)
	{
		Texture2D finalTexture = new Texture2D(_finalWidth, _finalHeight, TextureFormat.ARGB32, false);
		Color[] finalPixels = finalTexture.GetPixels();
		for(var i = 0 ; i < finalPixels.Length; i ++)
		{
			finalPixels[i] = _bgColor;
		}
		finalTexture.SetPixels(finalPixels);
		int rX = Mathf.RoundToInt((_finalWidth - _texture.width)/2.0f);
		int rY = Mathf.RoundToInt((_finalHeight - _texture.height)/2.0f);
		Color[] originalPixels = _texture.GetPixels(0, 0, _texture.width, _texture.height);
		finalTexture.SetPixels(rX, rY, _texture.width, _texture.height, originalPixels);
		finalTexture.Apply();

		return( finalTexture );
	}
}

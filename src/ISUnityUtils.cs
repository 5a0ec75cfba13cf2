/*
 * Gathers static helpers for Unity apps: platform and device checks, DPI and safe-area values,
 * child activation and lookup, reading text, bytes and images, colour conversion to and from
 * strings and hex, recolouring UI graphics, prefab instantiation, and launching external programs
 * to print or reveal files. The platform checks IsIOS, IsMac and IsWindows drive the scroll, DPI,
 * device-name, printing and explorer helpers. The colour string helpers build on one another, so
 * DeserializeColors and SerializeColors share the per-colour format of ColorFromString and
 * ColorToString.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.IO;
using System.Globalization;
using System.ComponentModel;

using System.Collections.Generic;

// ================================================================================
// CLASS ISUnityUtils
// ================================================================================
public class ISUnityUtils
{
	/// <summary>
	/// Mac platforms get the first value; every other platform, mobile included, gets the Windows
	/// value.
	/// </summary>
	protected const float SCROLL_SENSITIVITY_MAC = 10.0f;
	protected const float SCROLL_SENSITIVITY_WIN = 75.0f;
	public static void SetScroll(GameObject _object)
	{
		// Passing true includes inactive children, so scroll views that are hidden now also get
		// the setting.
		ScrollRect[] scrolls = _object.GetComponentsInChildren<ScrollRect>(true);
		foreach (ScrollRect scroll in scrolls) 
		{
			scroll.scrollSensitivity = IsMac() ? SCROLL_SENSITIVITY_MAC : SCROLL_SENSITIVITY_WIN;
		}
	}


	// ================================================================================
	// Resolution Functions 
	// ================================================================================
	protected static bool IsDeviceIPhoneInList( List<string> _list ) 
	{
		// On any platform other than iOS this returns false without reading the model. The model
		// is lower-cased and compared exactly, so list entries must be lower-case.
		if(ISUnityUtils.IsIOS())
		{
			string deviceModel = UnityEngine.SystemInfo.deviceModel.ToLower();
			Debug.LogError("Device name => " + deviceModel);
			if( _list.Contains( deviceModel ) ) 
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a fresh list of model identifiers on every call.
	/// </summary>
	public static bool IsDeviceIPhonePlus()
	{
		List<string> list = new List<string>();
		// https://www.everymac.com/systems/by_capability/screen-display-size-faq.html
		list.Add("iphone7,1"); // iPhone 6 Plus
		list.Add("iphone8,2"); // iPhone 6S Plus
		list.Add("iphone9,2"); // iPhone 7 Plus
		list.Add("iphone9,4"); // iPhone 7 Plus
		list.Add("iphone10,2"); // iPhone 8 Plus
		list.Add("iphone10,5"); // iPhone 8 Plus
		return IsDeviceIPhoneInList(list);
	}
	public static bool IsDeviceIPhoneX()
	{
		List<string> list = new List<string>();
		list.Add("iphone10,3"); // iphone x
		list.Add("iphone10,6"); // iphone x

		return IsDeviceIPhoneInList(list);
	}
	public static bool IsDeviceIPhoneWithNotch()
	{
		// This list includes the identifiers also checked by IsDeviceIPhoneX.
		if(ISUnityUtils.IsIOS())
		{
			// https://www.everymac.com/systems/by_capability/screen-display-size-faq.html
			List<string> list = new List<string>();
			list.Add("iphone11,6"); // iphone xs max
			list.Add("iphone11,2"); // iphone xs
			list.Add("iphone10,3"); // iphone x
			list.Add("iphone10,6"); // iphone x

			return( IsDeviceIPhoneInList(list) );
		}
		return false;
	}

	public static float GetDeviceTrueDPI()
	{
		// Uses a fixed density for the listed models and Screen.dpi otherwise; Unity reports 0
		// when it cannot tell.
		if(IsDeviceIPhonePlus())
		{
			// https://www.everymac.com/systems/by_capability/cpi-pixel-per-inch-for-iphone-ipod-ipad-retina-compared.html
			return 425.21744f;
		}
		return Screen.dpi;

	}
	// https://www.everymac.com/systems/by_capability/screen-display-size-faq.html
	public static float GetDeviceYRatio()
	{
		// Returns a base density divided by the real one, or 1 when the real density is unknown,
		// which avoids a division by zero. For an Android screen at 320 dpi the result is 160/320
		// = 0.5.
		float trueDPI = GetDeviceTrueDPI();
		if(trueDPI == 0)
		{
			return 1;
		}
		if(ISUnityUtils.IsIOS())
		{
			float ret = 163.0f;
			// Models on the notch list use a different base density.
			if(IsDeviceIPhoneWithNotch())
			{
				ret = 149.0f;
				Debug.Log("Iphone with ratio: " + ret);
			}
			return( ret / trueDPI );
		}
		return (160.0f / trueDPI); // 160 = baseDPI for Canvas
	}

	// https://docs.unity3d.com/ScriptReference/Screen-safeArea.html
	public static Rect GetDeviceSafeArea()
	{
		// Copies Screen.safeArea and logs both its height and y fields and their size and position
		// forms.
		Rect rect = new Rect(Screen.safeArea);
		Debug.Log("SAFE AREA: height=" + rect.height + ", y=" + rect.y + " VS size.y=" + rect.size.y + ", position.y=" + rect.position.y );
		return (rect);
	}

	// ================================================================================
	// GameObject SetActive Functions 
	// ================================================================================
	public static bool ShowChildWithName( GameObject _gameObject, string _childToShow )
    {
		// Only direct children are visited. Every child whose name matches is activated and all
		// others are deactivated; the result is true if at least one matched, and false for a null
		// object.
		if(_gameObject == null)
		{
			return false;
		}
		bool ret = false;
		for( int i = 0; i < _gameObject.transform.childCount; i ++ )
        {
			GameObject childToCheck = _gameObject.transform.GetChild(i).gameObject;
            if( childToCheck.name == _childToShow )
            {
				childToCheck.SetActive( true );
				ret = true;
            }
            else
            {
				childToCheck.SetActive( false );
            }
        }
		return ret;
    }

	// ================================================================================
	// FILES Functions 
	// ================================================================================
	public static int ReadText( ref string _output, string _path, bool _fromResources = true )
	{
		// Returns 0 on success and -1 when the asset or file is missing. _output is left unchanged
		// on failure, which is why it is passed by ref.
		int ret = 0;
		if( _fromResources )
		{
			TextAsset txt = Resources.Load(_path, typeof(TextAsset)) as TextAsset;
			if(null != txt)
			{
				_output = txt.text;
			}
			else
			{
				ret = -1;
			}
		}
		else if(File.Exists(_path))
		{
			_output = File.ReadAllText(_path);
		}
		else
		{
			ret = -1;
		}
		return( ret );
	}

	public static byte[] ReadBytes( string _path, bool _fromResources = true ) 
	{
		// Returns null when the Resources asset or the file does not exist.
		if( _fromResources )
		{
			TextAsset txt = Resources.Load(_path, typeof(TextAsset)) as TextAsset;
			if(null != txt)
			{
				return( txt.bytes );
			}
			return( null );
		}
		else 
		{
			if (File.Exists (_path)) {
				return( File.ReadAllBytes( _path ) );
			} 
		}
		return( null );
	}

	public static Texture2D ReadImage( string _path, bool _fromRessources = true ) 
	{
		byte[] data = ReadBytes(_path, _fromRessources);
		if( data != null )
		{
			// The 4x4 size is only a starting point, since LoadImage resizes the texture to the
			// decoded image.
			Texture2D img = new Texture2D(4, 4);
			img.LoadImage( data );
			return( img );
		}
		return( null );
	}

	// ================================================================================
	// COLOR Functions 
	// ================================================================================
	public static Color32 ColorFromString( string _color, char _delimiter = ',')
	{
		// Extract our individual colors, separated by the delimiter
		string[] colors = _color.Split(_delimiter);
		// Reads up to four parts in r, g, b, a order, and extra parts are ignored. A missing or
		// unparsable part stays 255: "10,x,30" gives (10,255,30,255) and logs a warning.
		byte[] col = new byte[4];
		// Loop through and try to parse them. If any fail, just make that color 255
		for (int cInd = 0; cInd < 4; cInd++)
		{
			col[cInd] = 255;
			if(colors.Length > cInd)
			{
				try
				{
					col[cInd] = Byte.Parse(colors[cInd]);
				}
				catch
				{
					Debug.LogWarning("Bad input for color to string");
				}
			}
		}

		// Return our final color
		return new Color32(col[0], col[1], col[2], col[3]);
	}
	/// <summary>
	/// Writes decimal bytes in the order ColorFromString reads them, so the two round-trip.
	/// </summary>
	public static string ColorToString( Color32 _color, char _delimiter = ',')
	{
		return( _color.r.ToString() + _delimiter + _color.g.ToString() + _delimiter + _color.b.ToString() + _delimiter + _color.a.ToString() );
	}
	public static string ColorToHex( Color32 _color )
	{
		// Uppercase RRGGBB with alpha dropped; (255,0,16) becomes "FF0010".
		return ( _color.r.ToString("X2") + _color.g.ToString("X2") + _color.b.ToString("X2") );
	}
	// ================================================================================
	// COLOR LIST Functions 
	// ================================================================================
	public static bool ListContainsColor( List<Color> _list, Color _color )
	{
		// Linear scan that stops at the first match.
		for(var i = 0 ; i < _list.Count; i ++)
		{
			if(_list[i] == _color)
			{
				return true;
			}
		}
		return false;
	}

	// ================================================================================
	// COLOR <--> HEX Functions 
	// ================================================================================
	public static Color HexToColor(string _hex)
	{
		// Falls back to white when ISString.IsEmpty reports the input empty or when fewer than six
		// characters remain after stripping.
		if(ISString.IsEmpty(_hex))
		{
			return (Color.white);
		}
		// Replace removes these markers anywhere in the string, not only at the start.
		_hex = _hex.Replace ("0x", "");//in case the string is formatted 0xFFFFFF
		_hex = _hex.Replace ("#", "");//in case the string is formatted #FFFFFF
		if(_hex.Length < 6)
		{
			return (Color.white);
		}
		byte a = 255;
		byte r = byte.Parse (_hex.Substring (0,2), NumberStyles.HexNumber);
		byte g = byte.Parse (_hex.Substring (2,2), NumberStyles.HexNumber);
		byte b = byte.Parse (_hex.Substring (4,2), NumberStyles.HexNumber);
		// Only an exact length of 8 reads alpha. "#FF000080" gives red with alpha 128, while a
		// 7-character string parses only the first six and stays opaque.
		if( _hex.Length == 8 )
		{
			a = byte.Parse (_hex.Substring (6,2), NumberStyles.HexNumber);
		}
		return( new Color32 (r,g,b, a) );
	}
	// ================================================================================
	// COLOR <--> STRING Functions 
	// ================================================================================
	public static Color[] DeserializeColors(string _list, char _delimiterItems = ',', char _delimiterColors = ':')
	{
		// Null or empty input gives an empty array. "255:0:0,0:0:255" gives opaque red and opaque
		// blue, because a missing alpha defaults to 255.
		if(string.IsNullOrEmpty(_list))
		{
			return new Color[0];
		}
		string[] colorsToConvert = _list.Split(_delimiterItems);
		Color[] finalColors = new Color[colorsToConvert.Length];
		for(var  i = 0; i < colorsToConvert.Length; i ++)
		{
			finalColors[i] = (Color)ColorFromString(colorsToConvert[i], _delimiterColors);
		}
		return finalColors;
	}
	public static string SerializeColors(Color[] _list, char _delimiterItems = ',', char _delimiterColors = ':')
	{
		// Each Color is converted to Color32, so channels are quantized to bytes: Color.red
		// becomes "255:0:0:255". An empty array gives "".
		string finalString = "";
		for(var  i = 0; i < _list.Length; i ++)
		{
			if(i > 0)
			{
				finalString += _delimiterItems;
			}
			finalString += ISUnityUtils.ColorToString(_list[i], _delimiterColors);
		}
		return finalString;
	}


	// ================================================================================
	// COLOR RGB Functions 
	// ================================================================================
	public static Color ColorFromRGB(int _r, int _g, int _b, int _a = 255)
	{
		// Divides by 255 without clamping, so values outside 0..255 yield channels outside 0..1.
		return( new Color( (float)_r / 255.0f, (float)_g / 255.0f, (float)_b / 255.0f, (float)_a / 255.0f ) );
	}
	// ================================================================================
	// COLOR ALPHA Functions 
	// ================================================================================
	public static Color SetAlpha( Color _color, float _alpha = 1f )
	{
		// Color is a struct, so only the returned copy changes.
		_color.a = _alpha;
		return( _color );
	}
	// ================================================================================
	// UI/OBJECT/MESH Functions 
	// ================================================================================
	public static void SetObjectTransparent(GameObject _object, bool _transparent = true)
	{
		float fTransparency = _transparent ? 0.0f : 1.0f;
		// Without the true flag, Images on inactive children are skipped.
		Image[] imgs = _object.GetComponentsInChildren<Image>();
		for(int i = 0 ; i < imgs.Length ; i ++) 
		{
			imgs[i].color = SetAlpha(imgs[i].color, fTransparency );
		}
	}
	public static void SetObjectAlpha(GameObject _object, float _alpha)
	{
		// Only the object's own graphics change; children keep their alpha.
		MaskableGraphic[] imgs = _object.GetComponents<MaskableGraphic>();
		for(int i = 0 ; i < imgs.Length ; i ++) 
		{
			imgs[i].color = SetAlpha(imgs[i].color, _alpha);
		}
	}
	public static void SetObjectColor(GameObject _object, Color _color)
	{
		MaskableGraphic[] imgs = _object.GetComponents<MaskableGraphic>();
		foreach (MaskableGraphic img in imgs) 
		{
			img.color = _color;
		}
		// This also returns the object's own graphics, so those are set by both loops with the
		// same colour.
		MaskableGraphic[] imgsChildren = _object.GetComponentsInChildren<MaskableGraphic>();
		foreach (MaskableGraphic img in imgsChildren) 
		{
			img.color = _color;
		}
	}

	public static void DestroyChildren(GameObject _parent)
	{
		if(_parent == null)
		{
			return;
		}
		// Destroy takes effect after the current frame, so the loop walks a child list that does
		// not change under it.
		foreach (Transform child in _parent.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	public static void SetLayer(GameObject _object, int _layer, bool _doRecursive = true)
	{
		if(_object == null)
		{
			return;
		}
		_object.layer = _layer;
		if(_doRecursive)
		{
			foreach (Transform child in _object.transform)
			{
				// The recursive call always uses the default, so descendants are always handled
				// once recursion is requested.
				SetLayer(child.gameObject, _layer);
			}
		}
	}

	public static void SetTextureOnMesh(GameObject _object, Texture _texture)
	{
		MeshRenderer[] imgs = _object.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer img in imgs) 
		{
			// Reading .material gives each renderer its own material instance, so shared materials
			// are not changed.
			img.material.mainTexture = _texture;
		}
	}

	// ================================================================================
	// DEVICE ID GENCODE
	// ================================================================================
	public static string GetDeviceID()
	{
		return ( UnityEngine.SystemInfo.deviceUniqueIdentifier );
	}

	// ================================================================================
	// GameObject Functions 
	// ================================================================================
	public static UnityEngine.Object LoadResource( string _path )
	{
		// The path is relative to a Resources folder; the result is null when nothing is found
		// there.
		return Resources.Load(_path);
	}
	public static GameObject LoadGameObject( string _path )
	{
		return LoadResource(_path)as GameObject;
	}
	public static GameObject CreateGameObjectAndAdd( string _path, GameObject _parent, int _layer = -1 )
	{
		GameObject clone = null;
		// Returns null when the prefab is missing.
		GameObject original = LoadGameObject( _path );
		if (original != null)
		{
			// Without a parent, the clone stays at the scene root with the prefab's layer.
			clone = GameObject.Instantiate(original) as GameObject;
			// Attach it to the parent without scale correction
			if (clone != null && _parent != null)
			{
				Transform cTransform = clone.transform;
				cTransform.SetParent(_parent.transform);
				cTransform.localPosition = Vector3.zero;
				cTransform.localRotation = Quaternion.identity;
				cTransform.localScale = Vector3.one;
				// A layer of -1 means the parent's layer, which is then applied to the whole clone
				// hierarchy.
				if(_layer == -1)
				{
					_layer = _parent.layer;
				}
				ISUnityUtils.SetLayer(clone, _layer);
			}
		}
		return( clone );
	}

	// ================================================================================
	// ORIENTATION Functions 
	// ================================================================================
	public static DeviceOrientation GetOrientation()
	{
		DeviceOrientation orientation = Input.deviceOrientation;
		switch (orientation)
		{
		case DeviceOrientation.Unknown:
			case DeviceOrientation.FaceDown:
			case DeviceOrientation.FaceUp:
			// Flat or unknown readings are replaced by a guess from the screen shape: 1080x1920
			// gives Portrait, and a square or wide screen gives LandscapeRight.
			if(Screen.width < Screen.height)
			{
				orientation = DeviceOrientation.Portrait;
			}
			else
			{
				orientation = DeviceOrientation.LandscapeRight;
			}
			break;
		default:
			break;
		}
		return( orientation );
	}

	public static bool IsOrientationPortrait()
	{
		// Relies on GetOrientation, so a device lying flat is still classed from the screen shape.
		DeviceOrientation deviceOrientation = GetOrientation();
		if(deviceOrientation == DeviceOrientation.Portrait || deviceOrientation == DeviceOrientation.PortraitUpsideDown)
		{
			return true;
		}
		return false;
	}
	public static bool IsOrientationLandscape()
	{
		DeviceOrientation deviceOrientation = GetOrientation();
		if(deviceOrientation == DeviceOrientation.LandscapeLeft || deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			return true;
		}
		return false;
	}

	// ================================================================================
	// INPUT Functions 
	// ================================================================================
	public static bool isInputTouchOn()
	{
		// True while the left mouse button is held or any touch is active.
		return Input.GetMouseButton( 0 ) || Input.touches.Length > 0;
	}

	// ================================================================================
	// OS Functions 
	// ================================================================================
	public static bool IsEditor()
	{
		return Application.isEditor;
	}
	public static bool IsWindows()
	{
		return (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer);
	}
	public static bool IsMac()
	{
		return (Application.platform == RuntimePlatform.OSXEditor|| Application.platform == RuntimePlatform.OSXPlayer);
	}
	public static bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}
	public static bool IsIOS()
	{
		return (Application.platform == RuntimePlatform.IPhonePlayer);
	}

	// ================================================================================
	// GET DEVICE Functions
	// ================================================================================
	public static string GetDevice()
	{
		// Any platform that is not Android, Windows or Mac reports "ios".
		string device = "ios";
		if(Application.platform == RuntimePlatform.Android)
		{
			device = "android";
		}
		else if(ISUnityUtils.IsWindows())
		{
			device = "win";
		}
		else if(ISUnityUtils.IsMac())
		{
			device = "mac";
		}
		return device;
	}


	// ================================================================================
	// PRINTING Functions 
	// ================================================================================
	public static bool PrintFile( string _path, int _copies = 1)
	{
		string exeName = "";
		string arguments = "";
		// On Windows, mspaint prints with /pt and a backslash path; on Mac, lp gets a quoted path
		// with backslashes and quotes escaped.
		if(ISUnityUtils.IsWindows())
		{
			//windows: use mspaint to do printing
			exeName = "mspaint.exe";
			arguments = "/pt \"" + _path.Replace('/', '\\') + "\"";
		}
		else if(ISUnityUtils.IsMac())
		{
			exeName = "lp";
			arguments = "\"" + _path.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
		// Every other platform leaves both strings empty, which makes the method return false.
		if(string.IsNullOrEmpty(exeName) || string.IsNullOrEmpty(arguments))
		{
			Debug.LogError("We don't know how to print from this device... (" + Application.platform.ToString() + ")");
			return false;
		}
		Debug.Log("Executing: " + exeName + " " + arguments + " (" + _copies + " times)");
		// Runs ISUtils.LaunchExe once per copy; zero or fewer copies launch nothing but still
		// return true.
		for( int i = 0; i < _copies; i ++)
		{
			ISUtils.LaunchExe(exeName, arguments);
		}
		return true;
	}
	

	// ================================================================================
	// FindGameObject Functions
	// ================================================================================
	public static GameObject FindGameObject( GameObject _parent, string _name )
	{
		if(_parent == null)
		{
			return null;
		}
		// Searches depth-first below the parent, never matching the parent itself.
		Transform r = FindGameObject(_parent.transform, _name);
		if(r == null)
		{
			return null;
		}
		return r.gameObject;
	}

	public static Transform FindGameObject(Transform _parent, string _name)
	{
		if(_parent == null)
		{
			return null;
		}
		if(_parent.childCount == 0)
		{
			return null;
		}
		// Each child's name is checked before its subtree is searched, and a subtree is searched
		// fully before the next sibling, so the first match in that order wins.
		for( int i = 0; i < _parent.transform.childCount; i ++ )
		{
			Transform child = _parent.GetChild(i);
			if (child.name == _name)
			{
				return child;
			}
			if(child.childCount > 0)
			{
				Transform r = FindGameObject(child, _name);
				if(r!=null)
				{
					return r;
				}
			}
		}
		return null;
	}

	// ================================================================================
	// FILE/FOLDER Functions
	// ================================================================================
	public static void OpenFileInExplorer(string _path)
	{
		string executable = "";
		string arguments = "";
		if(ISUnityUtils.IsMac())
		{
			// On Mac, a directory is opened, while a file is revealed in Finder with -R; the path
			// is wrapped in quotes for the shell argument.
			_path = _path.Replace("\\", "/"); // Mac compliant
			
			bool isDirectory = Directory.Exists(_path);
			if( !_path.StartsWith("\"") ) _path = "\"" + _path;
			if( !_path.EndsWith("\"") ) _path = _path + "\"";
			executable = "open";
			arguments = (isDirectory ? "" : "-R ") + _path;
		}
		else if(ISUnityUtils.IsWindows())
		{
			// On Windows, a directory is opened as the root with /root, and a file is selected in
			// its folder with /select.
			_path = _path.Replace("/", "\\"); // Windows compliant
			
			bool isDirectory = Directory.Exists(_path);
			executable = "explorer.exe";
			arguments = (isDirectory ? "/root," : "/select,") + _path;
		}
		
		// On other platforms executable stays empty and nothing is started.
		if(!ISString.IsEmpty(executable))
		{
			try
			{
				UnityEngine.Debug.Log("Starting : " + executable + " " + arguments);
				System.Diagnostics.Process.Start(executable, arguments);
			}
			catch (Win32Exception e)
			{
				// Mac has a Win32Exception for a reason unknown to me but linked to stackoverflow
				// when starting explorer.exe => the service still works though;
				// http://stackoverflow.com/questions/5313141/process-start-throws-win32exception-a-71-cannot-be-performed-because-another-c
				e.HelpLink = "";
			}

		}
	}
}

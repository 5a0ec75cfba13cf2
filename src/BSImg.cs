/*
 * Image subclass that loads sprites from web URLs, S3 paths, resources or tilesets. A web load
 * requested while the image is inactive or not visible is stored, and Update resumes it once the
 * image can be seen. __lastImage holds the key of the sprite on screen so repeat loads are
 * skipped. __loadingImage holds the newest requested URL, so an older download that finishes late
 * cannot replace a newer image. Downloads go through ISResourceMgr's sprite cache and error list,
 * and completion callbacks are queued on ISEventProcessor rather than called directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class BSImg : Image
{
	public enum S3Image
	{
		banner,
		profile
	}

	public enum S3Entity
	{
		none,
		user,
		competition,
		organizer,
		tour,
		spot,
		sportgroup
	}

	/// <summary>
	/// Key of the sprite now shown: a URL, a resource path or a "tile_index" code. reset clears it
	/// so the next load runs again.
	/// </summary>
	protected string	__lastImage = "";
	/// <summary>
	/// setSpriteAndExit applies a downloaded sprite only when its URL still matches this value.
	/// </summary>
	protected string	__loadingImage = "";

	protected RectTransform __onEnableRectTransform;

	/// <summary>
	/// Holds a deferred request. waitToBeVisibleAndActive fills these fields and clearWait empties
	/// them.
	/// </summary>
	protected bool		__onEnableWaiting;
	protected string	__onEnableUrl = "";
	protected Sprite	__onEnableDefault;
	protected bool		__onEnableUseCache = true;
	/// <summary>
	/// Each loadFromWWW replaces it, and callCallback queues whatever it holds when a load
	/// completes or is skipped.
	/// </summary>
	protected System.Action	__callback = null;

	public void Update()
	{
		// Polls every frame, so a deferred load starts on the first frame the image is both active
		// and visible.
		tryToLoad();
	}


	protected bool	isVisibleAndActive()
	{
		if (!IsActive())
			return false;

		if (__onEnableRectTransform == null)
			__onEnableRectTransform = GetComponent<RectTransform>();
		
		if (!ISUIController.CheckObjectVisibility(__onEnableRectTransform))
			return false;
		
		return true;
	}

	protected void	waitToBeVisibleAndActive(string _url, Sprite _default = null, bool _useCache = true)
	{
		__onEnableWaiting = true;
		__onEnableUrl = _url;
		__onEnableDefault = _default;
		__onEnableUseCache = _useCache;
	}

	protected void	clearWait()
	{
		__onEnableWaiting = false;
		__onEnableUrl = "";
		__onEnableDefault = null;
		__onEnableUseCache = false;
	}

	protected void	tryToLoad()
	{
		if (__onEnableWaiting && isVisibleAndActive())
		{
			// Copied out before clearWait wipes the fields. The resumed load passes true for
			// _forceIfNotActive, so it cannot be deferred again.
			string	url = __onEnableUrl;
			Sprite	def = __onEnableDefault;
			bool	useResources = __onEnableUseCache;
			
			clearWait();

			loadFromWWW(url, def, __callback, true, useResources);
		}
	}

	public void		reset()
	{
		sprite = null;
		__lastImage = "";
	}

	public void	setColor(string _colorName)
	{
		color = ISStylesheet.GetColor(_colorName);
	}

	public void	setAlpha(float _alpha)
	{
		color = new Color(color.r, color.g, color.b, _alpha);
	}

	public void	setColor(Color _color)
	{
		color = _color;
	}
	
	public void loadMediaThumbFromS3(string _path, Action _callback = null)
	{
		string	url = createS3ThumbURL(_path);
		Sprite	def = BSAppUI.GetDefaultBannerPic();

		loadFromWWW(url, def, _callback, false);
	}

	public void	loadFromS3(string _id, S3Image _type, S3Entity _entity = S3Entity.user, Action _callback = null, bool _forceIfNotActive = false, bool _useCache = true, bool _force = false, bool _useResources = true)
	{
		// Clearing __lastImage lets the same URL load again instead of taking the early return
		// below.
		if (_force)
			__lastImage = "";

		string	url = createS3ImageURL(_id, _type, _entity, _useCache);
		
		// When the URL already matches the sprite on screen, the method returns without queuing
		// the callback.
		if (url == __lastImage)
			return ;

		Sprite	def = GetDefaultSpriteForS3Image(_type, _entity);

		loadFromWWW(url, def, _callback, _forceIfNotActive, _useResources);
	}

	public void		loadDefault(S3Image _type, S3Entity _entity = S3Entity.user)
	{
		sprite = GetDefaultSpriteForS3Image(_type, _entity);
	}

	protected static Sprite	GetDefaultSpriteForS3Image(S3Image _type, S3Entity _entity = S3Entity.user)
	{
		if (_type == S3Image.banner)
			return BSAppUI.GetDefaultBannerPic();
		else if (_type == S3Image.profile)
			return BSAppUI.GetDefaultProfilePic(_entity);
		
		return null;
	}

	protected string	createS3ImageURL(string _id, S3Image _type, S3Entity _entity = S3Entity.user, bool _useCache = true)
	{
		// The rendered width is rounded into the URL; for example, a width of 123.6 requests size
		// 124.
		int	imgSize = Mathf.RoundToInt(GetComponent<RectTransform>().rect.width);

		return BSAppConfig.CreateS3ImageURL(_id, _type, _entity, _useCache, imgSize, true);
	}

	public static int CleanCache(string _id, S3Image _type, S3Entity _entity = S3Entity.user, bool _useCache = true)
	{
		// Builds the URL with size -1 and the last flag false, then removes every cached resource
		// whose key starts with that text. Returns how many were removed.
		string url = BSAppConfig.CreateS3ImageURL(_id, _type, _entity, _useCache, -1, false);
		
		return ISResourceMgr.RemoveResourcesStartingWith(url);
	}

	public static int	GetImageWidth(S3Image _type, S3Entity _entity)
	{
		// Profile images are 512 by 512. Other images are 1920 wide, and 1132 high for
		// competitions or 616 high otherwise.
		if (_type == S3Image.profile)
			return 512;
		
		return 1920;
	}

	public static int	GetImageHeight(S3Image _type, S3Entity _entity)
	{
		if (_type == S3Image.profile)
			return 512;
		else if (_entity == BSImg.S3Entity.competition)
			return 1132;
		
		return 616;
	}

	protected string	createS3ThumbURL(string _path)
	{
		string	url = BSAppConfig.GetAWSS3URL()+_path+"/thumb/";
		string	postFix = "full";
		int		imgSize = Mathf.RoundToInt(GetComponent<RectTransform>().rect.width);
		
		// Picks a thumbnail variant by rendered width; widths above 1024 keep "full".
		if (imgSize <= 400)
			postFix = "400k";
		else if (imgSize <= 480)
			postFix = "600k";
		else if (imgSize <= 640)
			postFix = "1M";
		else if (imgSize <= 960)
			postFix = "15M";
		else if (imgSize <= 1024)
			postFix = "2M";
		
		// Example: a rendered width of 500 picks "1M", giving the S3 base + path +
		// "/thumb/1M-00001.jpg".
		url += postFix+"-00001"+".jpg";
		
		return url;
	}

	public void loadFromWWW(string _url, Sprite _default = null, System.Action _callback = null, bool _forceIfNotActive = false, bool _useResources = true)
	{
		__callback = _callback;
		__loadingImage = _url;

		// Without a default, the user profile placeholder is shown while the image loads.
		if (_default == null)
			_default = GetDefaultSpriteForS3Image(S3Image.profile, S3Entity.user);

		// A new request replaces any deferred one, so only the latest load resumes.
		clearWait();

		if (!isVisibleAndActive() && !_forceIfNotActive)
		{
			// The useResources flag is stored in the cache slot of the deferred request, and that
			// slot is used as the useResources argument when the load resumes.
			waitToBeVisibleAndActive(_url, _default, _useResources);
			return ;
		}
		
		if (_url != __lastImage)
		{
			// The placeholder is shown at once. A cached sprite is used only when _useResources is
			// true. A URL already recorded as an error is not downloaded again unless
			// _useResources is false, and in that case it always downloads.
			sprite = _default;

			Sprite	sp = (_useResources ? ISResourceMgr.FindSprite(_url) : null);

			if (sp == null)
			{
				if (!ISResourceMgr.IsError(_url) || !_useResources)
				{
					StartCoroutine(downloadSprite(_url));
				}
				else
				{
					setSpriteAndExit(null, _url);
				}
			}
			else
			{
				setSpriteAndExit(sp, _url);
			}
		}
		else
		{
			// The image is already showing this URL, so only the callback is queued.
			callCallback();
		}
	}

	public void	setTexture(Texture2D _texture)
	{
		if (_texture == null)
			return ;

		// Covers the whole texture with a centered pivot.
		Sprite	sp = Sprite.Create(_texture, new Rect(0.0f, 0.0f, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));

		if (sp != null)
			sprite = sp;
	}
	
	public Texture2D	getTexture()
	{
		if (sprite != null)
			return sprite.texture;
		
		return mainTexture as Texture2D;
	}

	protected IEnumerator	downloadSprite(string _url)
	{
		WWW		www = new WWW(_url);
		
		yield return www;
		
		bool	addResource = false;
		Sprite	sp = null;
		Texture2D	tex = null;

		if (string.IsNullOrEmpty(www.error))
		{
			tex = www.texture;
			// A downloaded texture of exactly 8 by 8 counts as a failure: it is destroyed and the
			// URL is recorded as an error instead of being cached.
			if (tex.width != 8 || tex.height != 8)
			{
				addResource = true;
			}
		}
		
		if (addResource)
		{
			sp = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			
			ISResourceMgr.AddSprite(_url, sp);
		}
		else
		{
			if (tex != null) Destroy(tex);
			ISResourceMgr.AddError(_url);
		}
		www.Dispose();
		
		setSpriteAndExit(sp, _url);
	}

	protected void	setSpriteAndExit(Sprite _sprite, string _url)
	{
		// A stale or failed result leaves the current sprite, which may be the placeholder, but
		// the callback is still queued.
		if (_sprite != null && __loadingImage == _url)
		{
			sprite = _sprite;
			__lastImage = _url;
		}
		
		callCallback();
	}

	protected void	callCallback()
	{
		if (__callback != null)
		{
			ISEventProcessor.QueueEvent(__callback);
		}
	}
	
	public void	loadImage(string _path, bool _fromResources = true, bool _addToResources = true, bool _forceReload = false)
	{
		if (_path != __lastImage || _forceReload)
		{
			sprite = ISResourceMgr.LoadSprite(_path, _fromResources, _addToResources);
			__lastImage = _path;
		}
	}

	public void	loadImage(ISImgTilesItem _image, string _path = "")
	{
		if (_image == null)
		{
			reset();
			return ;
		}
		
		string	tileName = _image.getTileName();
		int		index = _image.getTileIndex();
		// Example: tile "x" at index 3 gives the key "x_3", which decides whether the tile is
		// loaded again.
		string	code = tileName+"_"+index;

		if (code != __lastImage)
		{
			sprite = ISResourceMgr.LoadSpriteFromTileset(_path, tileName, index);

			// The material's _Channel integer is set from the tile item whenever a new tile is
			// loaded.
			if (material != null)
				material.SetInt("_Channel", _image.getChannel());

			__lastImage = code;
		}
	}

}

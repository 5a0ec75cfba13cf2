/*
 * Crop editor for an image inside a ScrollRect. The user pans it and zooms with a two-finger pinch
 * or the mouse wheel, and getFinalImage cuts the framed area out of the texture and scales it to
 * the target size for the image type. loadImage sets the target size, fits this frame to the
 * target aspect ratio and then loads. afterLoadImage sets the zoom range so the image always
 * covers the frame. Scroll panning is turned off while a pinch is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSImgScaler : MonoBehaviour
{
	public ScrollRect	m_scroll;
	public BSImg		m_img;
	
	public GameObject	m_profileMask;
	
	/// <summary>
	/// Captured once, on the first initSize, so later loads fit against the first frame size and do
	/// not shrink it step by step.
	/// </summary>
	protected float		__originalWidth;
	protected float		__originalHeight;
	
	protected float		__destWidth;
	protected float		__destHeight;
	
	protected float		__zoomMin;
	protected float		__zoomMax;
	protected float		__zoomCurrent;
	
	protected bool		__isPinching;
	protected float		__startPinchZoom;
	protected float		__startPinchDistance;

	protected void		initSize()
	{
		if (__originalWidth <= 0)
		{
			__originalWidth = GetComponent<RectTransform>().rect.width;
			__originalHeight = GetComponent<RectTransform>().rect.height;
		}
		
		// Example: a 400 by 400 frame with a 1920 by 616 target has ratio 400/1920, about 0.208,
		// giving about 400 by 128. If that height were taller than the frame, the frame would be
		// fitted to the height instead.
		float	ratioWW = __originalWidth / __destWidth;

		float	w = __originalWidth;
		float	h = ratioWW * __destHeight;
		
		if (h > __originalHeight)
		{
			float	ratioH = __originalHeight / __destHeight;
			
			w = ratioH * __destWidth;
			h = __originalHeight;
		}
		
		GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
		GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
	}
	
	public void	loadImage(string _id, BSImg.S3Image _type, BSImg.S3Entity _entity = BSImg.S3Entity.user)
	{
		__destWidth = BSImg.GetImageWidth(_type, _entity);
		__destHeight = BSImg.GetImageHeight(_type, _entity);
		
		initSize();
		
		m_profileMask.SetActive(_type == BSImg.S3Image.profile);

		// Passes afterLoadImage as the callback, with _forceIfNotActive false, _useCache false,
		// _force true and _useResources true.
		m_img.loadFromS3(_id, _type, _entity, afterLoadImage, false, false, true, true);
	}
	
	public void	replaceFromTexture(Texture2D _texture)
	{
		m_img.setTexture(_texture);
		
		afterLoadImage();
	}
	
	public void	loadDefault(BSImg.S3Image _type, BSImg.S3Entity _entity = BSImg.S3Entity.user)
	{
		m_img.loadDefault(_type, _entity);
		
		afterLoadImage();
	}
	
	protected void	afterLoadImage()
	{
		float	w = GetComponent<RectTransform>().rect.width;
		float	h = GetComponent<RectTransform>().rect.height;
		
		float	imgW = m_img.mainTexture.width;
		float	imgH = m_img.mainTexture.height;
		
		// The minimum zoom makes the image cover the frame in both directions. Example: frame 400
		// by 128 and image 1920 by 616 give 400/1920, about 0.208, and 616 at that zoom is about
		// 128.3, which is at least 128, so width decides. The maximum zoom is ten times the
		// minimum.
		__zoomMin = w / imgW;
		if (imgH * __zoomMin < h)
			__zoomMin = h / imgH;
		
		__zoomMax = __zoomMin * 10.0f;
		
		setZoom(__zoomMin);
	}
	
	protected void	setZoom(float _zoom)
	{
		__zoomCurrent = Mathf.Clamp(_zoom, __zoomMin, __zoomMax);
		
		float	w = m_img.mainTexture.width * __zoomCurrent;
		float	h = m_img.mainTexture.height * __zoomCurrent;
		
		m_img.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
		m_img.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
	}

	protected void Awake()
	{
		Input.multiTouchEnabled = true;
	}

	private void Update()
	{
		if (Input.touchCount == 2)
		{
			// A pinch starts on the first frame with two touches. If the starting distance is
			// zero, __isPinching stays false and the start is tried again on the next frame.
			if (!__isPinching)
				startPinching();

			updatePinching();
		}
		else
		{
			stopPinching();
		}

		// For PC testing
		float	deltaZoom = Input.GetAxis("Mouse ScrollWheel");
		
		if (Mathf.Abs(deltaZoom) > float.Epsilon)
		{
			// The wheel delta is added to the zoom as it is, and setZoom clamps the result.
			float	zoom = __zoomCurrent + deltaZoom;
			
			setZoom(zoom);
		}
	}
	
	protected void	startPinching()
	{
		__startPinchZoom = __zoomCurrent;
		
		__startPinchDistance = getPinchDistance();
		
		__isPinching = __startPinchDistance > 0.0f;

		refreshScrollPanningStatus();
	}

	protected void	refreshScrollPanningStatus()
	{
		m_scroll.horizontal = !__isPinching;
		m_scroll.vertical = !__isPinching;
	}
	
	protected void	updatePinching()
	{
		// The zoom scales with the change in finger distance. Example: a start of 200 px at zoom
		// 0.5 and a current 300 px give 0.75.
		float	zoom = getPinchDistance() / __startPinchDistance * __startPinchZoom;
		
		setZoom(zoom);
	}
	
	protected void	stopPinching()
	{
		__isPinching = false;
		
		refreshScrollPanningStatus();
	}
	
	protected float	getPinchDistance()
	{
		if (Input.touchCount == 2)
			return Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
		
		return 0.0f;
	}

	public void		getFinalImage(System.Action<Texture2D> _callback)
	{
		// Destination crop rectangle, in my world space:
		
		RectTransform
		iRT = m_img.GetComponent<RectTransform>();
		
		float	iW = iRT.rect.width;
		float	iH = iRT.rect.height;
		
		// With both rects centered on one point, ox and oy are how far the frame's left and top
		// edges lie inside the image. Dividing by the zoom turns display units into texture
		// pixels. Example: image width 800 at zoom 0.5, anchored x -100 and frame width 400 give
		// ox = 400 + 100 - 200 = 300, which is 600 px.
		float	ox = (iW / 2.0f) - iRT.anchoredPosition.x;
		float	oy = (iH / 2.0f) + iRT.anchoredPosition.y;
		
		float	cW = GetComponent<RectTransform>().rect.width;
		float	cH = GetComponent<RectTransform>().rect.height;
		
		ox -= cW / 2.0f;
		oy -= cH / 2.0f;
		
		ox /= __zoomCurrent;
		oy /= __zoomCurrent;
		
		cW /= __zoomCurrent;
		cH /= __zoomCurrent;
		
		int	x = Mathf.FloorToInt(ox);
		// The crop origin is clamped to at least 0, and its size to at least 1 by 1.
		if (x < 0)
			x = 0;
		int	y = Mathf.FloorToInt(oy);
		if (y < 0)
			y = 0;
		
		int	w = Mathf.RoundToInt(cW);
		if (w < 1)
			w = 1;
		int	h = Mathf.RoundToInt(cH);
		if (h < 1)
			h = 1;
		
		Texture2D	tex = ISUnityImageProcessor.Crop(m_img.getTexture(), x, y, w, h);

		if (tex != null)
		{
			// The crop is scaled to the target size. When Crop returns null, the callback receives
			// null without any scaling.
			ISUnityImageProcessor.Scale(tex, Mathf.RoundToInt(__destWidth), Mathf.RoundToInt(__destHeight), true);
		}
		
		_callback(tex);
	}
	
}

/*
 * Pull-to-refresh indicator driven by the scroll view's vertical offset. While the user is
 * touching, a pull past -0.1 shows a fading pull-down hint, and a pull past -200 switches to a
 * release hint. Releasing while the release hint is shown makes show return true once, so the
 * caller can reload. The background stretches to fill the pulled gap, and updateLastUpdate sets
 * the time shown in the last-update label.
 */
using UnityEngine;

public class BSLoadingStatus : MonoBehaviour
{
	public enum LoadingStatus
	{
		Reset,
		None,
		Up,
		Wait
	}

	/// <summary>
	/// A negative scrollY means the content is pulled past its top edge.
	/// </summary>
	protected const float SCROLL_LOADING_THRESH_1 = -0.1f;
	protected const float SCROLL_LOADING_THRESH_2 = -200.0f;
	
	public RectTransform	m_background;
	public BSText			m_lblAction;
	public BSText			m_lblUpdate;
	
	public UnityEngine.UI.Image	m_iconDown;
	public UnityEngine.UI.Image	m_iconUp;

	protected LoadingStatus		__reloadStatus;
	protected System.DateTime	__lastUpdate;

	protected void Awake()
	{
		changeAlpha(0);
	}
	
	public bool show(float _scrollY)
	{
		bool		ret = false;
		bool		wasTouched = ISUnityUtils.isInputTouchOn();
		
		LoadingStatus	prevStatus = __reloadStatus;
		
		if (!wasTouched)
		{
			// Returns true only on the call where the touch ends in Wait. The status then resets
			// to None, so the next call returns false.
			if (__reloadStatus == LoadingStatus.Wait)
			{
				ret = true;
			}
			
			__reloadStatus = LoadingStatus.None;
		}
		else if (_scrollY <= SCROLL_LOADING_THRESH_2)
		{
			__reloadStatus = LoadingStatus.Wait;
		}
		else if (_scrollY <= SCROLL_LOADING_THRESH_1)
		{
			__reloadStatus = LoadingStatus.Up;
		}
		else
		{
			__reloadStatus = LoadingStatus.None;
		}
		
		if (__reloadStatus == LoadingStatus.Up)
		{
			// Example: -100 / -200 gives alpha 0.5. Wait does not change alpha and keeps the last
			// value Up set.
			float	coef = Mathf.Clamp01(_scrollY / SCROLL_LOADING_THRESH_2);

			changeAlpha(coef);
		}
		
		// The labels and icons are rebuilt only when the status changes, and None hides the whole
		// object.
		if (prevStatus != __reloadStatus)
		{
			updateStatus();
		}
		
		if (_scrollY < 0)
		{
			// The background height equals the pull distance; for example, -150 gives 150.
			m_background.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -_scrollY);
		}

		return ret;
	}
	
	protected void	updateStatus()
	{
		if (__reloadStatus == LoadingStatus.None)
		{
			gameObject.SetActive(false);
			return ;
		}

		bool	downArrow = true;
		string	str = "common_loading_status_pull_down";
		
		if (__reloadStatus == LoadingStatus.Wait)
		{
			downArrow = false;
			str = "common_loading_status_release";
		}
		
		m_iconDown.gameObject.SetActive(downArrow);
		m_iconUp.gameObject.SetActive(!downArrow);
		
		m_lblAction.setText(str);
		
		// Until updateLastUpdate is called, __lastUpdate holds the default DateTime.
		string	strDate = ISLocalization.Localize("common_loading_status_last_update") + " " + BSDateTime.GetTimeDifferenceToStr(__lastUpdate);
		
		m_lblUpdate.setText(strDate, false);
		
		gameObject.SetActive(true);
	}

	protected void	changeAlpha(float _coef = 1.0f)
	{
		ISUnityUtils.SetObjectAlpha(m_lblAction.gameObject, _coef);
		ISUnityUtils.SetObjectAlpha(m_lblUpdate.gameObject, _coef);
		
		// The icons are capped at 0.4 alpha, while the labels use the full value.
		ISUnityUtils.SetObjectAlpha(m_iconDown.gameObject, Mathf.Clamp(_coef, 0.0f, 0.4f));
		ISUnityUtils.SetObjectAlpha(m_iconUp.gameObject, Mathf.Clamp(_coef, 0.0f, 0.4f));
	}

	public void	updateLastUpdate()
	{
		__lastUpdate = System.DateTime.Now;
	}
}

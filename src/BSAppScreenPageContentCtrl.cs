using UnityEngine;


public abstract class BSAppScreenPageContentCtrl : BSAppScreenPageCtrl
{
	protected string __previousId;
	protected float __previousScrollPosition;

	protected string __id = "";

	public BSAppScreenPageContentCtrl(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

	protected BSAppScreenPageContentView getView()
	{
		return __view as BSAppScreenPageContentView;
	}

	protected override void beforeOpen()
	{
		base.beforeOpen();
		// The ad frequency is set before opening so list building uses the value for this screen
		// code.
		int freq = getApp().getAdFrequency(getScreenCode());
		getView().setAdFrequency(freq);
	}

    public void manageReload(float _scrollY)
    {
		// A reload starts only when the pull distance triggers the status and the page agrees that
		// it can close, for example when there are no unsaved changes.
		if (getUICtrl().showLoadingStatus(_scrollY))
		{
			canClose(delegate (bool _can)
			{
				if (_can)
				{
					reloadContent(true);
				}
			});
		}
    }

	/** By default, does nothing. */
	public virtual void loadNextPage()
	{

	}

	public virtual void reloadContent(bool _manualReload=false)
	{
		// The list is emptied before loading the raw data, and subclasses must end with reloadDone
		// to stop the spinner.
		startLoading();
		getView().emptyList();
		reloadContentRaw(_manualReload);
	}

	protected virtual void reloadContentRaw(bool _manualReload=false)
	{

	}

	protected virtual void reloadDone()
	{
		stopLoading();
        // THis is because after the pull reload, we should update the time of last update.
		getUICtrl().updateLastPageUpdate();
	}

	protected void saveScrollPosition()
	{
		// The id is saved with the offset so the offset is restored only for the same content and
		// filters.
		__previousId = __id;
		__previousScrollPosition = getView().getScrollPosition();
	}

	protected void restoreScrollPosition()
	{
		// Call this with __id has been correctly set (with all the filters)
		if (__id == __previousId)
			getView().setScrollPosition(__previousScrollPosition);
	}

	protected void resetScrollPosition(bool _resetId=true)
	{
		if (_resetId)
			__id = "";
		// Zeroing the offset while leaving __previousId means a matching id scrolls back to the
		// top.
		__previousScrollPosition = 0;
	}
}

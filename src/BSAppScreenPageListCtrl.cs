/*
 * Runs paged list screens. Results reach the view through reloadContent_backPage, which resets the
 * page counter and turns on next-page listening, or directly through reloadContent_back. That path
 * filters through processItems, handles an empty result, wraps the view's addItems with the
 * beforeReload and afterReload hooks, and restores the scroll position. loadNextPage here only
 * advances __currentPage, and item clicks save the scroll position before the subclass handles
 * them.
 */
using System.Collections.Generic;

public abstract class BSAppScreenPageListCtrl : BSAppScreenPageContentCtrl
{
    protected int __currentPage = 0;
    protected bool __currentPageLoading = false;
    protected bool __firstLoad = true;

    public BSAppScreenPageListCtrl(BSApp _app, BSAppUI _uiCtrl): base(_app, _uiCtrl)
    {

    }

    #region Getters / Setters
    protected BSAppScreenPageListView getView()
    {
        return __view as BSAppScreenPageListView;
    }
    #endregion

    #region Loading
    /// <summary>
    /// Overrides return true after showing their own empty state, which makes reloadContent_back
    /// stop before adding items.
    /// </summary>
    protected virtual bool manageEmptyList()
    {
        return false;
    }

    protected virtual void reloadContent_backPage<T>(List<T> _items)
    {
        if (!isViewInit())
        {
            return;
        }
        __currentPage = 0;
        getView().listenForNextPage(true);
        reloadContent_back(_items);
    }
    /// <summary>
    /// reloadDone runs before the view check, so the reload ends even when the view is gone.
    /// afterReload receives the original _items, not the processed list.
    /// </summary>
    protected virtual void reloadContent_back<T>(List<T> _items)
    {
        reloadDone();
        if (!isViewInit())
        {
            return;
        }

        List<T> finalItems = processItems(_items);
        if(finalItems.Count == 0 && manageEmptyList())
        {
            __firstLoad = false;
            return;
        }

        // Generate list
        __firstLoad = false;
        beforeReload(finalItems);
        List<BSListItem> newItems = addItems(finalItems);
        // A null result from addItems skips both the scroll restore and afterReload.
        if (newItems == null)
        {
            return;
        }

        restoreScrollPosition();
        afterReload(_items);
    }
    /// <summary>
    /// Overrides must call this base method to keep the page counter advancing.
    /// </summary>
    public override void loadNextPage()
    {
        __currentPage += 1;
    }
    public virtual List<T> getItemsForPage<T>(int _pageIndex)
    {
        return new List<T>();
    }
    protected virtual List<BSListItem> addItems<T>(List<T> _items)
    {
        return getView().addItems(_items);
    }
    public virtual void loadHeaderContent(string _id)
    {

    }
    #endregion

    #region Events
    protected virtual void beforeReload<T>(List<T> _items)
    {

    }
    protected virtual void afterReload<T>(List<T> _items)
    {

    }
    protected virtual List<T> processItems<T>(List<T> _items)
    {
        return _items;
    }

    /// <summary>
    /// The scroll position is saved before the click is handled, so coming back to the list can
    /// restore it.
    /// </summary>
    public void onItemClicked(BSObject _item, bool _saveHistory = true)
    {
        saveScrollPosition();
        onItemClickedRaw(_item, _saveHistory);
    }
    protected virtual void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {

    }
    #endregion
}

/*
 * Controls a ranking list screen. On open it sets up the event and headers, opens the view,
 * reports the opening to the app and reloads content. processItems drops participants with no user
 * and sorts the rest with the participant's own comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public abstract class BSAppScreenPageRankingController : BSAppScreenPageListCtrl {

    protected bool __isEvent = true;

    public BSAppScreenPageRankingController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }

    public override string getTopbarTitle() {
        return getApp().getCurrentEventName();
    }

    /// <summary>
    /// initEvent runs before initHeaders, and the view's open, which empties the list, comes before
    /// reloadContent fills it again.
    /// </summary>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        initEvent();
        initHeaders();
        getView().open();

        __app.onScreenOpened(getScreenCode(), __id);
        reloadContent(false);
    }

    protected abstract void initEvent();

    /// <summary>
    /// Every entry is cast to BSOrganizationEventParticipant and dereferenced, so lists of another
    /// type throw. A new list is returned and the input is left as is. List.Sort is not stable, so
    /// equal participants may change order.
    /// </summary>
    protected override List<T> processItems<T>(List<T> _items) {
        List<T> cleanList = new List<T>();
        for (int i = 0; i < _items.Count; i++) {
            BSOrganizationEventParticipant participant = _items[i] as BSOrganizationEventParticipant;
            if (!participant.isUserEmpty()) {
                cleanList.Add(_items[i]);
            }
        }
        cleanList.Sort((a, b) => 
            (a as BSOrganizationEventParticipant).CompareTo(b as BSOrganizationEventParticipant)
        );
        return cleanList;
    }
}

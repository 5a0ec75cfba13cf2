/*
 * Form screen that adds a division to an event. openRaw restores the event id and an optional
 * title from the params, selects that event in the UI and shows the form for a new
 * BSEventDivision. On submit, applyChanges fetches the event's divisions to check the chosen id
 * and may add a suffix after a confirmation popup. applyChanges_raw then sends the division and,
 * on success, reloads the event and returns to the event admin page.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of add division page.
/// </summary>
public class BSDivisionAddController : BSAdminAppScreenPageFormCtrl
{
    public const string PARAM_TITLE = "title";
    public const string PARAM_ID_EVENT = "event_id";

    public BSDivisionAddController(BSApp _app,
        BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    public override string getScreenCode()
    {
        return "page_division_add";
    }

    /// <summary>
    /// Optional title from the params; when it is empty, the base title is used.
    /// </summary>
    protected string __topBarTitle = "";
    public override string getTopbarTitle()
    {
        if (!string.IsNullOrEmpty(__topBarTitle))
        {
            return __topBarTitle;
        }

        return base.getTopbarTitle();
    }

    protected string __idEvent = "";

    #region PARAMS

    protected void initFromParams(Dictionary<string, object> _params)
    {
        // Without an event id param, falls back to the event currently selected in the UI.
        string eventId = _params.ContainsKey(PARAM_ID_EVENT) ? _params[PARAM_ID_EVENT] as string : getUICtrl().getSelectedEvent();
        string title = _params.ContainsKey(PARAM_TITLE) ? _params[PARAM_TITLE] as string : "";

        updateParams(eventId, title);
    }

    protected void updateHistoryParams()
    {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_EVENT, __idEvent);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_TITLE, __topBarTitle);
    }

    protected void updateParams(string _eventId, string _title)
    {
        __idEvent = _eventId;
        __topBarTitle = _title;

        getUICtrl().setSelectedEvent(__idEvent);

        updateHistoryParams();
    }

    #endregion

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initFromParams(_params);
        initHeaders("");
        getView().showScreen();
        
        __item = new BSEventDivision(__idEvent);
        getView().initForObject(__item, true);

        __app.onScreenOpened(getScreenCode());
    }

    protected override void applyChanges(Dictionary<string, string> _values)
    {
        // Checks against the selected event's divisions, which updateParams set to __idEvent when
        // the screen opened.
        getApp().event_getDivisions(getUICtrl().getSelectedEvent(), true, false, (List<BSEventDivision> _divisions) =>
        {
            //check if an id contains the same name
            string newId = _values["id"];
            int nbSame = 0;
            for (int i = 0; i < _divisions.Count; ++i)
            {
                // Substring match: when the new id is "open", existing ids "open" and "open*2"
                // both count.
                if (_divisions[i].getId().Contains(newId))
                {
                    ++nbSame;
                }
            }

            if (nbSame > 0)
            {
                getUICtrl().popupQuestion("division_add_popup_error_title", "division_add_form_error_division_exists",
                    (bool _ok) =>
                    {
                        if (_ok)
                        {
                            //make a unique id
                            _values["id"] = newId + "*" + (nbSame + 1).ToString();
                            applyChanges_raw(_values);
                        }
                        else
                        {
                            //stay hre
                            __item.setId("");
                        }
                    });
            }
            else
            {
                applyChanges_raw(_values);
            }
        });
    }

    protected void applyChanges_raw(Dictionary<string, string> _values)
    {
        // Error 0 is success and -2 means the id already exists on the server; any other value
        // shows a generic error popup.
        getApp().admin_addEventDivision(_values, (int _error) =>
        {
            if (_error == 0)
            {
                // The loading indicator stays on until the event info has been reloaded.
                getUICtrl().startLoading();

                //reload event
                getApp().event_getInfo(__idEvent, true, true, (BSEvent _event) =>
                {
                    getUICtrl().stopLoading();
                    // The event is reloaded before navigating, so the event page shows the new
                    // division.
                    getUICtrl().showPage_event_admin(false, __idEvent);

                });
            }
            else
            {
                if (_error == -2)
                {
                    Debug.LogError("Division already exists!");
                    // Marks the id field with the error and clears the item id, as happens when
                    // the suffix popup is declined.
                    getView().setFieldError("id_division", "division_add_form_error_division_exists");
                    __item.setId("");
                }
                else
                {
                    getUICtrl().popupInformation("division_add_popup_error_title", "division_add_popup_error_content");
                }
            }
        });
    }
}

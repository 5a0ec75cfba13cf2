/*
 * Menu screen for one tour division that lists its stops with actions. The division id comes from
 * the parameters or, when missing, from the UI's selected division, and is written back as the
 * selection and into history. Loading fetches the division info. The reply sets the top bar title
 * and the selected tour, offers validation when at least one stop is done and validation is
 * pending, and lists every stop followed by an add-stop entry. Clicking a stop opens a dropdown
 * popup to edit it, open its event or delete it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSTourDivisionMenuController : BSAdminAppScreenTourPageController
{
    public const string PARAM_ID = "id";
    // Actions list
    protected const string OPTION_MENU_EDIT = "edit";
    protected const string OPTION_MENU_OPEN = "open";
    protected const string OPTION_MENU_DELETE = "delete";

    /// <summary>
    /// The division from the last load; it is null until a reply arrives or when the fetch returned
    /// nothing, and the menu handlers read it.
    /// </summary>
    protected BSTourDivision __item;

    public BSTourDivisionMenuController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    protected BSTourDivisionMenuView getView()
    {
        return __view as BSTourDivisionMenuView;
    }

    public override string getScreenCode()
    {
        return "page_tour_division_menu";
    }

    //--------------------------------------------------------------------------
    // PARAMS
    protected void initFromParams(Dictionary<string, object> _params)
    {
        // Falling back to the selected division lets this screen open without an id parameter.
        string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedTourDivision();
        updateParams(id);
    }

    protected void updateHistoryParams()
    {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
    }

    protected void updateParams(string _id)
    {
        __id = _id;
        // Keeps the UI's selected division in step, so later opens without an id reuse it.
        getUICtrl().setSelectedTourDivision(__id);

        updateHistoryParams();
    }

    //--------------------------------------------------------------------------
    // OPEN
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initFromParams(_params);
        initHeaders();

        // TopBar
        getUICtrl().showTopBarTitleBtn(onTopBarChangeDivision);

        // Screen
        getView().showScreen();

        __app.onScreenOpened(getScreenCode(), __id);

        checkIfEmptyThenLoad(_fromReload);
    }

    //--------------------------------------------------------------------------
    // RELOAD
    protected override void reloadContentRaw(bool _manualReload = false)
    {
        getApp().tour_getDivisionInfo(__id, reloadContent_back, false);
    }

    /// <summary>
    /// reloadDone runs before any early return, so every reply completes the reload; if the view is
    /// not initialised or the division is null, nothing is listed.
    /// </summary>
    protected void reloadContent_back(BSTourDivision _item)
    {
        reloadDone();

        if(!isViewInit())
        {
            return;
        }

        // Store info
        __item = _item;

        if (__item == null)
        {
            return;
        }

        // Top bar
        getUICtrl().setTopBarTitle(__item.getDivisionName());
        getUICtrl().setSelectedTour(__item.getTourId());

        // Validation
        if (__item.getNbStopsDone() >= 1 && __item.isPendingValidation())
        {
            // Example: two stops done with validation pending adds this entry, while zero stops
            // done hides it whatever the pending flag says.
            getView().addMenu("event_menu_btn_validate", BSListItem_menu.MenuIcon.play, onMenuValidateResults);
        }

        // Stops
        getView().addSeparator("tour_division_menu_separator_stops");

        List<BSTourDivisionStop> stops = __item.getStops();
        for(int i = 0; i < stops.Count; ++i)
        {
            // Stops are listed in the order getStops returns them.
            getView().addDivision(stops[i]);
        }

        // The add-stop entry is always added last.
        getView().addMenu("tour_division_menu_btn_add_stop", BSListItem_menu.MenuIcon.podium, onMenuAddStop);
    }

    /// <summary>
    /// Asks for confirmation, validates by the loaded division's id, and on success reloads the
    /// whole menu so the entries match the new state.
    /// </summary>
    public void onMenuValidateResults()
    {
        getUICtrl().popupQuestion("tour_division_menu_popup_validate_title", "tour_division_menu_popup_validate_content", delegate (bool _ok)
        {
            if (_ok)
            {
                getApp().tour_validateDivision(__item.getId(), delegate (int _error)
                {
                    if(_error == ISError.ERROR_CODE_OK)
                    {
                        reloadContent(true);
                    }
                    else
                    {
                        getUICtrl().popupInformation("tour_division_menu_popup_validate_title", "tour_division_menu_popup_validate_error", null);
                    }
                });
            }
        });
    }

    public void onMenuAddStop()
    {
        // Passes the loaded division object, not just its id.
        getUICtrl().showPage_tourDivisionStop_add(__item);
    }

    /// <summary>
    /// Shows a dropdown popup with edit preselected; nothing happens unless the user confirms with
    /// OK. Edit and open cast _item to BSTourDivisionStop, while delete needs only its id.
    /// </summary>
    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
        // Popup with actions
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add(OPTION_MENU_EDIT, "tour_division_menu_stop_action_edit");
        options.Add(OPTION_MENU_OPEN, "tour_division_menu_stop_action_open_event");
        options.Add(OPTION_MENU_DELETE, "tour_division_menu_stop_action_delete");

        getUICtrl().popupInputDropDown("tour_division_menu_stop_action_title", "tour_division_menu_stop_action_content", options, OPTION_MENU_EDIT, delegate (bool _ok, string _action)
        {
            if (_ok)
            {
                if (_action == OPTION_MENU_EDIT)
                {
                    getUICtrl().showPage_tourDivisionStop_edit(_item as BSTourDivisionStop);
                }
                else if (_action == OPTION_MENU_OPEN)
                {
                    getUICtrl().showPage_event_admin(false, (_item as BSTourDivisionStop).getEventId());
                }
                else if (_action == OPTION_MENU_DELETE)
                {
                    getUICtrl().popupQuestion("tour_division_menu_popup_delete_title", "tour_division_menu_popup_delete_content", delegate (bool _confirmDelete)
                    {
                        if (_confirmDelete)
                        {
                            // A second confirmation guards the delete; on success the menu
                            // reloads, otherwise an error popup is shown.
                            getApp().tour_deleteStop(_item.getId(), delegate (int _error)
                            {
                                if(_error == ISError.ERROR_CODE_OK)
                                {
                                    reloadContent(true);
                                }
                                else
                                {
                                    getUICtrl().popupInformation("tour_division_menu_popup_delete_title", "tour_division_menu_popup_delete_error", null);
                                }
                            });
                        }
                    });
                }
            }
        }, false, false);
    }
}

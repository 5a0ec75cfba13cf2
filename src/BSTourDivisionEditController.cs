/*
 * Edits or deletes one tour division. The division comes from the item parameter, or is a new
 * BSTourDivision when that parameter is absent, and is stored in __item and in the history entry.
 * On opening, the controller shows the screen, adds a delete button to the top bar and fills the
 * form from the item. Saving sends the form values to tour_editDivision; deleting asks for
 * confirmation first. Both return to the previous screen on success.
 */
using System.Collections.Generic;

public class BSTourDivisionEditController : BSAdminAppScreenPageFormCtrl
{
    public const string PARAM_ITEM = "item";

    public BSTourDivisionEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    public override string getScreenCode()
    {
        return "page_tour_division_edit";
    }

    //--------------------------------------------------------------------------
    // PARAMS
    protected void initFromParams(Dictionary<string, object> _params)
    {
        // A parameter that is present but not a BSTourDivision reads as null instead of falling
        // back to a new item.
        BSTourDivision item = _params.ContainsKey(PARAM_ITEM) ? _params[PARAM_ITEM] as BSTourDivision : new BSTourDivision();
        updateParams(item);
    }

    protected void updateHistoryParams()
    {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM, __item);
    }

    protected void updateParams(BSTourDivision _item)
    {
        // __item is declared in the base form controller; the form setup, delete and applyChanges
        // all read it.
        __item = _item;
        updateHistoryParams();
    }

    //--------------------------------------------------------------------------
    // OPEN
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initFromParams(_params);
        initHeaders();

        // Open
        getView().showScreen();

        __app.onScreenOpened(getScreenCode());

        // TopBar
        initAdditionalTopBarActions();

        // Form
        getView().initForObject(__item);
    }

    public override void initAdditionalTopBarActions()
    {
        // This override adds Delete as the screen's extra top bar action.
        getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Delete, onBtnDelete);
    }

    public void onBtnDelete()
    {
        getUICtrl().popupQuestion("tour_division_menu_delete_confirm_title", "tour_division_menu_delete_confirm_content", delegate (bool _ok)
        {
            if (_ok)
            {
                getApp().tour_deleteDivision(__item.getId(), delegate (int _error)
                {
                    // Success returns to the list. Error -3 shows the "other" message, and any
                    // other failure shows the message about stops.
                    if (_error == ISError.ERROR_CODE_OK)
                    {
                        // Go back to the divisions list
                        gotoPreviousScreen();
                    }
                    else if (_error == -3)
                    {
                        getUICtrl().popupInformation("tour_division_menu_delete_popup_error_title", "tour_division_menu_delete_popup_error_content_other", null);
                    }
                    else
                    {
                        getUICtrl().popupInformation("tour_division_menu_delete_popup_error_title", "tour_division_menu_delete_popup_error_content_stops", null);
                    }
                });
            }
        });
    }

    //--------------------------------------------------------------------------
    // FORM
    protected override void applyChanges(Dictionary<string, string> _values)
    {
        // Edits by the item's id; on failure the screen stays open after the popup.
        getApp().tour_editDivision(__item.getId(), _values, delegate (int _error)
        {
            if (_error != ISError.ERROR_CODE_OK)
            {
                getUICtrl().popupInformation("tour_division_edit_popup_error_title", "tour_division_edit_popup_error_content", null);
            }
            else
            {
                gotoPreviousScreen();
            }
        });
    }
}

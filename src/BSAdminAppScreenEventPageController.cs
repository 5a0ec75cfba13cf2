using UnityEngine;

/// <summary>
/// Common part of a admin app screen controller attached to an EVENT.
/// There are many screens attached to an event, this is its common ground
/// </summary>
public abstract class BSAdminAppScreenEventPageController : BSAdminAppScreenPageListCtrl
{
    public BSAdminAppScreenEventPageController(BSApp _app,
        BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    /// <summary>
    /// Shows the selected division name, falling back to the base title when none is selected.
    /// </summary>
    public override string getTopbarTitle()
    {
        //use the name of the selected division, or the default title when empty

        string divisionName = getUICtrl().getSelectedEventDivisionName();

        if (ISString.IsEmpty(divisionName))
        {
            divisionName = base.getTopbarTitle();
        }

        return divisionName;
    }

    /// <summary>
    /// __id holds the selected division id; when empty the user must add a division or leave, and
    /// nothing is loaded.
    /// </summary>
    protected void checkIfEmptyThenLoad(bool _fromReload)
    {
        if (ISString.IsEmpty(__id))
        {
            //NO DIVISION ! => show popup to add a division
            getUICtrl().popupQuestion("participant_list_popup_no_division_title", "participant_list_popup_no_division_label",
                (bool _ok) =>
                {
                    if (_ok)
                    {
                        //show add a division
                        getUICtrl().showPage_division_addMulti(false);
                    }
                    else
                    {
                        //close this screen (it will reload the parent one that is the event page) when the popup is closed
                        getUICtrl().gotoPreviousScreen("");
                    }
                });
        }
        else
        {
            reloadContent(_fromReload);
        }
    }

    /// <summary>
    /// The division can only change once canClose agrees, so pending edits on the current page are
    /// handled first.
    /// </summary>
    public void onTopBarChangeDivision()
    {
        //try to close
        canClose((bool _closeOk) =>
        {
            if (_closeOk)
            {
                //show popup to change division
                getUICtrl().popupInputSelectDivision("participant_list_popup_choose_division_title", "participant_list_popup_choose_division_label",
                    (bool _ok, string _divisionId) =>
                    {
                        if (_ok)
                        {
                            //change selected division
                            getUICtrl().setSelectedDivision(_divisionId, false);
                            // __id is updated before the title refresh and reload so both use the
                            // new division.
                            __id = _divisionId;
                            getUICtrl().setTopBarTitle(getTopbarTitle());

                            //reload
                            reloadContent(true);
                        }
                    }, __id);
            }
        });

        
    }
}

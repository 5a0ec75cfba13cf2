using UnityEngine;

/// <summary>
/// Common part of a admin tour screen controller attached to a TOUR.
/// There are many screens attached to a tour, this is its common ground
/// </summary>
public abstract class BSAdminAppScreenTourPageController : BSAdminAppScreenPageListCtrl
{
    public BSAdminAppScreenTourPageController(BSApp _app,
        BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    /// <summary>
    /// Tour version of the event check: an empty __id leads to adding a tour division or leaving
    /// the screen.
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
                        getUICtrl().showPage_division_addMultiForTour(false);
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
    /// Unlike the event page, the top bar title is not refreshed after the division changes.
    /// </summary>
    public void onTopBarChangeDivision()
    {
        //try to close
        canClose((bool _closeOk) =>
        {
            if (_closeOk)
            {
                //show popup to change division
                getUICtrl().popupInputSelectTourDivision("participant_list_popup_choose_division_title", "participant_list_popup_choose_division_label",
                    (bool _ok, string _divisionId) =>
                    {
                        if (_ok)
                        {
                            //change selected division
                            getUICtrl().setSelectedTourDivision(_divisionId, false);
                            __id = _divisionId;

                            //reload
                            reloadContent(true);
                        }
                    }, __id);
            }
        });


    }
}

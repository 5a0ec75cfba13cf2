/*
 * Shows the list of event-management actions, such as rounds and seeding, for one event division
 * or for a template, and lets an admin create, link, check and save them. openRaw reads the id,
 * scoring type, default judge count and template flag from the screen params, writes them back
 * into the screen's history entry, and then loads the actions through the app's heat manager.
 * afterReload turns the loaded actions into status flags for the view, and it opens the creation
 * flow when fewer than two items came back. Each creation method ends either in a copy followed by
 * a reload, or in a move to the add-round page. The __isLeaving flag is set by reloads and cleared
 * before opening edit pages, and canClose asks to save only while it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventActionListController : BSAdminAppScreenEventPageController
{
    public const string PARAM_ID                        = "id";
    public const string PARAM_SCORING_TYPE              = "scoring_type";
    public const string PARAM_DEFAULT_NB_JUDGES         = "nb_judges";

    public const string PARAM_IS_TEMPLATE               = "is_template";

    protected const string CREATION_METHOD_TEMPLATE             = "template";
    protected const string CREATION_METHOD_TEMPLATE_PUBLIC      = "template_public";
    protected const string CREATION_METHOD_EVENT                = "event";
    protected const string CREATION_METHOD_SINGLE_ROUND         = "single_round";

    /// <summary>
    /// Set true by reloadContent and false just before opening an edit or seeding page; canClose
    /// offers to save only while it is true.
    /// </summary>
    protected bool __isLeaving                          = false;

    /// <summary>
    /// When true, the screen hides the top menu and keeps the id from the params instead of the
    /// division selected in the UI.
    /// </summary>
    protected bool __isTemplate                         = false;

    protected BSEventMgtScoringRules.ScoringType __scoringType  = BSEventMgtScoringRules.ScoringType.None;

    /// <summary>
    /// -1 means no judge count is known; the value is handed on to the add-round page.
    /// </summary>
    protected int __defaultNbJudges                     = -1;

    /// <summary>
    /// Remembers the last single-round template picked, and is passed into the next dropdown's
    /// field descriptor.
    /// </summary>
    protected string __lastRoundTemplate                = "";

    public BSEventActionListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) { }

    protected BSEventActionListView getView()   { return __view as BSEventActionListView; }

    public override string getScreenCode()      { return "page_eventaction_list"; }
    protected void initFromParams(Dictionary<string, object> _params)
    {
        // Missing keys fall back to an empty id, ScoringType.None, -1 judges and false for the
        // template flag.
        string id						            = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : "";
        BSEventMgtScoringRules.ScoringType scoringType = (BSEventMgtScoringRules.ScoringType)(_params.ContainsKey(PARAM_SCORING_TYPE) ? (int)(BSEventMgtScoringRules.ScoringType)_params[PARAM_SCORING_TYPE] : (int)BSEventMgtScoringRules.ScoringType.None);
        int nbJudges = _params.ContainsKey(PARAM_DEFAULT_NB_JUDGES) ? (int)_params[PARAM_DEFAULT_NB_JUDGES] : -1;

        bool isTemplate = _params.ContainsKey(PARAM_IS_TEMPLATE) ? (bool)_params[PARAM_IS_TEMPLATE] : false;

        updateParams(id, scoringType, nbJudges, isTemplate);
    }
    protected void updateHistoryParams()
    {
        // Stores the current values in this screen's history entry so that going back to it
        // reopens it with the same settings.
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_SCORING_TYPE, __scoringType);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_DEFAULT_NB_JUDGES, __defaultNbJudges);

        getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_TEMPLATE, __isTemplate);
    }
    protected void updateParams(string _id, BSEventMgtScoringRules.ScoringType _scoringType, int _nbJudges = -1, bool _isTemplate = false)
    {
        __id = _id;
        __scoringType = _scoringType;
        __defaultNbJudges = _nbJudges;

        __isTemplate = _isTemplate;

        // Every change to the parameters is mirrored into history at once.
        updateHistoryParams();
    }

    protected override BSMenuController.Menu getMenuTop()
    {
        if (__isTemplate)
        {
            return BSMenuController.Menu.None;
        }

        return base.getMenuTop();
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initFromParams(_params);

        initHeaders();
        
        // For a real event, the id from the params is replaced by the division currently selected
        // in the UI; a template keeps the id it was given.
        if (!__isTemplate)
        {
            __id = getUICtrl().getSelectedEventDivision();

            getUICtrl().setTopBarTitle(getUICtrl().getSelectedEventDivisionName(), true);
            getUICtrl().showTopBarTitleBtn(onTopBarChangeDivision);
        }

        getView().open();

        __app.onScreenOpened(getScreenCode());

        checkIfEmptyThenLoad(_fromReload);
    }

    public override void reloadContent(bool _manualReload = false)
    {
        // Marks the screen so that closing it after this reload asks whether to save.
        __isLeaving = true;

        base.reloadContent(_manualReload);
    }
    protected override void reloadContentRaw(bool _manualReload = false)
    {
        // The loaded actions are handed to the base class's reloadContent_back, typed as
        // BSEventMgtAction.
        getApp().heatMgr_getActionsForEvent(__id, reloadContent_back<BSEventMgtAction>);
    }
    protected override void afterReload<T>(List<T> _items)
    {
        // Refreshes the scoring type and judge count from the division so new rounds use its
        // current settings; if no division is found, the earlier values stay.
        BSEventDivision division = getApp().getDivision(__id);
        if (division != null)
        {
            updateParams(__id, division.getPreferredScoringType(), division.getNbJudges(), __isTemplate);
        }

        // canAdd is true only with two or more items; with zero or one item, the creation flow
        // opens by itself at the end of this method.
        bool canAdd = _items.Count > 1;
        bool sourcesOk = true;
        bool everythingSet = true;
        for (int i = 0; i < _items.Count; i++)
        {
            BSEventMgtAction action = _items[i] as BSEventMgtAction;
            if (action != null)
            {
                // Both the source and the destination status feed sourcesOk; any value other than
                // "ok" clears it.
                if (action.getSrcStatus() != "ok")
                {
                    sourcesOk = false;
                }
                if (action.getDestStatus() != "ok")
                {
                    sourcesOk = false;
                }

                // Seeding actions and rounds with sessions are exempt; every other action must
                // have the advancement-ok creation status.
                if (!action.isSeeding() && !action.isRoundWithSessions() && action.getCreationStatus() != BSEventMgtAction.CREATION_STATUS_ADVANCEMENT_OK)
                {
                    everythingSet = false;
                }
            }
        }

        // A broken source or destination also means the setup is not complete.
        if (!sourcesOk)
        {
            everythingSet = false;
        }

        bool canLock = BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditHeatDraw);
        getView().setStatus(canAdd, sourcesOk, everythingSet, canLock);

        if(!canAdd)
        {
            onBtnAdd();
        }
    }

    public void onBtnSave()
    {
        doSave();
    }
    /// <summary>
    /// The error code is dropped, and the callback runs whether the save worked or not.
    /// </summary>
    protected void doSave(Action _callback = null)
    {
        saveRaw((int _error) =>
        {
            if (_callback != null)
            {
                _callback();
            }
        });
    }
    /// <summary>
    /// The loading indicator covers the whole save and is stopped before the error code reaches the
    /// caller; canClose treats 0 as success.
    /// </summary>
    protected void saveRaw(Action<int> _callback)
    {
        startLoading();

        getApp().heatMgr_save(__id, (int _error) =>
        {
            stopLoading();

            _callback(_error);
        });

    }

    public void onBtnAdd()
    {
        // Without the ChooseHeatDraw permission, the method choice is skipped and the non-public
        // template picker opens directly.
        if (!BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.ChooseHeatDraw))
        {
            createRoundsFromMethod_template(false);
            return;
        }

        // Keys are the creation-method codes returned by the popup; values are text keys for their
        // labels.
        Dictionary<string, string> dropdownOptions = new Dictionary<string, string>();

        dropdownOptions.Add(CREATION_METHOD_TEMPLATE, "eventaction_list_popup_createrounds_method_template");
        dropdownOptions.Add(CREATION_METHOD_TEMPLATE_PUBLIC, "eventaction_list_popup_createrounds_method_template_public");
        dropdownOptions.Add(CREATION_METHOD_EVENT, "eventaction_list_popup_createrounds_method_event");
        dropdownOptions.Add(CREATION_METHOD_SINGLE_ROUND, "eventaction_list_popup_createrounds_method_single_round");

        getUICtrl().popupInputDropDown("eventaction_list_popup_createrounds_title", "eventaction_list_popup_createrounds_label", dropdownOptions, CREATION_METHOD_TEMPLATE, (bool _okCreate, string _method) =>
        {
            if (_okCreate)
            {
                if (_method == CREATION_METHOD_TEMPLATE)
                {
                    createRoundsFromMethod_template(false);
                }
                else if (_method == CREATION_METHOD_TEMPLATE_PUBLIC)
                {
                    createRoundsFromMethod_template(true);
                }
                else if (_method == CREATION_METHOD_EVENT)
                {
                    createRoundsFromMethod_event();
                }
                else
                {
                    createRoundsFromMethod_singleRound();
                }
            }
        });
    }
    protected void createRoundsFromMethod_template(bool _public = false) 
    {
        // The current scoring type is passed to the template picker.
        getUICtrl().popupInputTplHeatDraw(_public, __scoringType, (bool _ok, string _templateId) =>
        {
            if (_ok)
            {
                // The true flag makes copyFromId add the template prefix to the id.
                copyFromId(_templateId, true);
            }
        });
    }
    protected void createRoundsFromMethod_event() 
    {
        getUICtrl().popupInputSelectEvent("eventaction_list_copyfrom_select_event_title", "eventaction_list_copyfrom_select_event_content", (bool _ok, string _eventId) =>
        {
            if (_ok)
            {
                // Copying from an event takes two steps: pick the event, then pick one of its
                // divisions.
                getUICtrl().popupInputSelectEventDivision(_eventId, "eventaction_list_copyfrom_select_division_title", "eventaction_list_copyfrom_select_division_content", (bool _okDivision, string _divisionId) =>
                {
                    if (_okDivision)
                    {
                        copyFromId(_divisionId);
                    }
                });
            }
        });
    }

    protected void copyFromId(string _id, bool _isTemplate = false)
    {
        // For example, template id "abc" is loaded as "template_abc", while a division id is used
        // as it is.
        string id = _isTemplate ? ("template_" + _id) : _id;
        getApp().heatMgr_getDataForEvent(id, (BSHeatDrawData _heatDrawData) =>
        {
            // The loaded heat-draw data is copied into the division or template this screen shows.
            getApp().heatMgr_copyFrom(__id, _heatDrawData, (int _error) =>
            {
                if (_error == 0)
                {
                    BSEventDivision division = getApp().getDivision(__id);
                    if (division != null)
                    {
                        // After a successful copy, the division's heat-draw participant count is
                        // set to the source's rider count.
                        division.setNbParticipantsHeatDraw(_heatDrawData.getNbRiders());
                    }
                }

                // The screen reloads even when the copy failed; the reload also sets __isLeaving,
                // so closing afterwards asks to save.
                reloadContent();
            });
        });
    }

    protected void createRoundsFromMethod_singleRound()
    {
        getUICtrl().popupInputDropDown("eventaction_list_popup_choose_template", BSRoundTemplate.CreateFieldDescriptor(__scoringType, __lastRoundTemplate), (bool _ok, string _template) =>
        {
            if (_ok)
            {
                __lastRoundTemplate = _template;
                
                // Nothing is created here; the add page receives the id, the chosen template, the
                // scoring type and the default judge count.
                getUICtrl().showPage_eventAction_add(__id, _template, __scoringType, __defaultNbJudges);
            }
        });
    }

    public void onBtnLink()
    {
        // Both this button and onBtnAdvancement ask for the action after order 0, each with its
        // own set of flags; a null result is logged and nothing opens.
        BSEventMgtAction action = getApp().heatMgr_getActionAfterOrder(__id, 0, false, true, false);
        if(action == null)
        {
            Debug.LogError("Error it's null!");
            return;
        }

        // Opening an edit page clears the flag, so moving there brings no save prompt.
        __isLeaving = false;

        getUICtrl().showPage_eventActionEdit(action, true);
    }
    public void onBtnAdvancement()
    {
        BSEventMgtAction action = getApp().heatMgr_getActionAfterOrder(__id, 0, true, false, true);
        if (action == null)
        {
            Debug.LogError("Error it's null!");
            return;
        }

        __isLeaving = false;

        // If the action found is not a round, the cast yields null and that null is passed to the
        // seeding page.
        getUICtrl().showPage_eventActionEditSeeding(action as BSEventMgtAction_round, true, true);
    }

    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
        // Without permission to edit the heat draw, clicks on items are ignored.
        if (!BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditHeatDraw))
        {
            return;
        }

        __isLeaving = false;

        BSEventMgtAction action = _item as BSEventMgtAction;

        getUICtrl().showPage_eventActionEdit(action);
    }

    public override void canClose(Action<bool> _callback)
    {
        // When not leaving, closing is allowed at once, and the result is delivered through the
        // event queue.
        if (!__isLeaving)
        {
            ISEventProcessor.QueueEvent(_callback, true);
            return;
        }

        // Answering yes saves first; answering no lets the screen close without saving.
        getUICtrl().popupQuestion("participant_edit_ask_save_before_close_title", "participant_edit_ask_save_before_close_content", (bool _ok) =>
        {
            if (_ok)
            {
                // Closing goes on after the save finishes, only when it succeeded.
                saveRaw((int _error) => {
                    ISEventProcessor.QueueEvent(_callback, _error == 0);
                });
            }
            else
            {
                ISEventProcessor.QueueEvent(_callback, true);
            }
        });
    }

}

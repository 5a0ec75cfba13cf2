/*
 * Lets an admin pick several division templates and create one event or tour division per picked
 * template in a single server call. Opening reads the screen params, falling back to the UI's
 * current selection, stores them in fields and writes them back into the screen history. The
 * organization's templates are then loaded asynchronously. The selection is a list of template ids
 * shared by the click handler, the save path and the close check. It is seeded from age-class ids
 * and from a single newly appeared template. Saving turns the selected templates into divisions in
 * template-list order and clears the selection once the server reports success.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSDivisionAddMultiController : BSAdminAppScreenPageListCtrl
{
	public const string PARAM_ID_EVENT = "id_event";
	public const string PARAM_ID_ORGANIZATION = "id_organization";
	/// <summary>
	/// The list stored under this key holds template ids, not division ids, and becomes the working
	/// selection.
	/// </summary>
	public const string PARAM_LIST_DIVISIONS = "list_to_create";
	public const string PARAM_TOUR = "tour";
	public const string PARAM_ID_AGECLASSES = "id_ageclasses";

	//==========================================================================
	// PROTECTED
	//==========================================================================
	//----------------------------------------------------------------------
	protected bool __dontAskCanClose = false;
	/// <summary>
	/// Decides whether __id names a tour or an event, which division class is built, and which
	/// divisions page opens after saving.
	/// </summary>
	protected bool __tour = false;
	/// <summary>
	/// Ids of the templates chosen for creation; the save button is enabled only while this is
	/// non-empty.
	/// </summary>
	protected List<string> __selection = new List<string>();
	protected List<BSOrganizationTplDivision> __templates = new List<BSOrganizationTplDivision>();
	/// <summary>
	/// Age-class ids to preselect, used once on the first content load and then set to null so
	/// later reloads don't add them again.
	/// </summary>
	protected List<string> __idAgeClassesInit = new List<string>();
	protected string __idOrg = "";

	//----------------------------------------------------------------------
	public BSDivisionAddMultiController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//----------------------------------------------------------------------
	protected BSDivisionAddMultiView getView()
	{
		return __view as BSDivisionAddMultiView;
	}

	//----------------------------------------------------------------------
	public override string getScreenCode()
	{
		return ("page_division_add_multi");
	}

	//----------------------------------------------------------------------
	protected void initFromParams(Dictionary<string, object> _params)
	{
		// A missing organization param falls back to the organization already selected in the UI.
		string idOrg = _params.ContainsKey(PARAM_ID_ORGANIZATION) ? (_params[PARAM_ID_ORGANIZATION] as string) : getUICtrl().getSelectedOrganization();
		List<string> lstToCreate = _params.ContainsKey(PARAM_LIST_DIVISIONS) ? (_params[PARAM_LIST_DIVISIONS] as List<string>) : (new List<string>());
		// The value must be a boxed bool when present, because it is unboxed directly.
		bool tour = _params.ContainsKey(PARAM_TOUR) ? ((bool)_params[PARAM_TOUR]) : (false);
		// The fallback depends on the tour flag read just above, so it picks the selected tour or
		// the selected event.
		string eventId = _params.ContainsKey(PARAM_ID_EVENT) ? (_params[PARAM_ID_EVENT] as string) : (tour ? getUICtrl().getSelectedTourId() : getUICtrl().getSelectedEvent());
		// Null means no age-class preselection, and reloadContent_back skips matching.
		List<string> idAgeClasses = _params.ContainsKey(PARAM_ID_AGECLASSES) ? (_params[PARAM_ID_AGECLASSES] as List<string>) : (null);
		updateParams(eventId, idOrg, lstToCreate, tour, idAgeClasses);
	}

	//----------------------------------------------------------------------
	protected void updateHistoryParams()
	{
		// Storing the current state in the screen params lets the screen come back with the same
		// target, selection and pending age classes, for example after returning from template
		// creation.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_EVENT, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_ORGANIZATION, __idOrg);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_LIST_DIVISIONS, __selection);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TOUR, __tour);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_AGECLASSES, __idAgeClassesInit);
	}

	//----------------------------------------------------------------------
	protected void updateParams(string _eventId, string _orgId, List<string> _divisionsToCreate, bool _isTour, List<string> _idAgeClasses)
	{
		__id = _eventId;
		__idOrg = _orgId;
		__selection = _divisionsToCreate;
		__tour = _isTour;
		__idAgeClassesInit = _idAgeClasses;

		// The id is pushed to the UI as a tour or an event selection, depending on the flag.
		if (__tour)
		{
			getUICtrl().setSelectedTour(__id);
		}
		else
		{
			getUICtrl().setSelectedEvent(__id);
		}
		getUICtrl().setSelectedOrganization(__idOrg);

		updateHistoryParams();
	}

	//----------------------------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		// This must run before reloadContent, because the template callback reads __selection and
		// __idAgeClassesInit.
		initFromParams(_params);	
		
		initHeaders("");
		getView().open();

		// Content stays hidden until the template list arrives in reloadContent_back.
		getView().showContent(false);

		__app.onScreenOpened(getScreenCode(), __id);
		reloadContent(_fromReload);
	}

	/// <summary>
	/// Templates come from the root organization returned by getRootIdOrganization, not from
	/// __idOrg.
	/// </summary>
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// Loading template
		getApp().org_getListTplDivision(getApp().getRootIdOrganization(), reloadContent_back<BSOrganizationTplDivision>);
	}

	protected override void reloadContent_back<T>(List<T> _items)
	{
		reloadDone();
		// The screen may have been closed while the request was pending; in that case nothing in
		// the view is touched.
		if (!isViewInit())
		{
			return;
		}

		getView().showContent(true);
		// Templates are stored before age-class matching, because that matching searches
		// __templates.
		saveTemplates(_items as List<BSOrganizationTplDivision>);
		if (__idAgeClassesInit != null)
		{
			for (int i = 0; i < __idAgeClassesInit.Count; i++)
			{
				createDivisionForIdAgeClass(__idAgeClassesInit[i]);
			}
		}
		// Clearing the list and saving history afterwards keeps a later reload or reopen from
		// reselecting these age classes.
		__idAgeClassesInit = null;
		updateHistoryParams();
		refreshListTemplates();
		refreshSelection();

		// The add button and the automatic jump to template creation appear only when template
		// editing is allowed.
		if (BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Add, addTemplate, "right");

			// If there is no division yet : create a new one
			if (__templates.Count == 0)
			{
				// An empty template list opens the template creation page directly.
				addTemplate();
			}
		}
	}

	/// <summary>
	/// Replaces the stored templates and auto-selects a template only when exactly one id is new.
	/// For example, old [A,B] and new [A,B,C] selects C, while [A,B,C,D] selects nothing. On the
	/// first load the old list is empty, so only a single-template organization gets auto-selected.
	/// </summary>
	protected void saveTemplates(List<BSOrganizationTplDivision> _templates)
	{
		List<string> oldIDs = new List<string>();
		for (int i = 0; i < __templates.Count; i++)
		{
			oldIDs.Add(__templates[i].getId());
		}

		__templates.Clear();
		for (int i = 0; i < _templates.Count; i++)
		{
			__templates.Add(_templates[i]);
		}

		List<string> idsLstAdd = new List<string>();
		for (int i = 0; i < __templates.Count; i++)
		{
			string id = __templates[i].getId();
			if (!oldIDs.Contains(id))
			{
				idsLstAdd.Add(id);
			}
		}

		if (idsLstAdd.Count == 1 && !__selection.Contains(idsLstAdd[0]))
		{
			__selection.Add(idsLstAdd[0]);
		}
	}

	//----------------------------------------------------------------------
	protected void createDivisionForIdAgeClass(string _idAgeClass)
	{
		// Matches the age-class id against each template's division sport code. Only the first
		// matching template is selected, and a duplicate is not added.
		for (int i = 0; i < __templates.Count; i++)
		{
			if (__templates[i].getDivisionSportCode() == _idAgeClass)
			{
				if (!__selection.Contains(__templates[i].getId()))
				{
					__selection.Add(__templates[i].getId());
				}
				break;
			}
		}
	}

	//----------------------------------------------------------------------
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		// Clicking a template toggles its id in or out of the selection; other item types are
		// ignored.
		if (_item.getObjectType() == "OrganizationTplDivision")
		{
			string div = _item.getId();
			if (__selection.Contains(div))
			{
				__selection.Remove(div);
			}
			else
			{
				__selection.Add(div);
			}
			refreshSelection();
		}
	}

	//----------------------------------------------------------------------
	protected void refreshSelection()
	{
		// The view highlights the selected items, and the save button is enabled only with at
		// least one selection.
		getView().selectMulti(__selection);
		getView().setSaveStatus(__selection.Count > 0);
	}

	//----------------------------------------------------------------------
	protected void refreshListTemplates()
	{
		// The scroll position is kept across emptying and rebuilding the list, so refreshing
		// doesn't jump back to the top.
		float scrollPercent = getView().getScrollPosition();
		getView().emptyList();

		getView().addItems(__templates, "", null, true, true, ISUIListItem.Type.item, "");

		getView().setScrollPosition(scrollPercent);
	}

	//----------------------------------------------------------------------
	public void save()
	{
		// With nothing selected there is nothing to create, so no request is sent.
		if (__selection.Count == 0)
		{
			return;
		}

		// An error code of 0 means success, and the screen then moves to the matching divisions
		// list.
		saveRaw((int _ok) =>
		{
			if (_ok == 0)
			{
				if (__tour)
				{
					getUICtrl().showPage_tour_divisions(false);
				}
				else
				{
					getUICtrl().showPage_event_divisions(false);
				}
			}
		});
	}

	//----------------------------------------------------------------------
	public override void canClose(System.Action<bool> _callback)
	{
		// The flag is set by addTemplate so leaving for template creation skips the prompt; it is
		// reset so only that one close is waved through.
		if (__dontAskCanClose)
		{
			__dontAskCanClose = false;
			ISEventProcessor.QueueEvent(_callback, true);
			return;
		}
		// Pending selection triggers a prompt. Yes saves and allows closing only if the save
		// succeeds; no discards the selection and closes.
		if (__selection.Count > 0)
		{
			getUICtrl().popupQuestion("division_add_multi_popup_title", "division_add_multi_popup_ask_before_close",
				(bool _ok) =>
				{
					if (_ok)
					{
						saveRaw((int _okSave) =>
						{
							// The result goes through the event queue instead of calling _callback
							// directly.
							ISEventProcessor.QueueEvent(_callback, _okSave == 0);
						});
					}
					else
					{
						ISEventProcessor.QueueEvent(_callback, true);
					}
				}, "", false);
		}
		else
		{
			ISEventProcessor.QueueEvent(_callback, true);
		}
	}

	//----------------------------------------------------------------------
	protected void saveRaw(System.Action<int> _callback)
	{
		// Create all divisions
		List<BSDivisionObjectStatus> lst = createDivisionsFromSelection();

		// Process to creation
		getApp().admin_addEventDivisionMulti(__id, lst, (int _error ) =>
		{
			// The selection is cleared only on success; on failure it is kept so the user can
			// retry.
			if (_error == 0)
			{
				__selection.Clear();
				refreshSelection();
			}
			else
			{
				getUICtrl().popupInformation("division_add_multi_popup_title", "division_add_multi_popup_error_save", null, "", true);
			}
			// The caller always gets the raw error code, after the popup on failure.
			_callback(_error);
		}, __tour);
	}

	//----------------------------------------------------------------------
	protected List<BSDivisionObjectStatus> createDivisionsFromSelection()
	{
		List<BSDivisionObjectStatus> ret = new List<BSDivisionObjectStatus>();
		// Iterating templates rather than the selection means output follows template order, and
		// selected ids that match no loaded template are skipped.
		for (int i = 0; i < __templates.Count; i++)
		{
			if (__selection.Contains(__templates[i].getId()))
			{
				BSDivisionObjectStatus div = createDivisionFromTemplate(__templates[i]);
				ret.Add(div);
			}
		}
		return ret;
	}

	//----------------------------------------------------------------------
	protected BSDivisionObjectStatus createDivisionFromTemplate(BSOrganizationTplDivision _template)
	{
		BSDivisionObjectStatus ret = null;
		// Both division types are built from the same event or tour id and template.
		if (__tour)
		{
			ret = new BSTourDivision(__id, _template);
		}
		else
		{
			ret = new BSEventDivision(__id, _template);
		}
		return ret;
	}

	//----------------------------------------------------------------------
	public void addTemplate()
	{
		if (!BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			return;
		}
		// The flag suppresses the close prompt, and the history update preserves the current
		// selection for when this screen reopens.
		__dontAskCanClose = true;
		updateHistoryParams();
		// The organization passed here is the UI selection, which updateParams set to __idOrg.
		getUICtrl().showPage_org_tplDivision_add(getUICtrl().getSelectedOrganization(), null);
		
	}
}

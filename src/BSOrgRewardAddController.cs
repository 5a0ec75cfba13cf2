/*
 * Drives the form that adds a reward to an organization, optionally prefilled from an existing
 * reward passed as item_copy. The params give the organization id, with the UI's selection as
 * fallback, and the copy, and both are saved as the selection and as history params. After the
 * screen shows, loadItem builds a reward or retargets the copy and binds it to the form with the
 * extra data. Submitting sends the raw form values to the app.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Gestion de la page
/// </summary>
public class BSOrgRewardAddController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_ID_ORGANIZATION = "id_organization";
	public const string PARAM_ITEM_COPY = "item_copy";

	protected string __idOrg = "";

	public BSOrgRewardAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	
	public override string getScreenCode() 
	{
		return "page_org_reward_add";
	}
	
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string orgId = _params.ContainsKey(PARAM_ID_ORGANIZATION) ? _params[PARAM_ID_ORGANIZATION] as string : getUICtrl().getSelectedOrganization();
		BSOrganizationReward objCopy = _params.ContainsKey(PARAM_ITEM_COPY) ? _params[PARAM_ITEM_COPY] as BSOrganizationReward : null;
		
		updateParams(orgId, objCopy);
	}
	
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_ORGANIZATION, __idOrg);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM_COPY, __item);
	}
	
	protected void updateParams(string _orgId, BSOrganizationReward _toCopy = null)
	{
		__idOrg = _orgId;
		__item = _toCopy;

		getUICtrl().setSelectedOrganization(__idOrg);
		
		updateHistoryParams();
	}
	
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		
		initHeaders("");
		
		getView().showScreen();
		
		__app.onScreenOpened(getScreenCode(), "");

		loadItem();
	}

	protected void loadItem()
	{
		loadAdditionalData((Dictionary<string, object> _moreData) => {
			// A copied reward is reused with its organization id overwritten by the current one.
			// Without a copy, a blank reward for that organization is created.
			if(__item == null)
			{
				__item = new BSOrganizationReward(__idOrg);
			}
			else
			{
				(__item as BSOrganizationReward).setIdOrganization(__idOrg);
			}
			getView().initForObject(__item, true, _moreData);
		});
	}

	protected void loadAdditionalData(System.Action<Dictionary<string, object>> _callback)
	{
		// The callback runs at once with an empty dictionary, so the form binds synchronously
		// inside openRaw.
		Dictionary<string, object> moreData = new Dictionary<string, object>();
		
		_callback(moreData);
	}

	protected override void applyChanges(Dictionary<string, string> _values)
	{
		getApp().org_addReward(_values, (int _error) => {
			if(_error == 0)
			{
				gotoPreviousScreen();
			}
			else
			{
				getUICtrl().popupInformation("org_reward_add_popup_error_title", "org_reward_add_popup_error_content");
			}
		});
	}
}

/*
 * Lists the race bib numbers of members for one membership of the selected organization and lets
 * an admin change a bib. It loads the organization's memberships into a dropdown, then fetches
 * that membership's members and caches them. Every display pass re-checks the whole cached list
 * for missing or repeated bibs, then keeps only rows matching the search box. Searching reuses the
 * cache without a new request. A successful bib edit refetches the current membership.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberRaceNumberController : BSAdminAppScreenPageListCtrl
{
	public const float SEARCH_DELAY = 0.2f;
	public const string PARAM_ID = "id";

	protected List<BSUserMembershipBib> __items;

	public BSMemberRaceNumberController(BSApp _app, BSAppUI _uiCtrl) 
		: base(_app, _uiCtrl)
	{
	}

	protected BSMemberRaceNumberView getView() {
		return __view as BSMemberRaceNumberView;
	}

	public override string getScreenCode()
	{
		return "page_member_racenumber";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Without the key the current id is kept, which may still be null the first time.
		string _id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : __id;
		updateParams(_id);
	}
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
	}
	protected void updateParams(string _id)
	{
		__id = _id;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");
		getUICtrl().showTopBarMenuItem("page_membership_list", !getApp().getOrganizationHasParent());

		getView().showScreen();

		__app.onScreenOpened(getScreenCode(), __id);

		reloadContent(_fromReload);
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().registration_bibGetMemberships(getUICtrl().getSelectedOrganization(), reloadContent_memberships);
	}

	public void reloadContent_memberships(Dictionary<string, string> _options)
	{
		// When memberships exist, the current id is kept if it is still an option. Otherwise it
		// switches to the entry ISUtils.GetAt returns for position 0. With no memberships the user
		// is told and sent back.
		if (_options.Count > 0)
		{
			if (!_options.ContainsKey(__id))
			{
				__id = ISUtils.GetAt(_options, 0);
			}

			getView().setMembership(_options, __id);
			changeMembership(__id);
		}
		else
		{
			getUICtrl().popupInformation("member_racenumber_popup_empty_title", "member_racenumber_popup_empty_content", () => 
			{
				getUICtrl().gotoPreviousScreen();
			});
		}
	}

	public void changeMembership(string _membership)
	{
		updateParams(_membership);
		// The list is cleared before the request, so rows from the previous membership are not
		// shown while waiting.
		getView().emptyList();
		getApp().registration_bibGetMembers(__id, (List<BSUserMembershipBib> _items) => 
		{
			// Cached so searches can refilter without contacting the server.
			__items = _items;
			reloadContent_back(__items);
		});
	}

	/// <summary>
	/// A bib that parses to 0 is flagged. A repeated bib flags the item and the one just before it,
	/// so bibs [5, 5] flag both. Flags are set here but never cleared. Checks run over all items
	/// before filtering. A search value parsing to 0 shows everything; otherwise only the exact bib
	/// stays, so searching "12" keeps only bib 12.
	/// </summary>
	protected override List<T> processItems<T>(List<T> _items)
	{
		int _minBibNb = ISString.ParseInt(getView().getSearchValue());
		List<int> _ids = new List<int>();
		List<T> _res = new List<T>();
		for (int i=0; i<_items.Count; i++)
		{
			BSUserMembershipBib _cItem = _items[i] as BSUserMembershipBib;
			if (_cItem != null)
			{
				int _bib = ISString.ParseInt((_items[i] as BSUserMembershipBib).getBibNumber());
				if (_bib == 0)
				{
					_cItem.setHasError(true);
				}
				else if (_ids.Contains(_bib))
				{
					_cItem.setHasError(true);
					if (i > 0)
					{
						(_items[i - 1] as BSUserMembershipBib).setHasError(true);
					}
				}
				else
				{
					_ids.Add(_bib);
				}

				if (_minBibNb == 0 || _bib == _minBibNb)
				{
					_res.Add(_items[i]);
				}
			}
		}

		return _res;
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		BSUserMembershipBib _member = _item as BSUserMembershipBib;
		if (_member != null)
		{
			int _currentValue = ISString.ParseInt(_member.getBibNumber());
			getUICtrl().popupInputInt("member_racenumber_popup_input_number_title", "member_racenumber_popup_input_number_content", "", _currentValue, false, (bool _ok, int _newValue) => {
				// Only a confirmed, different value is sent; on success the whole membership list
				// is reloaded to show the new bib.
				if (_ok && _newValue != _currentValue)
				{
					Dictionary<string, string> _values = new Dictionary<string, string>();
					_values.Add("bib_number", _newValue.ToString());
					getApp().registration_editMembershipUser(_member.getId(), _values, (int _error) => 
					{
						if (_error == 0)
						{
							changeMembership(__id);
						}
						else
						{
							getUICtrl().popupInformation("member_racenumber_popup_error_title", "member_racenumber_popup_error_content");
						}
					});
				}
			});
		}
	}

	public virtual float getSearchDelay()
	{
		return SEARCH_DELAY;
	}

	/// <summary>
	/// Refilters the cached items through processItems with the current search text.
	/// </summary>
	public virtual void startSearching()
	{
		getView().emptyList();
		reloadContent_back(__items);
	}
}

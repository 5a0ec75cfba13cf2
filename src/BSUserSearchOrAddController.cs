/*
 * Screen controller for finding users and collecting them in a cart, working in one of three
 * states: suggested recommendations, text search results, or a review of the cart. Its state lives
 * in fields that updateParams sets and then copies into the navigation history params, so
 * reopening the screen restores it. A reload fetches items according to the state; processItems
 * drops hidden ids and orders the results, and afterReload adds the create-new button or the
 * empty-result separator. Picked users go into the cart with their ids hidden, and confirming
 * returns the cart and the data to return to the previous screen. In single-select mode, one pick
 * or a newly created user confirms immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSUserSearchOrAddController : BSAdminAppScreenPageListCtrl
{
	//--------------------------------------------------
	// Constants
	//--------------------------------------------------
	public const float SEARCH_DELAY = 0.5f;
	public const int SEARCH_MIN_LENGTH = 3;
	
	public const string PARAM_STATUS = "status"; //facultative
	public const string PARAM_SEARCH = "search"; //facultative
	public const string PARAM_CART = "cart"; //facultative
	public const string PARAM_IS_MULTI = "is_multi"; //facultative

	public const string PARAM_ONLY_GHOSTS = "only_ghosts"; //facultative
	public const string PARAM_IS_TEAM = "is_team"; //facultative
	public const string PARAM_SPORT = "sport"; //facultative
	public const string PARAM_ORG_ID = "org_id"; //facultative
	public const string PARAM_GENDER = "gender"; //facultative
	public const string PARAM_AGE_CLASS = "age_class"; //facultative
	/// <summary>
	/// Ids left out of search and suggestion results; each user put in the cart is added here too.
	/// </summary>
	public const string PARAM_IDS_TOHIDE = "idstohide"; //facultative List<string>

	public const string PARAM_DATA_TO_RETURN = "data_to_return"; //facultative Dictionnary<string, object>

	public const string PARAM_USER_SELECTED = "user_selected"; //optional - List<BSUser>
	public const string PARAM_USER_SELECTED_PARAMS = "user_selected_params"; //optional - Dictionnary<string, object>

	/// <summary>
	/// Suggested lists recommendations, search lists user_search results, and review lists only the
	/// cart.
	/// </summary>
	public const string STATUS_SUGGESTED = "suggested"; //Default
	public const string STATUS_SEARCH = "search";
	public const string STATUS_REVIEW = "review";

	//--------------------------------------------------
	// Declarations
	//--------------------------------------------------
	protected bool __isMulti;
	protected string __status = STATUS_SUGGESTED;
	protected string __currentSearch = "";
	protected bool __onlyGhosts;
	protected bool __isTeam;
	protected List<BSUser> __shoppingCart = new List<BSUser>();
	protected Dictionary<string, object> __dataToReturn;

	//Reco params
	protected string __orgId = "";
	protected string __gender = "";
	protected string __ageClassId = "";
	protected string __sportId = "";

	protected List<string> __idsToHide = new List<string>();
	/// <summary>
	/// Org id used by the last recommendation request; manageEmptyList clears it to retry without
	/// an org.
	/// </summary>
	protected string __recoForOrg = "";
	
	//--------------------------------------------------
	// Getters
	//--------------------------------------------------
	protected BSUserSearchOrAddView getView()
	{
		return __view as BSUserSearchOrAddView;
	}
	
	//--------------------------------------------------
	// Init
	//--------------------------------------------------
	public BSUserSearchOrAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
		
	}
	
	public override string getScreenCode()
	{
		return "page_user_search_or_add";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Bool casts throw when a key holds a value of another type; the string and list as casts
		// give null instead.
		bool isMulti = _params.ContainsKey(PARAM_IS_MULTI) ? (bool)_params[PARAM_IS_MULTI] : false;
		string status = _params.ContainsKey(PARAM_STATUS) ? _params[PARAM_STATUS] as string : STATUS_SUGGESTED;
		string search = _params.ContainsKey(PARAM_SEARCH) ? _params[PARAM_SEARCH] as string : "";

		bool onlyGhosts = _params.ContainsKey(PARAM_ONLY_GHOSTS) ? (bool)_params[PARAM_ONLY_GHOSTS] : false;
		bool isTeam = _params.ContainsKey(PARAM_IS_TEAM) ? (bool)_params[PARAM_IS_TEAM] : false;
		string teamSport = _params.ContainsKey(PARAM_SPORT) ? _params[PARAM_SPORT] as string : "";
		string orgId = _params.ContainsKey(PARAM_ORG_ID) ? _params[PARAM_ORG_ID] as string : "";
		string gender = _params.ContainsKey(PARAM_GENDER) ? _params[PARAM_GENDER] as string : "";
		string ageClass = _params.ContainsKey(PARAM_AGE_CLASS) ? _params[PARAM_AGE_CLASS] as string : "";
		List<string> idsToHide = _params.ContainsKey(PARAM_IDS_TOHIDE) ? _params[PARAM_IDS_TOHIDE] as List<string> : new List<string>();
		// A null list is replaced so that later Add, Remove and Contains calls never meet null.
		if(idsToHide == null) idsToHide = new List<string>();

		List<BSUser> cart = _params.ContainsKey(PARAM_CART) ? _params[PARAM_CART] as List<BSUser> : new List<BSUser>();
		if(cart == null) cart = new List<BSUser>();

		Dictionary<string, object> dataToReturn = _params.ContainsKey(PARAM_DATA_TO_RETURN) ? _params[PARAM_DATA_TO_RETURN] as Dictionary<string, object> : null;
		
		updateParams(status, search, onlyGhosts, isTeam, teamSport, orgId, gender, ageClass, idsToHide, isMulti, cart, dataToReturn);
	}
	
	//--------------------------------------------------
	// Params
	//--------------------------------------------------
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_MULTI, __isMulti);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_STATUS, __status);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_SEARCH, __currentSearch);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ONLY_GHOSTS, __onlyGhosts);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_TEAM, __isTeam);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_SPORT, __sportId);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ORG_ID, __orgId);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_GENDER, __gender);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_AGE_CLASS, __ageClassId);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_IDS_TOHIDE, __idsToHide);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_CART, __shoppingCart);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_DATA_TO_RETURN, __dataToReturn);
	}
	
	protected void updateParams(string _status, string _search)
	{
		// Changes only the status and search text and passes every other field through unchanged,
		// which still copies the full set into the history.
		updateParams(_status, _search, __onlyGhosts, __isTeam, __sportId, __orgId, __gender, __ageClassId, __idsToHide, __isMulti, __shoppingCart, __dataToReturn);
	}
	
	protected void updateParams(string _status, string _search, bool _onlyGhosts, bool _isTeam, string _teamSport, 
									string _orgId, string _gender, string _ageClass, List<string> _idsToHide, 
									bool _isMulti, List<BSUser> _cart, Dictionary<string, object> _dataToReturn)
	{
		//Override global vars
		__isMulti = _isMulti;
		__status = _status;
		__currentSearch = _search;
		__onlyGhosts = _onlyGhosts;
		__isTeam = _isTeam;
		__sportId = _teamSport;
		__orgId = _orgId;
		__gender = _gender;
		__ageClassId = _ageClass;
		__idsToHide = _idsToHide;
		__shoppingCart = _cart;
		__dataToReturn = _dataToReturn;

		//Update navigation history
		updateHistoryParams();
	}
	
	//--------------------------------------------------
	// Open
	//--------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		//Get & Update params
		initFromParams(_params);
		
		// A user passed back under "user_created" goes into the cart, its id is hidden, and the
		// history is updated. In single-select mode the screen confirms at once and never opens
		// the view.
		if(_params.ContainsKey("user_created"))
		{
			BSUser user = _params["user_created"] as BSUser;
			if(user != null)
			{
				__shoppingCart.Add(user);
				__idsToHide.Add(user.getId());

				updateHistoryParams();

				if(!__isMulti)
				{
					onBtnConfirm();
					return;
				}
			}
		}
		
		initHeaders();
		
		//Show view
		getView().open();

		getView().setSearchValue(__currentSearch);

		//Trigger event
		__app.onScreenOpened(getScreenCode());

		//Set status & start listing
		setStatus(__status, true);
	}

	protected void setStatus(string _status, bool _reload = true)
	{
		// Search with no text falls back to suggestions, e.g. clearing the search box shows
		// recommendations again.
		if(_status == STATUS_SEARCH && ISString.IsEmpty(__currentSearch))
		{
			_status = STATUS_SUGGESTED;
		}

		// updateParams stores the status and copies it into the history, and refreshHeader shows
		// the new status and cart size.
		updateParams(_status, __currentSearch);
		refreshHeader();

		if(_reload) reloadContent();
	}

	protected void refreshHeader()
	{
		getView().setHeaderStatus(__status, getShoppingCartSize(), __isMulti);
	}

	protected int getShoppingCartSize()
	{
		return __shoppingCart.Count;
	}
	
	//--------------------------------------------------
	// Reload content
	//--------------------------------------------------
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		if(__status == STATUS_SUGGESTED)
		{
			__recoForOrg = __orgId;
			// Recommendations use the stored org, sport, gender, age class and the ghost and team
			// flags, with reloadContent_back as the result callback.
			getApp().event_getParticipantsReco(__recoForOrg, __sportId, __gender, reloadContent_back<BSUser>, __onlyGhosts, __isTeam, __ageClassId);
		}
		else if(__status == STATUS_SEARCH)
		{
			getApp().user_search(__currentSearch, reloadContent_back<BSUser>, __onlyGhosts, __isTeam, __sportId);
		}
		else //STATUS_REVIEW
		{
			// Review needs no request; the cart itself is passed on as the item list.
			reloadContent_back(__shoppingCart);
		}
	}
	
	protected override void beforeReload<T>(List<T> _items)
	{
		getView().emptyList();
	}
	
	protected override List<T> processItems<T>(List<T> _items)
	{
		// Suggestions are sorted by name in ascending order using string.CompareTo.
		if(__status == STATUS_SUGGESTED)
		{
			_items.Sort(delegate(T a, T b) 
			{
				return (a as BSUser).getName().CompareTo((b as BSUser).getName()); 
			});
		}

		// Review returns the cart as it is; filtering it would remove every entry, since cart ids
		// are also in __idsToHide.
		if(__status == STATUS_REVIEW) return _items;
		
		List<T> processItems = new List<T>();
		List<T> remainingItems = new List<T>();
		
		for(int i = 0;i<_items.Count;i++)
		{
			BSUser user = _items[i] as BSUser;
			// Items that are not BSUser or whose id is hidden are dropped. In suggested mode the
			// rest keep their order. In search mode, names that start with the search text
			// (compared in lower case) come first and the other names follow, e.g. for "ann",
			// "Anna" comes before "Joanne".
			if(user != null && !__idsToHide.Contains(user.getId()))
			{ 
				if(__status == STATUS_SUGGESTED)
				{
					processItems.Add(_items[i]);
				}
				else if(user.getName().ToLower().StartsWith(__currentSearch.ToLower()))
				{
					processItems.Add(_items[i]);
				}
				else
				{
					remainingItems.Add(_items[i]);
				}				
			}
		}
		processItems.AddRange(remainingItems);
		return processItems;
	}
	
	protected override void afterReload<T>(List<T> _items)
	{
		if(__status == STATUS_SEARCH)
		{
			// Search results always end with a button to create a new user.
			getView().addSeparatorButton("user_search_add_new_label", "user_search_add_new_btn", onCreateNew);
		}
		else if(__status == STATUS_SUGGESTED && _items.Count == 0)
		{
			getView().addSeparator("user_search_suggested_empty", true);
		}
	}
	
	//--------------------------------------------------
	// Callbacks
	//--------------------------------------------------
	public void onCreateNew()
	{
		getUICtrl().showPage_user_add(__onlyGhosts, __isTeam, __sportId, __currentSearch);
	}

	public void startSearching(string _search)
	{
		// Stores the text first so setStatus can check it; an empty text makes setStatus switch to
		// suggested.
		updateParams(STATUS_SEARCH, _search);
		setStatus(STATUS_SEARCH);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{	
		BSUser user = _item as BSUser;
		if(user == null) return;

		// In review a click removes the user from the cart and unhides the id; setStatus without a
		// reload refreshes the header count, and the row is removed from the view directly.
		if(__status == STATUS_REVIEW)
		{
			__shoppingCart.Remove(user);
			__idsToHide.Remove(user.getId());

			setStatus(__status, false);
			getView().removeItem(user);

			return;		
		}
		
		// In multi-select mode the user goes into the cart and is hidden, and its row is removed
		// without reloading the list.
		if(__isMulti)
		{
			__shoppingCart.Add(user);
			__idsToHide.Add(user.getId());
						
			setStatus(__status, false);
			getView().removeItem(user);
			
			return;
		}
		
		// In single-select mode a confirmation popup asks first; on yes the user is added and the
		// cart is returned at once.
		getUICtrl().popupQuestion("participant_search_ask_add_title", "participant_search_ask_add_content", delegate(bool _ok)
		{
			if(_ok) 
			{
				__shoppingCart.Add(user);
				onBtnConfirm();
			}
		});
	}
	
	protected override bool manageEmptyList()
	{
		// When suggestions for an org come back empty, one retry is made with no org and true is
		// returned; since __recoForOrg is cleared first, a second empty result returns false.
		if(__status == STATUS_SUGGESTED)
		{
			if(!ISString.IsEmpty(__recoForOrg))
			{
				__recoForOrg = "";
				getApp().event_getParticipantsReco(__recoForOrg, __sportId, __gender, reloadContent_back<BSUser>, __onlyGhosts, __isTeam, __ageClassId);
				return true;
			}
		}
		return false;
	}

	public void onBtnCart()
	{
		setStatus(STATUS_REVIEW);
	}
	
	public void onBtnConfirm()
	{
		// The cart and __dataToReturn go back to the previous screen under the selected-user keys.
		Dictionary<string, object> _moreData = new Dictionary<string, object>();
		_moreData.Add(PARAM_USER_SELECTED, __shoppingCart);
		_moreData.Add(PARAM_USER_SELECTED_PARAMS, __dataToReturn);

		getUICtrl().gotoPreviousScreen("", _moreData);
	}

	public void onBtnBack()
	{
		// Leaves review by running the search again with the current text, which becomes
		// suggestions if the text is empty.
		startSearching(__currentSearch);
	}
}

/*
 * Drives the admin form that creates a user or edits one passed in. initFromParams reads the user
 * to edit, origin, ghost and team flags, team sport and page; updateParams stores them and copies
 * them into the screen history, and a non-null user turns on edit mode. In add mode, opening
 * builds a new user from those settings and the app's default country, pre-filled with an optional
 * name. Saving makes the chosen country the new default, then either adds the user and hands it
 * back to the previous screen, or edits the user and goes back.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSUserAddController:BSAdminAppScreenPageFormCtrl
{
		#region properties

		public const string PARAM_USER_EDIT = "user_edit";
     		public const string PARAM_PAGE = "page";
		public const string PARAM_IS_GHOST = "is_ghost";
     		public const string PARAM_IS_TEAM = "is_team";
      		public const string PARAM_TEAM_SPORT = "team_sport";
     		public const string PARAM_USER_PARAMS = "user_params";
		public const string PARAM_ORIGIN = "user_origin";
		public const string PARAM_CALLBACK = "callback";
     		public const string PARAM_USER_NAME = "user_name";
      		public const string PARAM_USER_CREATED = "user_created";

        	protected bool __editMode;
		protected BSUserOrigin __userOrigin;
		protected bool __isGhost;
         	protected bool __isTeam;
		protected string __page = "";
		protected string __teamSport = "";
		#endregion properties

		#region init

		public BSUserAddController(BSApp _app, BSAppUI _uiCtrl):base(_app, _uiCtrl){}
	

		public override string getScreenCode()
		{
			return "page_user_add";
		}


		protected void initFromParams(Dictionary<string, object> _params)
		{
			BSUser user = _params.ContainsKey(PARAM_USER_EDIT) ? _params[PARAM_USER_EDIT] as BSUser : null;
			BSUserOrigin origin = _params.ContainsKey(PARAM_ORIGIN) ? _params[PARAM_ORIGIN] as BSUserOrigin : null;
			// These flags are unboxed directly, so values stored under these keys must be bools.
			bool isGhost = _params.ContainsKey(PARAM_IS_GHOST) ? (bool)_params[PARAM_IS_GHOST] : false;
			bool isTeam = _params.ContainsKey(PARAM_IS_TEAM) ? (bool)_params[PARAM_IS_TEAM] : false;
         		string teamSport = _params.ContainsKey(PARAM_TEAM_SPORT) ? _params[PARAM_TEAM_SPORT] as string : "";
			string page =  _params.ContainsKey(PARAM_PAGE) ? _params[PARAM_PAGE] as string : "";
         		// A roster size override applies only to a user being edited; it is unboxed as an
         		// int and set on the user before the user is stored.
         		if(_params.ContainsKey("override_roster_size") && user != null)
          		{
              			int nSize = (int)_params["override_roster_size"];
              			user.setTeamSize(nSize);
          		}
			updateParams(user, origin, isGhost, isTeam, teamSport, page);
		}

		protected void updateHistoryParams()
		{
			getUICtrl().updateCurrentScreenParamsValue(PARAM_USER_EDIT, __item as BSUser);
			getUICtrl().updateCurrentScreenParamsValue(PARAM_ORIGIN, __userOrigin);
			getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_GHOST, __isGhost);
			getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_TEAM, __isTeam);
         		getUICtrl().updateCurrentScreenParamsValue(PARAM_TEAM_SPORT, __teamSport);
			getUICtrl().updateCurrentScreenParamsValue(PARAM_PAGE, __page);
		}
		
		protected void updateParams(BSUser _userToEdit, BSUserOrigin _origin, bool _isGhost, bool _isTeam, string _teamSport, string _page)
		{
			__item = _userToEdit;
			__editMode = _userToEdit != null;
			__userOrigin = _origin;
			__isGhost = _isGhost;
			__isTeam = _isTeam;
         		__teamSport = _teamSport;
			__page = _page;
			updateHistoryParams();
		}
		#endregion init

		#region open

		protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload=false)
		{
			    initFromParams(_params);
			    initHeaders();
			    getView().showScreen();

			    if(!__editMode)
			    {
				string defaultCountry = getApp().getDefaultCountry();
				__item = new BSUser(__userOrigin, __isGhost, __isTeam, __teamSport, defaultCountry);
				// The optional name is read here rather than in initFromParams, so it is not kept
				// in the screen history.
				string userName = _params.ContainsKey(PARAM_USER_NAME) ? _params[PARAM_USER_NAME] as string : "";
				(__item as BSUser).setName(userName);
				getUICtrl().setTopBarTitle("user_add_topbar_title", true);
			    }
			    else
			    {
				getUICtrl().setTopBarTitle("user_add_topbar_title_edit", true);
			    }

			    getView().initForObject(__item, !__editMode, "", false, __page, null);
			    __app.onScreenOpened( getScreenCode(), "" );
		}
			
		#endregion open

		#region apply

		

		protected override void applyChanges(Dictionary<string, string> _values)
		{
			// The chosen country becomes the default before the request is sent, whatever the
			// result, so the next new user starts with it.
			if(_values.ContainsKey("country_code"))
			{
				getApp().setDefaultCountry(_values["country_code"]);
			}

			if(!__editMode)
			{
				getApp().admin_addUser(_values, (int _error, BSUser _user) =>{

					if(_error == 0)
					{
						Dictionary<string, object> goBackParams = new Dictionary<string, object>();
						goBackParams.Add(PARAM_USER_CREATED, _user);
						// The created user is handed back under "user_created" in the go-back
						// parameters.
						gotoPreviousScreen("", goBackParams);
					}
					else
					{
						// Error -2 clears the item's id and marks the id field with an
						// already-exists message, keeping the form open; other codes show a popup.
						if(_error == -2)
						{
							__item.setId("");
							getView().setFieldError("id","user_add_form_error_id_exists");
						}
						else
						{
							getUICtrl().popupInformation("user_add_popup_error_title", "user_add_popup_error_content", null, "", true);
						}
					}
				});
			}
			else
			{
				getApp().user_edit(__item.getId(), _values, (int _error) =>{

					if(_error == 0)
					{
						gotoPreviousScreen();
					}
					else
					{
						// On an edit failure, goBack is called before the error popup is shown.
						goBack();
						getUICtrl().popupInformation("user_add_popup_error_title", "user_add_popup_error_content_edit", null, "", true);
					}
				});

			}
		}
		#endregion apply
}

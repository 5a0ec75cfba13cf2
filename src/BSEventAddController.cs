/*
 * Drives the admin form page that creates a new event or tour. Opening the page reads the tour and
 * test flags. For a non-tour page where importing is allowed, it offers to import an existing
 * event; otherwise it builds a blank BSEvent or BSTour for the view. On submit, applyChanges may
 * build a first division from the form, calls admin_addEvent, and on success uploads the
 * organizer's profile and banner images under the new id before opening the next page.
 * __divisionTplToCreate gathers sport codes from an imported event and is handed to the
 * multi-division page once the event exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//=======================================================

public class BSEventAddController : BSAdminAppScreenPageFormCtrl {
	/// <summary>
	/// Key used both to read the open parameters and to write the tour flag back into the current
	/// screen's stored parameters.
	/// </summary>
	public const string PARAM_TOUR = "tour";
	public const string PARAM_IS_TEST = "is_test";
	protected bool __tour = false;
	protected bool __isTest = false;
	protected BSOrganizationTplDivision __singleGameDivision = null;
	/// <summary>
	/// Sport codes of the imported event's divisions. It is cleared on each open and passed to the
	/// multi-division page after a successful creation.
	/// </summary>
	protected List<string> __divisionTplToCreate = new List<string>();
	
	//-----------------------------------------------
	// Constructor
	//-----------------------------------------------
	public BSEventAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
	}
	
	//-----------------------------------------------
	// Get / Set
	//-----------------------------------------------
	public override string getScreenCode() {
		return "page_event_add";
	}
	public override string getTopbarTitle() {
		// The title key depends on the mode, so it is only correct after initFromParams has set
		// __tour.
		if(!__tour) {
			return "event_add_topbar_title";
		} else {
			return "event_add_topbar_title_tour";
		}
	}
	
	//-----------------------------------------------
	// Protected - Params
	//-----------------------------------------------
	protected void initFromParams(Dictionary<string, object> _params) {
		// A missing key means false; a present value is cast to bool, so it must hold a boxed
		// bool.
		bool tour = _params.ContainsKey(PARAM_TOUR) ? (bool)_params[PARAM_TOUR] : false;
		bool isTest = _params.ContainsKey(PARAM_IS_TEST) ? (bool)_params[PARAM_IS_TEST] : false;
		updateParams(tour, isTest);
	}
	
	//-----------------------------------------------
	// Protected - UI Update
	//-----------------------------------------------	
	protected void updateHistoryParams() {
		// Keeps the current screen's stored parameters in step with the mode this page is showing.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TOUR, __tour);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_TEST, __isTest);
	}
	protected void updateParams(bool _tour, bool _isTest) {
		// Fields are assigned before updateHistoryParams, because that method reads them.
		__tour = _tour;
		__isTest = _isTest;
		updateHistoryParams();
	}
	
	//-----------------------------------------------
	// Protected - UI Open / Close
	//-----------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
		// Must come first, since __tour decides the title and which branch runs below.
		initFromParams(_params);
		
		initHeaders("");
		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), "");
		// Reset on every open so that sport codes from an earlier import are not carried over.
		__divisionTplToCreate.Clear();
		__singleGameDivision = null;
		
		if(!__tour) {
			if(BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.ImportEvent)) {
				string idRootOrg = getApp().getRootIdOrganization();
				// The content key ends with the root organization id, so a root id of "ffs" gives
				// "event_add_popup_import_content_ffs". Declining the question falls back to a
				// blank event.
				getUICtrl().popupQuestion("event_add_popup_import_title", "event_add_popup_import_content_" + idRootOrg, (bool _ok) => {
					if(_ok) {
						importEvent();
					} else {
						initDefault();
					}
				}, "", false);
			} else {
				initDefault();
			}
		} else {
			initDefault();
		}
	}
	
	//-----------------------------------------------
	// Protected - Logic
	//-----------------------------------------------
	protected bool canImportEvents(string _idRootOrg) {
		// Returns true only for the root organization id "ffs".
		if(_idRootOrg == "ffs") {
			return true;
		}
		return false;
	}
	protected void importEvent() {
		string idOrg = getUICtrl().getSelectedOrganization();
		getApp().events_getListToImport(idOrg, (List<BSEvent> _events) => {
		
			if(_events.Count > 0) {
				Dictionary<string, string> selectionValues = new Dictionary<string, string>();
				for(int i = 0;i < _events.Count;i++) {
					// Dropdown keys are list indexes as strings ("0", "1", …), so the chosen key
					// can be parsed back into an index into _events.
					selectionValues.Add(i + "", _events[i].getName());
				}
				getUICtrl().popupInputDropDown("event_add_popup_import_title", "event_add_popup_import_selection_label", selectionValues, "", (bool _ok, string _eventIndex) => {
					if(_ok) {
						// The imported event becomes the form item. Divisions with an empty sport
						// code add no template.
						__item = _events[ISString.ParseInt(_eventIndex)];
						List<BSEventDivision> divisions = (__item as BSEvent).getDivisions();
						for(int i = 0;i < divisions.Count;i++) {
							string divSportCode = divisions[i].getDivisionSportCode();
							if(!ISString.IsEmpty(divSportCode)) {
								__divisionTplToCreate.Add(divSportCode);
							}
						}
						
						// Passes the flag event_dont_ask_type to the view together with the
						// imported item.
						Dictionary<string, object> params_noSet = new Dictionary<string, object>();
						params_noSet.Add("event_dont_ask_type", true);
						getView().initForObject(__item, true, params_noSet);
					} else {
						// Cancelling the selection leaves the page instead of falling back to a
						// blank form.
						getUICtrl().gotoPreviousScreen();
					}
				}, false, false);
			} else {
			
				// With nothing to import, the blank form opens once the information popup is
				// closed.
				getUICtrl().popupInformation("event_add_popup_import_title", "event_add_popup_import_no_event_found", () => {
					initDefault();
				}, "", true);
			}
		});
	}
	
	//----------------------------------
	protected void initDefault(int _eventType = 0) {
		// _eventType is used only for events; a tour is built from the organization and test flag
		// alone.
		string idOrg = getUICtrl().getSelectedOrganization();
		if(__tour) {
			__item = new BSTour(idOrg, __isTest);
		} else {
			__item = new BSEvent(idOrg, __isTest, _eventType);
		}
		getView().initForObject(__item, true, "", false, "", null);
	}
	
	//----------------------------------
	// Override
	//----------------------------------
	public override Dictionary<string, string> getValuesForObject(BSObject _object) {
		if(_object == null) {
			// A null object yields an empty set of values rather than an exception.
			return new Dictionary<string, string>();
		}
		
		Dictionary<string, string> values = _object.getValues();
		// Those fields are needed to create templates
		// They are not part of the list of the display which is generated dynamically
		// based on the sport code selected
		List<string> fieldsDivisionTpl = new List<string>{"division_id_sport", "division_ageclass_gender", "division_ageclass_age_min", "division_ageclass_age_max"};
		for(int i = 0;i < fieldsDivisionTpl.Count;i++) {
			// Only fields the object lacks are filled, using the last cached form input, so a
			// value already on the object wins.
			if(!values.ContainsKey(fieldsDivisionTpl[i])) {
				values.Add(fieldsDivisionTpl[i], getApp().cache_getFormInputValue(fieldsDivisionTpl[i]));
			}
		}
		return values;
	}
	protected override void applyChanges(Dictionary<string, string> _values) {
		Dictionary<string, string> formValues = getView().getFormValues();
		
		BSEventDivision divisionToCreate = null;
		if(formValues.ContainsKey("event_type")) {
			// Only event type "1" builds a first division. Its four fields are read straight from
			// the form and must be present, or the dictionary lookup throws.
			if(formValues["event_type"] == 1.ToString()) {
				string id = _values["id"];
				BSApp.Sport sport = BSApp.StringToSport(formValues["division_id_sport"]);
				BSAgeClass.Gender gender = BSAgeClass.StringToGender(formValues["division_ageclass_gender"]);
				int ageMin = ISString.ParseInt(formValues["division_ageclass_age_min"]);
				int ageMax = ISString.ParseInt(formValues["division_ageclass_age_max"]);
				
				// Caches the parsed values so getValuesForObject can prefill them the next time
				// the form opens.
				getApp().cache_setFormInputValue("division_id_sport", sport.ToString());
				getApp().cache_setFormInputValue("division_ageclass_gender", gender.ToString());
				getApp().cache_setFormInputValue("division_ageclass_age_min", ageMin.ToString());
				getApp().cache_setFormInputValue("division_ageclass_age_max", ageMax.ToString());
				
				divisionToCreate = new BSEventDivision(id, sport, gender, ageMin, ageMax, true);
			}
		}
		
		// The optional first division is sent together with the event, and the tour flag selects
		// the kind of object created.
		getApp().admin_addEvent(_values, (int _error) => {
			if(_error == 0) {
				getApp().cache_setFormInputValue("division_id_sport", null);
				string eventId = _values["id"];
				// Images are copied before any navigation; the next page opens only after both
				// uploads have reported back.
				copyImagesFromOrg(eventId, __tour, () => {
					if(!__tour) {
						getUICtrl().setSelectedEvent(eventId);
						// If a division was created with the event, the event admin page opens.
						// Otherwise the event is fetched again and the multi-division page opens
						// with the imported sport codes, which is an empty list for a blank form.
						if(divisionToCreate != null) {
							getUICtrl().showPage_event_admin(true, eventId, false);
						} else {
							getUICtrl().startLoading();
							getApp().event_getInfo(getUICtrl().getSelectedEvent(), true, true, (BSEvent _event) => {
								getUICtrl().stopLoading();
								getUICtrl().showPage_division_addMulti(_event, __divisionTplToCreate, true);
							});
						}
					} else {
						getUICtrl().setSelectedTour(eventId);
						
						getUICtrl().startLoading();
						getApp().tour_getInfo(getUICtrl().getSelectedTourId(), (BSTour _tour) => {
							getUICtrl().stopLoading();
							getUICtrl().showPage_division_addMulti(_tour, __divisionTplToCreate, true);
						});			
					}
				});
			} else if(_error == -2) {
			
				// An error of -2 is reported with the id-exists message; the item's id is cleared
				// and the form stays open.
				__item.setId("");
				getUICtrl().popupInformation("event_add_popup_error_title", "common_form_error_id_exists", null, "", true);
				
			} else {
			
				getUICtrl().popupInformation("event_add_popup_error_title", "event_add_popup_error_content", null, "", true);
			}
		}, __tour, divisionToCreate);
	}
	
	protected void copyImagesFromOrg(string _idEvent, bool _isTour, System.Action _callback) {
	
		// The profile and banner copies run one after the other, with loading shown across both.
		// The caller's callback is queued only at the end.
		startLoading();
		copyImagesFromOrg_profile(_idEvent, _isTour, () => {
			copyImagesFromOrg_banner(_idEvent, _isTour, () => {
				stopLoading();
				ISEventProcessor.QueueEvent(_callback);
			});
		});
	}
	
	protected void copyImagesFromOrg_profile(string _idEvent, bool _isTour, System.Action _callback) {
		string urlImgProfile = BSAppConfig.CreateS3ImageURL(getUICtrl().getSelectedOrganization(), BSImg.S3Image.profile, BSImg.S3Entity.organizer);
		// The organizer's profile image is downloaded from its storage URL and uploaded again
		// under the new event or tour id.
		BSAppUI.GetInstance().downloadSprite(urlImgProfile, (Sprite _spriteProfile) => {
			if(_spriteProfile != null) {
				BSImg.S3Entity entity = _isTour ? BSImg.S3Entity.tour : BSImg.S3Entity.competition;
				// For an event with id "e42", this gives "images/competition/profile_e42.jpg".
				string path = "images/" + entity.ToString() + "/" + BSImg.S3Image.profile.ToString() + "_" + _idEvent + ".jpg";
				// The upload target is the bucket URL from GetAWSS3BucketVideoURL.
				string bucket = BSAppConfig.GetAWSS3BucketVideoURL();
				ISAWS.Instance.s3_uploadObject(bucket, _spriteProfile.texture, path, (int _errorProfile) => {
					if(_errorProfile != 0) {
						Debug.LogError("Upload image: error for profile: " + _errorProfile);
					}
					// The callback is queued even when the upload fails, so an image error only
					// logs and never stops the creation flow.
					ISEventProcessor.QueueEvent(_callback);
				}, true);
			} else {
				Debug.LogError("No profile image found for: " + getUICtrl().getSelectedOrganization());
				// A missing organizer image also continues the chain, so the banner step still
				// runs.
				ISEventProcessor.QueueEvent(_callback);
			}
		});
	}
	
	protected void copyImagesFromOrg_banner(string _idEvent, bool _isTour, System.Action _callback) {
		string urlImgProfile = BSAppConfig.CreateS3ImageURL(getUICtrl().getSelectedOrganization(), BSImg.S3Image.banner, BSImg.S3Entity.organizer);
		BSAppUI.GetInstance().downloadSprite(urlImgProfile, (Sprite _spriteProfile) => {
			if(_spriteProfile != null) {
				
				Texture2D img = null;
				if(!_isTour) {
					// Event banners go through CreateFromImage with a fixed 1920 by 1132 size and
					// a fixed colour argument; tour banners are uploaded unchanged.
					img = ISUnityImageProcessor.CreateFromImage(_spriteProfile.texture, 1920, 1132, ISUnityUtils.ColorFromRGB(7, 26, 35, 255));
				} else {
					img = _spriteProfile.texture;
				}
				
				BSImg.S3Entity entity = _isTour ? BSImg.S3Entity.tour : BSImg.S3Entity.competition;
				// Gives for example "images/tour/banner_e42.jpg" for a tour with id "e42".
				string path = "images/" + entity.ToString() + "/" + BSImg.S3Image.banner.ToString() + "_" + _idEvent + ".jpg";
				string bucket = BSAppConfig.GetAWSS3BucketVideoURL();
				ISAWS.Instance.s3_uploadObject(bucket, img, path, (int _errorProfile) => {
					if(_errorProfile != 0) {
						Debug.LogError("Upload image: error for banner: " + _errorProfile);
					}
					ISEventProcessor.QueueEvent(_callback);
				}, true);
			} else {
				Debug.LogError("No banner image found for: " + getUICtrl().getSelectedOrganization());
				ISEventProcessor.QueueEvent(_callback);
			}
		});
	}
}

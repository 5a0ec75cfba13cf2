/*
 * Drives printing from the admin app: open shows a menu of five print jobs and routes the choice
 * to a picker or a direct print. The pickers load event data through BSAdminApp while a loading
 * indicator is shown, offer a dropdown whose keys map back to the loaded items, and hand the
 * chosen item to a print_ method. Heat results, heat draws and schedules are rendered to PNG files
 * under Application.persistentDataPath by BSScreenshotMgr, and each produced file is sent to the
 * printer. The two flyers are prebuilt JPG files from streaming assets, and canPrint limits
 * printing to non-mobile platforms.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BSAdminPrintMgr {

	protected const bool						DO_PRINT = true;
	protected const string						FLYER_DOWNLOAD		= "stact_flyer_download_";
	protected const string						FLYER_ANNOUNCER		= "stact_announcer_sheet_";

	/// <summary>
	/// Menu keys double as the dropdown values compared in open's callback; MENU_HEAT_DRAW and
	/// MENU_SCHEDULE are also passed to BSScreenshotMgr as screen names.
	/// </summary>
	protected const string						MENU_SINGLE_HEAT	= "single_heat";
	protected const string 						MENU_HEAT_DRAW		= "heat_draw";
	protected const string 						MENU_SCHEDULE		= "schedule";
	protected const string 						MENU_DOWNLOAD_FLYER	= "download_flyer";
	protected const string 						MENU_ANNOUNCER_SHEET= "announcer_sheet";

	/// <summary>
	/// Both references are set once by the constructor: the UI controller supplies popups, the
	/// loading indicator and the selected event, and the app supplies event data.
	/// </summary>
	protected BSAdminAppUI 						__uiCtrl;
	protected BSAdminApp 						__app;

	public BSAdminPrintMgr(BSAdminAppUI _uiCtrl, BSAdminApp _app) {
		__uiCtrl = _uiCtrl;
		__app = _app;
	}

	// ------------------------------------------------
	// helpers
	// ------------------------------------------------
	protected BSAdminAppUI getUICtrl() { return __uiCtrl; }
	protected BSAdminApp getApp() { return __app; }

	// ------------------------------------------------
	// Public Methods
	// ------------------------------------------------
	public void open() {
		// Keys are the MENU_ constants and values are the localized labels; the callback receives
		// the chosen key, which is matched against the same constants.
		Dictionary<string, string> _options = new Dictionary<string, string>();
		_options.Add(MENU_SCHEDULE, ISLocalization.Localize("event_menu_print_menu_schedule"));
		_options.Add(MENU_SINGLE_HEAT, ISLocalization.Localize("event_menu_print_menu_single_heat"));
		_options.Add(MENU_HEAT_DRAW, ISLocalization.Localize("event_menu_print_menu_heat_draw"));
		_options.Add(MENU_DOWNLOAD_FLYER, ISLocalization.Localize("event_menu_print_menu_download_flyer"));
		_options.Add(MENU_ANNOUNCER_SHEET, ISLocalization.Localize("event_menu_print_menu_announcer_sheet"));
		getUICtrl().popupInputDropDown("event_menu_print_title", "event_menu_print_content",
				_options, "", 
				delegate( bool _ok, string _value ) {
					// A cancelled popup or an unmatched key does nothing.
					if(_ok) {
						if(_value == MENU_SINGLE_HEAT) {
							open_singleHeat();
						} else
						if(_value == MENU_SCHEDULE) {
							open_schedule();
						} else
						if(_value == MENU_HEAT_DRAW) {
							open_heatDraw();
						} else
						if(_value == MENU_DOWNLOAD_FLYER) {
							print_downloadFlyer();
						} else 
						if(_value == MENU_ANNOUNCER_SHEET) {
							print_announcerSheet();
						}
					}
				}, false, false);
	}

	protected void open_singleHeat() {
		getUICtrl().startLoading();
		string eventId = getUICtrl().getSelectedEvent();				
		// The loading indicator is stopped first in the callback, so it clears on both the success
		// and the error path.
		getApp().getAllHeatsForEvent(eventId, false, false, delegate(int _error, List<BSEventMgtHeat> _heats) {
			getUICtrl().stopLoading();			
			if(_error == ISError.ERROR_CODE_OK) {
				// ok
				List<BSEventMgtHeat> finishedHeats = new List<BSEventMgtHeat>();
				for(int i = 0; i < _heats.Count; i++) {
					if(_heats[i].isFinished()) {
						finishedHeats.Add(_heats[i]);
					}
				}

				if(finishedHeats.Count > 0) {
					Dictionary<string, string> options = new Dictionary<string, string>();
					// Options are added from the last finished heat to the first, keyed by the
					// heat's index in finishedHeats; for three finished heats the keys go in as
					// "2", "1", "0", and the chosen key is parsed back to that index.
					for(int i = finishedHeats.Count - 1; i >= 0; i--) {
						string divId = finishedHeats[i].getDivisionId();
						string divName = getApp().getDivisionName(divId) + " | " + finishedHeats[i].getFullName();
						options.Add(i.ToString(), divName);
					}
					getUICtrl().popupInputDropDown("event_menu_print_single_heat_title", "event_menu_print_single_heat_content",
						options, "", delegate(bool _ok, string _value) {
							if(_ok) {
								int index = ISString.ParseInt(_value);
								// The range check keeps the lookup inside finishedHeats whatever
								// string the dropdown returns.
								if(index >= 0 && index < finishedHeats.Count) {
									print_heat(finishedHeats[index], delegate(bool _printOk) {
										// nothing to do
									});
								}
							}
						}, false, false);
				} else {
					getUICtrl().popupInformation("event_menu_print_single_heat_title", "event_menu_print_single_heat_error_noheat");
				}
			} else {
				getUICtrl().popupInformation("event_menu_print_single_heat_title", "event_menu_print_single_heat_error_data");
			}
		}, true);
	}

	protected void open_schedule() {
		getUICtrl().startLoading();
		string eventId = getUICtrl().getSelectedEvent();
		getApp().event_getScheduleAvailable(eventId, delegate(Dictionary<string, string> _options) {

			// Stopped before either the dropdown or the not-available popup is shown.
			getUICtrl().stopLoading();
			if(_options.Count > 0) {
				getUICtrl().popupInputDropDown("event_menu_print_schedule_title", "event_menu_print_schedule_choose_day",
					_options, "", delegate(bool _ok, string _value) {
						if(_ok) {							
							// Option keys are expected in the form day_area: "2_1" gives day 2 and
							// area 1, and a key that does not split into exactly two parts is
							// ignored without a message.
							string[] dayAndArea = _value.Split('_');
							if(dayAndArea.Length == 2) {
								int day = ISString.ParseInt(dayAndArea[0]);
								int area = ISString.ParseInt(dayAndArea[1]);
								print_schedule(day, area, delegate(bool _printOk) {
									// nothing to do
								});
							}
						}
					}, false, false);
			} else {
				getUICtrl().popupInformation("event_menu_print_schedule_title", "event_menu_print_schedule_not_available");
			}
		});
	}

	protected void open_heatDraw() {
		getUICtrl().startLoading();
		string eventId = getUICtrl().getSelectedEvent();
		// eventId is captured by the callbacks and reused when printing the chosen division.
		getApp().event_getDivisions(eventId, true, false, delegate(List<BSEventDivision> _divisions) {

			getUICtrl().stopLoading();
			if(_divisions.Count > 0) {
				Dictionary<string, string> options = new Dictionary<string, string>();
				// Keys are indices into _divisions and are parsed back after selection.
				for(int i = 0; i < _divisions.Count; i++) {
					options.Add(i.ToString(), _divisions[i].getDivisionName());
				}
				getUICtrl().popupInputDropDown("event_menu_print_heat_draw_title", "event_menu_print_heat_draw_content",
					options, "", delegate(bool _ok, string _value) {
						if(_ok) {							
							int index = ISString.ParseInt(_value);
							if(index >= 0 && index < _divisions.Count) {
								print_heatDraw(eventId, _divisions[index].getId(), delegate(bool _printOk) {
									// nothing to do
								});
							}
						}
					}, false, false);
			} else {
				getUICtrl().popupInformation("event_menu_print_heat_draw_title", "event_menu_print_heat_draw_error_empty");
			}
		});
	}
	
	public void print_downloadFlyer(int _nbCopies = 1) {
		print_flyer(FLYER_DOWNLOAD, _nbCopies);
	}

	public void print_announcerSheet(int _nbCopies = 1) {
		print_flyer(FLYER_ANNOUNCER, _nbCopies);
	}

	protected void print_flyer(string _name, int _nbCopies = 1) {
		// On mobile platforms flyer printing does nothing and reports nothing.
		if(canPrint()) {
			// check if the filename exists for the current locale. Otherwise use the default one
			string locale = ISLocalization.GetLocale();
			string fullpath = buildPathToFlyer(_name, locale);
			// When no file exists for the current locale, the en-us file is tried; if that is also
			// missing, only an error is logged and nothing is printed.
			if(!ISUtils.FileExists(fullpath)) {
				fullpath = buildPathToFlyer(_name, "en-us");
			}

			// ok
			if(ISUtils.FileExists(fullpath)) {
				ISUnityUtils.PrintFile(fullpath, _nbCopies);

			} else {
				Debug.LogError("Error, the file " + fullpath + " doesn't exist!");
			}
		}
	}

	protected string buildPathToFlyer(string _flyer, string _lang = "en-us") {
		// The language is lowercased before joining, so FLYER_DOWNLOAD with "fr-FR" yields
		// streamingAssetsPath + "/stact_content/stact_flyer_download_fr-fr.jpg".
		return Application.streamingAssetsPath + "/stact_content/" + _flyer + _lang.ToLower() + ".jpg";
	}

	/// <summary>
	/// With _print false the image is rendered and saved but not sent to the printer. The callback
	/// gets false only when printing is unavailable or the heat is null; once rendering finishes it
	/// gets true even when rendering failed.
	/// </summary>
	public void print_heat(BSEventMgtHeat _heat, Action<bool> _callback, int _nbCopies = 1, bool _print = true) {
		if(canPrint()) {
			if(_heat != null) {
				// save a screenshot of the result -> case 57891
				string idDivision = _heat.getDivisionId();
				// The file name joins the division id, with each '*' turned into '_', and the heat
				// name passed through ISString.CleanStringFromNonAlpha.
				string filename = idDivision.Replace('*', '_') + "_" + ISString.CleanStringFromNonAlpha(_heat.getFullName()) + ".png";
				string destination = Application.persistentDataPath + "/heat_results/" + filename;
				Debug.Log("Saving Printing Image for heat result: " + destination);

				// create screen params
				Dictionary<string, object> screenParams = BSScreenshotScreen_heatResult.MakeParams(_heat, getApp().getCurrentEventName(), getApp().getCurrentEventDivisionName(idDivision));

				// Each file in the returned list is printed _nbCopies times.
				BSScreenshotMgr.RenderScreen("heat_result", screenParams, destination, delegate(bool _ok, List<string> _files) {
					if(_ok) {
						if(_print) {
							for(int i = 0; i < _files.Count; i++) {
								ISUnityUtils.PrintFile(_files[i], _nbCopies);
							}
						}
					}
					_callback.Invoke(true);

				}, true);

			} else {
				_callback.Invoke(false);
			}
		} else {
			_callback.Invoke(false);
		}
	}

	public void print_heatDraw(string _idEvent, string _idDivision, Action<bool> _callback, int _nbCopies = 1) {

		// This overload does not check canPrint itself; the model is loaded first and the other
		// overload does the check.
		getUICtrl().startLoading();
		getApp().division_getModel(_idEvent, _idDivision, false, delegate(BSEventMgrModel _model) {
			getUICtrl().stopLoading();

			if (_model != null) {
				print_heatDraw(_model, _callback, _nbCopies);
			} else {
				// With no model, the callback gets false from the popup's own callback, queued
				// through ISEventProcessor rather than invoked directly.
				getUICtrl().popupInformation("event_menu_print_heat_draw_title", "event_menu_print_heat_draw_error_norounds", delegate {
					ISEventProcessor.QueueEvent(_callback, false);
				});
			}
		});
	}

	public void print_heatDraw(BSEventMgrModel _model, Action<bool> _callback, int _nbCopies = 1) {
		if(canPrint()) {
			if(_model != null) {
				// save a screenshot of the result -> case 57891
				string filename = _model.getDivisionId().Replace('*', '_') + ".png";
				string destination = Application.persistentDataPath + "/heat_draw/" + filename;
				Debug.Log("Saving Printing Image for heat draw: " + destination);

				// create screen params
				Dictionary<string, object> screenParams = BSScreenshotScreen_heatDraw.MakeParams(_model, getApp().getCurrentEventName(), _model.getDivisionName());

				// As with heat results, the callback gets true once rendering finishes, whether or
				// not it succeeded; false comes only from the canPrint and null checks.
				BSScreenshotMgr.RenderScreen(MENU_HEAT_DRAW, screenParams, destination, delegate(bool _ok, List<string> _files) {
					if(_ok) {
						for(int i = 0; i < _files.Count; i++) {
							ISUnityUtils.PrintFile(_files[i], _nbCopies);
						}
					}
					_callback.Invoke(true);

				}, true);

			} else {
				_callback.Invoke(false);
			}
		} else {
			_callback.Invoke(false);
		}
	}

	public void print_schedule(int _day, int _area, Action<bool> _callback, int _nbCopies = 1) {
		if(canPrint()) {
			// Schedule data is read synchronously here; a null or empty list returns false without
			// rendering.
			List<BSScheduleItem> scheduleItems = getApp().event_getScheduleData(_day, _area);
			if(scheduleItems != null) {
				if(scheduleItems.Count > 0) {
					BSEvent evt = getApp().getCurrentEvent();

					// save a screenshot of the result -> case 57891
					string filename = evt.getId().Replace('*', '_') + ".png";
					string destination = Application.persistentDataPath + "/schedule/" + filename;
					Debug.Log("Saving Printing Image for schedule: " + destination);

					// create screen params
					Dictionary<string, object> screenParams = BSScreenshotScreen_schedule.MakeParams(_day, _area, evt, scheduleItems);

					BSScreenshotMgr.RenderScreen(MENU_SCHEDULE, screenParams, destination, delegate(bool _ok, List<string> _files) {
						if(_ok) {
							for(int i = 0; i < _files.Count; i++) {
								ISUnityUtils.PrintFile(_files[i], _nbCopies);
							}
						}
						_callback.Invoke(true);

					}, true);
				} else {
					_callback.Invoke(false);
				}
			} else {
				_callback.Invoke(false);
			}
		} else {
			_callback.Invoke(false);
		}
	}

	/// <summary>
	/// Every print path that renders or prints checks this first, so on mobile platforms they
	/// either do nothing or report false.
	/// </summary>
	public bool canPrint() { return !Application.isMobilePlatform; }
}

/*
 * Drives the live graphics overlay. While switched on, it loads the event data model, switches the
 * visible template when the model names a different one, and regenerates content for the screens
 * added to the display list. Once each load completes, it schedules the next one after
 * __refreshTime seconds, and every read or write of the shared model goes through __modelLock. It
 * also downloads the model's assets one at a time, writing a default image where a download fails,
 * and keeps asset counts for the UI. Switching off cancels the timer and resets this state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;





public class BSGfxMgr : MonoBehaviour {

	public const int STATUS_OFF = 0;
	public const int STATUS_ON = 1;
	public enum AdminState { stopped = STATUS_OFF, started = STATUS_ON }



	public BSImg m_greenBg;
	public Transform m_templatesRoot = null;
	public Sprite m_assetsDefault;



	protected string __eventId = "";
	/// <summary>
	/// -1 means no status has been set yet, so the first setStatus call with either value counts as
	/// a change.
	/// </summary>
	protected int __status = -1;
	protected BSGfxDataMgr __dataMgr;
	protected BSGfxTemplate.Id __template;
	protected List<BSGfxScreen> __displayedScreens = new List<BSGfxScreen>();

	protected BSGfxDataModel __dataModel;
	protected object __modelLock = new object();	
	protected BSGfxTemplate[] __templates = null;
	/// <summary>
	/// __modelGood reflects only the most recent load; __screenGood is false when any displayed
	/// screen failed to generate content.
	/// </summary>
	protected bool __modelGood = false;
	protected bool __screenGood = false;

	protected float __refreshTime = 2;
	protected bool __isLoading = false;
	protected string __activeHeatName = "";

	protected bool __assetsDownloading = false;
	/// <summary>
	/// -1 means unknown, as before a model is checked or after switching off.
	/// </summary>
	protected int __assetsToDownload = -1;
	protected int __assetsMissing = -1;

	protected Action __onTemplateChanged = null;

	/// <summary>
	/// Maps local path to remote URL for the sequential download; __assetsCurrentIndex is the
	/// position reached in it.
	/// </summary>
	protected Dictionary<string, string> __assetsToDo = null;
	protected int __assetsCurrentIndex = 0;



	public void Awake() {
		__dataMgr = new BSGfxDataMgr();
	}

	public void setAWS(ISAWS _aws) {
		__dataMgr.init(_aws);
	}

	public void setConfiguration(float _refresh, Color _green, string _eventId, Action _onTemplateChanged) {

		m_greenBg.color = _green;
		__refreshTime = _refresh;
		__eventId = _eventId;
		__onTemplateChanged = _onTemplateChanged;
		
		initTemplates();
	}

	public void setOnTemplateChangedCallback(Action _callback) {
		__onTemplateChanged = _callback;
	}

	public void setEventId(string _id) {
		__eventId = _id;
	}



	protected void initTemplates() {
		if (__templates == null) {
			// The true argument includes inactive children, so hidden templates are found too.
			// Every template starts hidden.
			__templates = m_templatesRoot.GetComponentsInChildren<BSGfxTemplate>(true);
			for (int i = 0; i < __templates.Length; i++) {
				__templates[i].show(false);
			}
		}
	}
	public BSGfxTemplate findTemplate(BSGfxTemplate.Id _id) {
		initTemplates();
		for (int i = 0; i < __templates.Length; i++) {
			if (__templates[i].m_id == _id) {
				return __templates[i];
			}
		}
		return null;
	}

	public void showScreen(BSGfxScreen _screen, bool _show) {
		if (_screen == null) {
			return;
		}
		_screen.show(_show);
	}


	public void startRefreshTimer() {
		// Invoke calls by method name, so renaming nextRefreshing breaks the refresh loop.
		Invoke("nextRefreshing", __refreshTime);
	}
	public void cancelRefresh() {
		CancelInvoke("nextRefreshing");
	}

	public void nextRefreshing() {
		timeToRefresh();
	}





	public void downloadAsset(string _url, string _outPath, Action<bool> _callback) {
		StartCoroutine(downloadAssetRaw(_url, _outPath, _callback));
	}
	protected IEnumerator downloadAssetRaw(string _url, string _outPath, Action<bool> _callback) {
		WWW www = new WWW(_url);

		yield return www;

		bool ok = false;
		
		if (string.IsNullOrEmpty(www.error)) {
			Texture2D texture = www.texture;
			// An 8x8 texture is treated as a failed download: ok stays false, and the asset loop
			// writes the default image instead.
			if ((texture.width != 8) || (texture.height != 8)) {
				Byte[] bytes = texture.EncodeToPNG();
				ok = ISUtils.ByteArrayToFile(_outPath, bytes, true);
			}
			Destroy(texture);
		}
		
		www.Dispose();
		
		_callback.QueueEvent(ok);
	}


	public bool saveDefaultAssetToFile(string _outPath) {
		Byte[] bytes = m_assetsDefault.texture.EncodeToPNG();
		return ISUtils.ByteArrayToFile(_outPath, bytes, true);
	}


	/// <summary>
	/// Returns true only when the status actually changes. Turning on starts a load at once; any
	/// other value cancels the pending refresh and clears the model, template, flags, counts and
	/// display list.
	/// </summary>
	public bool setStatus(int _status) {
		if (_status != __status) {
			__status = _status;
			if (__status == STATUS_ON) {
				timeToRefresh();
			} else {
				cancelRefresh();

				lock (__modelLock) {
					__dataModel = null;
				}
				
				__template = BSGfxTemplate.Id.empty;
				__modelGood = false;
				__screenGood = false;
				__activeHeatName = "";
				__isLoading = false;
				__assetsToDownload = -1;
				__assetsMissing = -1;
				__assetsDownloading = false;
				__displayedScreens.Clear();
			}
			return true;
		}
		return false;
	}
	public bool isModelGood() {
		return __modelGood;
	}
	public bool isScreenGood() {
		return __screenGood;
	}
	public bool setStatus(AdminState _state) { return setStatus((int)_state); }
	public AdminState getStatus() {
		return (AdminState)__status;
	}
	public string getActiveHeatName() {
		return __activeHeatName;
	}
	public bool isLoading() {
		return __isLoading;
	}
	/// <summary>
	/// Loads never overlap, because the next timer is started only inside the load callback, after
	/// the previous load has finished.
	/// </summary>
	public void timeToRefresh() {
		if (__status != STATUS_ON) {
			return;
		}
		__isLoading = true;
		__dataMgr.loadData(__eventId, delegate(int _error, BSGfxDataModel _model) {
			// A load that finishes after switching off is dropped, and no new timer is started.
			if (__status != STATUS_ON) {
				return;
			}
			
			__isLoading = false;
			__modelGood = (_error == 0);

			// A failed load replaces the model only when none is held yet, so the last good model
			// stays in use. On the very first load, a bad model is still kept so there is
			// something to read.
			if ((!isDataModelInit()) || (__modelGood)) {
				lock (__modelLock) {
					__dataModel = _model;
				}
			}
			BSGfxTemplate.Id template = BSGfxTemplate.Id.empty;
			lock (__modelLock) {
				template = __dataModel.getTemplate();
			}
			// setTemplate clears the display list, so screens have to be re-added after a template
			// change. Asset counts are recomputed for the new model.
			if (template != __template) {
				setTemplate(template);
				if (__onTemplateChanged != null) {
					__onTemplateChanged.QueueEvent();
				}
			
				checkAssetsStatus();
			}

			refreshDisplayedScreen();
			
			__activeHeatName = "";
			if (isDataModelInit()) {
				lock (__modelLock) {
					__activeHeatName = __dataModel.getActiveHeatFullName(1);
				}
			}


			
			startRefreshTimer();
		});
	}
	/// <summary>
	/// Content is regenerated only when at least one screen is listed and a model exists; otherwise
	/// __screenGood keeps its previous value.
	/// </summary>
	public void refreshDisplayedScreen() {
		if (__displayedScreens.Count > 0) {
			if (isDataModelInit()) {
				__screenGood = true;
				lock (__modelLock) {
					for (int j = 0; j < __displayedScreens.Count; j++) {
						if (!__displayedScreens[j].generateContent(__dataModel)) {
							__screenGood = false;
						}
					}
				}
			}
		}
	}

	protected bool isDataModelInit() {
		bool res = false;
		lock (__modelLock) {
			res = (__dataModel != null);
		}
		return res;
	}




	/// <summary>
	/// Counts are reset to -1 first, so they read as unknown when no model exists. With three
	/// assets of which one local file is absent, __assetsToDownload becomes 3 and __assetsMissing
	/// becomes 1.
	/// </summary>
	protected void checkAssetsStatus() {
		__assetsToDownload = -1;
		__assetsMissing = -1;

		if (!isDataModelInit()) {
			return;
		}

		Dictionary<string, string> assets = null;
		lock (__modelLock) {
			assets = __dataModel.getAssetsToDownload();
		}

		List<string> missingAssets = new List<string>();
		foreach (KeyValuePair<string, string> entry in assets) {
			if (!ISUtils.FileExists(entry.Key)) {
				missingAssets.Add(entry.Key);
			}
		}
		__assetsMissing = missingAssets.Count;
		__assetsToDownload = assets.Count;
	}

	public int getNbAssetsToDownload() {
		return __assetsToDownload;
	}
	public int getNbAssetsMissing() {
		return __assetsMissing;
	}
	public void downloadAllAssets() {
		if (!isDataModelInit()) {
			return;
		}
		__assetsDownloading = true;
		__assetsToDo = null;
		lock (__modelLock) {
			__assetsToDo = __dataModel.getAssetsToDownload();
		}
		__assetsCurrentIndex = 0;
		downloadAsset();
	}
	/// <summary>
	/// Downloads run one after another: each completion advances the index through
	/// downloadNextAsset. Once the index passes the end, the state is reset and the counts are
	/// recomputed from disk. While running, __assetsMissing holds the 1-based position of the
	/// current asset, not a missing count.
	/// </summary>
	protected void downloadAsset() {
		if (__assetsCurrentIndex >= __assetsToDo.Count) {
			__assetsCurrentIndex = 0;
			__assetsToDo = null;
			__assetsDownloading = false;
			checkAssetsStatus();
			return;
		}

		string localPath = __assetsToDo.GetAt(__assetsCurrentIndex, "");
		// When GetAt yields an empty path, that entry is skipped without a download.
		if (ISString.IsEmpty(localPath)) {
			downloadNextAsset();
			return;
		}

		string remotePath = __assetsToDo[localPath];
		__assetsMissing = __assetsCurrentIndex + 1;
		__assetsToDownload = __assetsToDo.Count;

		downloadAsset(remotePath, localPath, delegate(bool _ok) {
			if (!_ok) {
				// A failed download still leaves a file at the local path, holding the default
				// sprite, so the asset stops counting as missing if that write succeeds.
				if (!saveDefaultAssetToFile(localPath)) {
					Debug.LogError("ERROR: can't write the default image to " + localPath);
				}
			}

			downloadNextAsset();
		});
	}
	protected void downloadNextAsset() {
		__assetsCurrentIndex++;
		downloadAsset();
	}
	public bool isDownloadingAssets() {
		return __assetsDownloading;
	}




	public Dictionary<string, string> getAvailableValuesForOption(string _option) {
		Dictionary<string, string> options = null;
		lock (__modelLock) {
			// __dataModel is not null-checked here, so this needs a model to have been loaded.
			options = __dataModel.getAvailableValuesForOption(_option, "");
		}
		return options;
	}
	






	public int getNbDisplayedScreens() {
		return __displayedScreens.Count;
	}
	public bool isScreenVisible(BSGfxScreen _screen) {
		return __displayedScreens.Contains(_screen);
	}
	public void addScreenToDisplay(BSGfxScreen _screen) {
		if (!__displayedScreens.Contains(_screen)) {
			__displayedScreens.Add(_screen);
		}
	}
	public void removeScreenToDisplay(BSGfxScreen _screen) {
		if (__displayedScreens.Contains(_screen)) {
			__displayedScreens.Remove(_screen);
		}
	}
	public void hideAll() {
		for (int i = 0; i < __displayedScreens.Count; i++) {
			showScreen(__displayedScreens[i], false);
		}
		__displayedScreens.Clear();
	}




	/// <summary>
	/// An id with no matching template falls back to stact_original once; if that is missing too,
	/// the template becomes empty. The display list is cleared in every case.
	/// </summary>
	protected void setTemplate(BSGfxTemplate.Id _template) {
		__template = _template;
		__displayedScreens.Clear();
		

		BSGfxTemplate template = findTemplate(__template);
		if (template == null) {
			Debug.LogError("can't find template: " + _template.ToString());
			if (_template != BSGfxTemplate.Id.stact_original) {
				setTemplate(BSGfxTemplate.Id.stact_original);
			} else {
				__template = BSGfxTemplate.Id.empty;
			}
			return;
		}


		template.show(true);
	}

	/// <summary>
	/// Returns an empty list rather than null when no template matches.
	/// </summary>
	public List<BSGfxScreen> getCurrentTemplateScreens() {
		BSGfxTemplate currentTemplate = findTemplate(__template);
		if (currentTemplate != null) {
			return currentTemplate.getScreens();
		}
		return new List<BSGfxScreen>();
	}


}

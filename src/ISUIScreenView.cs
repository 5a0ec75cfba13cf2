/*
 * Base behaviour for UI screens on a GameObject. The screen controller arrives through init and
 * the shared UI controller through setUIController. Start then runs initView. Show and hide toggle
 * the object's active flag, with an optional cleanUp first. Orientation is read from the object's
 * name suffix.
 */
using UnityEngine;
using System.Collections;

public abstract class ISUIScreenView : MonoBehaviour {

	protected const float SCROLL_SENSITIVITY_MAC = 10, SCROLL_SENSITIVITY_WIN = 27;

	protected ISUIController __uiCtrl;
	protected ISUIScreenController __ctrl;

	public void setUIController(ISUIController _uiCtrl){
		__uiCtrl = _uiCtrl;
	}

	protected ISUIScreenController getCtrl() {
		return __ctrl;
	}

	public virtual void init(ISUIScreenController _ctrl) {
		this.__ctrl = _ctrl;
	}

	protected virtual void initView() {
		ISUnityUtils.SetScroll(gameObject);
	}

	protected void Start() {
		initView();
	}

	public virtual void hideScreen(bool _doCleanup = false) {
		if (_doCleanup) {
			cleanUp();
		}

		if (gameObject != null) {
			gameObject.SetActive(false);
		} 
	}

	protected virtual void cleanUp() {}

	public bool isOpen() {
		return gameObject!= null && gameObject.activeSelf;
	}

	public virtual void showScreen() {
		if (gameObject != null) {
			gameObject.SetActive(true);
		} 
	}

	public bool m_isHistory = true;

	public string getObjectName() {
		// Unity appends "(Clone)" to instantiated objects; stripping it recovers the prefab name,
		// e.g. "ShopLandscape(Clone)" becomes "ShopLandscape".
		return gameObject.name.Replace("(Clone)", "");
	}

	public bool isLandscapePrefabUsed() {
		// Requires setUIController to have been called first, since __uiCtrl is read here.
		return getObjectName ().EndsWith (__uiCtrl.m_prefabLandscape);
	}

	public virtual string getPrefabOrientationExtension () {
		if (isLandscapePrefabUsed()) {
			return __uiCtrl.m_prefabLandscape;
		}
		return __uiCtrl.m_prefabPortrait;
	}

	public void afterOpen() {
		StartCoroutine(afterOpenWaitOneFrame());
	}

	protected IEnumerator afterOpenWaitOneFrame() {
		// Yielding 0 resumes on the next frame, so refreshLayout runs one frame after opening.
		yield return 0;
		refreshLayout();
	}

	protected virtual void refreshLayout() { }
}

/*
 * Groups the graphics screens found under a template object. The list is built lazily on first
 * use, indexing screens in child order and resetting their options once, and show hides every
 * screen before switching the template on or off.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSGfxTemplate : MonoBehaviour {
	public enum Id {
		empty,
		stact_v2,
		stact_original,
		stab_high_18,
		relik_19,
		stab_high_19
	}

	public Id		m_id;

	protected List<BSGfxScreen>	__screens;
	
	//--------------------------------------------
	public List<BSGfxScreen> getScreens() {
		initScreens();
		return __screens;
	}

	

	protected void initScreens() {
		if(__screens == null) {
			__screens = new List<BSGfxScreen>();

			// Passing true includes inactive children, so the screens of a hidden template are
			// found too; each index follows this traversal order.
			BSGfxScreen[] screens = transform.GetComponentsInChildren<BSGfxScreen>(true);
			for(int i = 0; i < screens.Length; i++) {
				screens[i].setIndex(i);
				screens[i].resetOptions();
				__screens.Add(screens[i]);
			}
		}
	}

	public void show(bool _show) {
		initScreens();

		for(int i = 0; i < __screens.Count; i++) {
			__screens[i].show(false);
		}

		gameObject.SetActive(_show);
	}
}

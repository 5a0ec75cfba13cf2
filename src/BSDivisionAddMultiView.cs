/*
 * Shows the selectable division templates, forwards save clicks to its controller, and enables the
 * save button on the controller's request.
 */
using UnityEngine;

public class BSDivisionAddMultiView : BSAppScreenPageListView
{
	//==========================================================================
	// PUBLIC INSPECTOR MEMBERS
	//==========================================================================
	public BSButton m_btnSave;

	//==========================================================================
	// PUBLIC METHODS
	//==========================================================================	
	//----------------------------------------------------------------------
	public void setSaveStatus(bool _save)
	{
		// The save button is an inspector reference and may be unassigned, in which case enabling
		// does nothing.
		if (m_btnSave != null)
		{
			m_btnSave.setEnabled(_save);
		}
	}

	//==========================================================================
	// PROTECTED METHODS
	//==========================================================================
	//----------------------------------------------------------------------
	protected override string getPrefabName()
	{
		// Each template row is built from this list-item prefab.
		return ("list_item_organization_tpl_division_light");
	}

	//----------------------------------------------------------------------
	protected BSDivisionAddMultiController getCtrl()
	{
		return __ctrl as BSDivisionAddMultiController;
	}

	//----------------------------------------------------------------------
	public void showContent(bool _show)
	{
		// The controller hides the whole main content while templates load and shows it once they
		// arrive.
		m_mainContent.gameObject.SetActive(_show);
	}

	//----------------------------------------------------------------------
	public void onBtnSave()
	{
		getCtrl().save();
	}
}

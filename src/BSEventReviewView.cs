/*
 * List view for an event review, with participant ranking rows, a prize-money and tour-points
 * panel, and a tour dropdown. The controller shows or hides the panel with activateMenu and fills
 * the dropdown with initToursOptions. User input goes back to the controller as two integers or as
 * the selected tour id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventReviewView : BSAppScreenPageListView 
{
    public BSTextButton m_btnEdit;
    public GameObject m_lblPrizeMoney;
    public GameObject m_lblTourPoints;
    public ISInputText m_inputPrizeMoney;
    public ISInputText m_inputTourPoints;
    public ISDropdown m_listTourPoints;

    /// <summary>
    /// True only while code fills the dropdown, so that change does not reach the controller.
    /// </summary>
    protected bool __isManualChange;
	
	override protected string getPrefabName()
	{
		return "list_item_participant_ranking";
	}

	protected BSEventReviewController getCtrl()
	{
		return __ctrl as BSEventReviewController;
	}

    public void activateMenu(bool _activate, int _prizeMoney = 0, int _tourPoints = 0)
    {
        // Labels, inputs and dropdown are shown or hidden together, and the edit button follows
        // the same flag.
        m_lblPrizeMoney.gameObject.SetActive(_activate);
        m_lblTourPoints.gameObject.SetActive(_activate);

        m_inputPrizeMoney.gameObject.SetActive(_activate);
        m_inputTourPoints.gameObject.SetActive(_activate);
        m_listTourPoints.gameObject.SetActive(_activate);

        m_btnEdit.setEnabled(_activate);

        // Inputs are reset even when hiding, so calling with only false sets both to 0.
        m_inputPrizeMoney.setValue(_prizeMoney, false);
        m_inputTourPoints.setValue(_tourPoints, false);
    }

    public void initToursOptions(List<string> _tourDivisionIds, string _selection)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();

        for (int i = 0; i < _tourDivisionIds.Count; i++)
        {
            string name = BSApp.GetTourDivisionFullNameFromCache(_tourDivisionIds[i]);
            // Dictionary.Add throws on a repeated key, so the id list must hold no duplicates.
            options.Add(_tourDivisionIds[i], name);
        }

        __isManualChange = true;
        m_listTourPoints.initOptions(options, false);
        m_listTourPoints.setValue(_selection);
        __isManualChange = false;
    }

    public void onTourPointsChanged(int _index)
    {
        // _index is not used; the selected value is read from the dropdown itself.
        if (!__isManualChange)
        {
            getCtrl().onSelectedTourOptionChanged(m_listTourPoints.getValue());
        }
    }

    public void onBtnEdit()
    {
        getCtrl().onBtnEdit(m_inputPrizeMoney.getValueToInt(), m_inputTourPoints.getValueToInt());
    }

    public void onBtnNext()
    {
        getCtrl().onBtnNext();
    }
}

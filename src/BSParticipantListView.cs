/*
 * Unity view for the participant list. It builds the rows, using "list_item_round_light" for round
 * headers and "list_item_participant" for participants. It also shows the status line, toggles the
 * undo button and the participant tools panel, and forwards each button handler to
 * BSParticipantListController.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSParticipantListView : BSAppScreenPageListView
{
	public BSText m_status;
	public BSTextButton m_btnUndo;
	public GameObject m_participantTools;
	
	protected override string getPrefabName() 
	{
		return "list_item_participant";
	}

	protected BSParticipantListController getCtrl()
	{
		return (BSParticipantListController)__ctrl;
	}
	public void addParticipant() 
	{
		getCtrl().addParticipant();
	}

	public void showParticipantTools(bool _show)
	{
		m_participantTools.SetActive(_show);
	}
	
	public void setStatus(int _nbParticipants, int _nbMax)
	{
        // The localized template gets the participant count in place of %v and the maximum in
        // place of %m, e.g. 12 and 16.
        string text = ISLocalization.LocalizeAndReplace("participant_list_status_nb_participants", _nbParticipants.ToString(), "%v").Replace("%m", _nbMax.ToString());
		m_status.setText(text, false);
	}
	
	public void addRound(BSEventMgtAction_round _round)
	{
        addItem(_round, "list_item_round_light");
	}
	
	public void addParticipant(BSOrganizationEventParticipant _participant)
	{
		addItem(_participant, "list_item_participant");
	}

	public void onBtnSeedUp()
	{
		// Up means a lower seed number, so the delta is -1, while down is +1.
		getCtrl().seedMove(-1);
	}
	
	public void onBtnSeedDown()
	{
		getCtrl().seedMove(1);
	}
	
	public void onBtnSeedUpTop()
	{
		getCtrl().seedMoveTop();
	}
	
	public void onBtnSeedDownBottom()
	{
		getCtrl().seedMoveBottom();
	}

	public void onBtnSeedSwap()
	{
		getCtrl().onBtnSeedSwap();
	}
	
	public void setCanUndo(bool _can)
	{
		m_btnUndo.gameObject.SetActive(_can);
	}
	
	public void onBtnUndo()
	{
		getCtrl().undo();
	}
	
	public void onBtnSave()
	{
		getCtrl().saveSeeding();
	}
	
	public void onBtnParticipantEdit()
	{
		getCtrl().onBtnParticipantEdit();
	}

}

/*
 * Displays one side of a 1vs1 ball-sport heat: logo, name, score, possession markers, lineup
 * summary and tool buttons. init stores this panel's index and the owner's callbacks, and must run
 * before the buttons are useful. The owner then calls refresh with the current participant, and a
 * null participant falls back to reset. Each button handler forwards to the matching callback with
 * __index, so one owner can serve several panels. Point and possession changes also carry a UTC
 * timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//! 1vs1 score description script

//-----------------------------------------------------
public class BSBvaldaDorParticipantInfo : MonoBehaviour{
	//-----------------------------------------------------
	public BSImg 		m_logo;
	public BSText 		m_name;
	public BSText 		m_score;
	public GameObject 	m_scoreContent;
	public GameObject 	m_btnAdd;
	public GameObject 	m_btnSub;
	/// <summary>
	/// When true, the point buttons are used and the possession markers stay hidden.
	/// </summary>
	public bool			m_showPtsButtons = false;
	public GameObject	m_possessionOn;
	public GameObject	m_possessionOff;
	public BSText		m_lineupDescription;
	public GameObject 	m_lineupButton;
	public GameObject 	m_btnFoul;
	public GameObject 	m_btnCards;
	public GameObject 	m_btnSubstitution;

	protected int			__index;
	protected Action<int>	__callbackLineup;
	/// <summary>
	/// Receives the panel index, a point delta of +1 or -1, and the UTC time of the press.
	/// </summary>
	protected Action<int, int, DateTime>__callbackAdd;
	protected Action<int, DateTime>__callbackPossession;
	protected Action<int, string>__callbackTool;

	/// <summary>
	/// Lets refresh reload the logo and name only when the participant id changes; the empty value
	/// forces a reload on the next refresh.
	/// </summary>
	protected string __previousParticipantId = "";


	//-----------------------------------------------------
	public void init(int _index
					, Action<int> _callbackLineup
					, Action<int, int, DateTime> _callbackAdd
					, Action<int, DateTime> _callbackPossession
					, Action<int, string> _callbackTool
					)
	{
		__index = _index;
		__callbackLineup = _callbackLineup;
		__callbackAdd = _callbackAdd;
		__callbackPossession = _callbackPossession;
		__callbackTool = _callbackTool;
	}

	//-----------------------------------------------------
	public void reset(){
		__previousParticipantId = "";

		if(m_logo != null){
			m_logo.gameObject.SetActive(false);
		}
		if(m_name != null){
			m_name.gameObject.SetActive(false);
		}
		if(m_score != null){
			m_score.gameObject.SetActive(false);
		}
        if (m_scoreContent != null){
		    m_scoreContent.gameObject.SetActive(false);
        }
		// With _show false, refreshLineup can re-enable m_scoreContent, depending on the player
		// count BSSports reports for the default sport.
		refreshLineup(false);
		refreshActions(false, false);
		refreshTools(false);
	}

	//-----------------------------------------------------
	protected void refreshActions(bool _isActive, bool _canSub){
		if(m_btnAdd != null){
			// Bitwise & on bools works as logical AND here. Both buttons need the flag and an
			// active panel, and subtraction also needs _canSub.
			m_btnAdd.SetActive(m_showPtsButtons & _isActive);
		}
		if(m_btnSub != null){
			m_btnSub.SetActive(m_showPtsButtons & _isActive & _canSub);
		}
	}

	//-----------------------------------------------------
	public void refresh(bool					_isActive
						, BSEventMgtHeatParticipant	_participant
						, int					_inputLevel
						, BSApp.Sport			_sport
						, bool					_showSetPossession)
	{
		if(_participant != null){
			// logo & name
			if(__previousParticipantId != _participant.getId()){
				__previousParticipantId = _participant.getId();
				if(m_logo != null){
					m_logo.gameObject.SetActive(true);
					m_logo.loadFromS3(_participant.getUserId(), BSImg.S3Image.profile, BSImg.S3Entity.user);
				}

				if(m_name != null){
					m_name.gameObject.SetActive(true);
					m_name.setText(_participant.getName());
				}
			}

			// score
			if(m_score != null){

				// display score
				m_score.gameObject.SetActive(true);
				m_score.setText(_participant.getScoreStr());
			}

			// action buttons
			int score = 0;
			// An empty BvaldaDor entry counts as score 0, so the subtract button stays hidden and
			// the score cannot be taken below zero from here.
			if(_participant.isBvaldaDorEmpty() == false){
				score = _participant.getBvaldaDor().getScore();
			}
			refreshActions(_isActive, score > 0);

			// possession
			bool showPossession =_isActive && !m_showPtsButtons && _inputLevel <= 1;
			bool hasPossession = ! _participant.isBvaldaDorEmpty() ? _participant.getBvaldaDor().hasPossession() : false;

			if(m_possessionOn != null){
				m_possessionOn.SetActive(showPossession && hasPossession);
			}

			if(m_possessionOff != null){
				// The "on" marker shows whenever the participant holds possession. The "off"
				// marker, used to claim possession, also needs _showSetPossession.
				m_possessionOff.SetActive(showPossession && ! hasPossession && _showSetPossession);
			}

			// lineup
			Dictionary<string, string> dico = _participant.getLineup(false);
			// The lineup summary is shown only while the panel is inactive, so it alternates with
			// live controls. Only the entry count is used.
			refreshLineup(!_isActive, dico.Count, _sport);

			// tools
			bool showTools = _isActive && _inputLevel <= 1;
			refreshTools(showTools, _sport);
		}else{
			// A null participant hides everything and clears the cached id.
			reset();
		}
	}

	//-----------------------------------------------------
	protected void refreshTools(bool _show, BSApp.Sport _sport = BSApp.Sport.surf){
		if(m_btnFoul != null){
			m_btnFoul.SetActive(_show && BSSports.SportHasFouls(_sport));
		}

		if(m_btnCards != null){
			m_btnCards.SetActive(_show && BSSports.SportHasSanctions(_sport));
		}

		if(m_btnSubstitution != null){
			m_btnSubstitution.SetActive(_show && BSSports.SportHasSub(_sport));
		}
	}

	//-----------------------------------------------------
	protected void refreshLineup(bool _show, int _size = 0, BSApp.Sport _sport = BSApp.Sport.surf){
		string txt = "";
		// Text depends on the lineup size. Zero and one have their own strings; any other size,
		// e.g. 5, is inserted into the plural string.
		if(_size == 0){
			txt = ISLocalization.Localize("headjudge_bvaldador_lineup_description_empty");
		}else if(_size == 1){
			txt = ISLocalization.Localize("headjudge_bvaldador_lineup_description_size_single");
		}else{
			txt = ISLocalization.LocalizeAndReplace("headjudge_bvaldador_lineup_description_size", _size);
		}

		string style = "white";
		int nbRequired = BSSports.GetNbPlayersOnCourtForSport(_sport);
		// A lineup smaller than the sport's players-on-court count is styled as an error, e.g. 3
		// entries against 5 required.
		if (_size < nbRequired){
			style = "txt_error";
		}

		if(m_lineupDescription != null){
			m_lineupDescription.setText(txt);
			m_lineupDescription.setStyle(style);
		}

		if(m_lineupDescription != null){
			m_lineupDescription.gameObject.SetActive(_show);
		}

		if(m_lineupButton != null){
			m_lineupButton.SetActive(_show);
		}

		// score content
		bool showScore = !_show && nbRequired > 0;
		if(m_scoreContent != null){
			m_scoreContent.SetActive(showScore);
		}
	}

	//-----------------------------------------------------
	public void onBtnAdd(){
		if(__callbackAdd != null){
			// Each press adds exactly one point; onBtnSub sends -1 through the same callback.
			__callbackAdd(__index, 1, DateTime.UtcNow);
		}
	}

	//-----------------------------------------------------
	public void onBtnSub(){
		if(__callbackAdd != null){
			__callbackAdd(__index, -1, DateTime.UtcNow);
		}
	}
	
	//-----------------------------------------------------
	public void onBtnSetPossession(){
		if(__callbackPossession != null){
			__callbackPossession(__index, DateTime.UtcNow);
		}
	}
	
	//-----------------------------------------------------
	public void onBtnLineup(){
		if(__callbackLineup != null){
			__callbackLineup(__index);
		}
	}
	
	//-----------------------------------------------------
	protected void callCallbackTool(string _action){
		// The action string ("foul", "sanction" or "substitution") tells the owner which tool was
		// pressed for this panel.
		if(__callbackTool != null){
			__callbackTool(__index, _action);
		}
	}
	
	//-----------------------------------------------------
	public void onBtnFoul(){
		callCallbackTool("foul");
	}
	
	//-----------------------------------------------------
	public void onBtnCards(){
		callCallbackTool("sanction");
	}

	//-----------------------------------------------------
	public void onBtnSubstitution(){
		callCallbackTool("substitution");
	}
}

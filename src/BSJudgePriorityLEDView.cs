/*
 * Unity view for the priority-LED screen. On Awake it registers its priority widget among the
 * scoring widgets. It switches between three status panels and maps connection codes to an LED
 * colour and a label key. While the connecting panel is active, Update polls the controller every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSJudgePriorityLEDView : BSOrganizerAppJudgingActionPageView
{
	////////////////////	PUBLIC MEMBERS

	public BSAdminAppScoringWidget_judgePriorityLED m_priority;

	public GameObject m_statusInit;
	public GameObject m_statusConnecting;
	public GameObject m_statusConnected;

	public BSImgStatus m_connectingLed;
	public BSText m_connectingLabel;

	////////////////////	FUNCTIONS

	public void Awake()
	{
		__scoringWidgets.Add(m_priority);
	}

	public void reset()
	{
		m_priority.reset();
	}

	////////////////////	PROTECTED GETTERS

	protected BSJudgePriorityLEDController getCtrl()
		{ return __ctrl as BSJudgePriorityLEDController; }

	public void changeStatus(int _status)
	{
		// Statuses 0, 1 and 2 each show exactly one panel; any other value hides all three.
		m_statusInit.SetActive(_status == 0);
		m_statusConnecting.SetActive(_status == 1);
		m_statusConnected.SetActive(_status == 2);
	}

	public void onBtnConnect()
	{
		getCtrl().onBtnConnect();
	}

	public void updateConnectingStatus(int _status)
	{
		// Codes other than 1–3, such as 0, keep the waiting colour with the search label.
		string color = "status_waiting";
		string text = "judge_client_loading_step_search";

		if(_status == 1)
		{
			color = "status_paused";
			text = "judge_client_loading_step_search";
		}
		else if(_status == 2)
		{
			color = "status_ready";
			text = "judge_client_loading_step_start";
		}
		else if(_status == 3)
		{
			color = "status_running";
			text = "judge_client_loading_step_running";
		}

		m_connectingLed.setColor(color);
		m_connectingLabel.setText(text);
	}

	protected void Update()
	{
		// Polling stops by itself once setStatus(2) hides the connecting panel.
		if(m_statusConnecting.activeSelf)
		{
			getCtrl().refreshConnectingStatus();
		}
	}
}

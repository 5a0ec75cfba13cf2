/*
 * Shows one loading step as a translated label, a status marker and a spinner, and starts in the
 * waiting state. setStatus colors the marker and shows the spinner only while loading.
 */
using UnityEngine;

public class BSLoadingStepStatus : MonoBehaviour
{
	public const int		STATUS_WAITING = 0;
	public const int		STATUS_LOADING = 1;
	public const int		STATUS_DONE = 2;

	public BSImgStatus		m_status;
	public BSText			m_label;
	public GameObject		m_loading;
	
	public string			m_trCode;
	
	protected int			__status;

	public void	Start()
	{
		m_label.setText(m_trCode);
		
		setStatus(STATUS_WAITING);
	}

	public void	setStatus(int _status)
	{
		__status = _status;
		
		// Waiting and loading share the waiting color, so only the spinner tells them apart.
		string colorName = (__status == STATUS_DONE ? "status_running" : "status_waiting");
		
		m_status.setColor(colorName);
		
		m_loading.SetActive(__status == STATUS_LOADING);
	}
}

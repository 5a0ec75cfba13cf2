/*
 * A list row for a tour that shows its short name, an info line with the year and the event count,
 * and a status line. The info and status helpers read the tour stored by setItem, so they must run
 * after it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_tour:BSListItem
{
	//--------------------------
	// CONSTANTS
	//--------------------------
	public const string PREFAB_NAME = "list_item_tour";

    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSText m_name;
	public BSText m_info;
    public BSText m_status;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected BSTour __item;
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T>(T _object)
	{
		__item = _object as BSTour;

		m_name.setText(__item.getShortName(), false);
		setInfo();
        setStatus();
	}

	protected void setInfo()
	{
		int year = __item.getYear();
		int nbEvents = __item.getNbEvents();
		// For example, 3 events give "<year> - 3 " followed by the plural localized text, with the
		// count substituted.
		string str = year + " - " +nbEvents +" ";
		// Counts of 0 and 1 both use the singular key; only 2 or more use the plural key.
		str += ISLocalization.LocalizeAndReplace(nbEvents <= 1 ? "list_item_tour_info_nb_event" : "list_item_tour_info_nb_events", nbEvents.ToString());
		m_info.setText(str, false);
	}

    protected void setStatus()
    {
        string content = "";
        int status = __item.getStatus();
        // Only status -1 shows text, a congratulation with the status content filled in; every
        // other status leaves the line empty.
        if(status == -1)
        {
            string winName = __item.getStatusContent();
            content = ISLocalization.LocalizeAndReplace("list_item_tour_status_congratulations", winName);
        }

        m_status.setText(content, false);
    }

	public override BSObject getItem()
	{
		return __item;
	}
}

/*
 * Shows a round's status and name. setItem runs the base binding, stores the round, then calls
 * updateStatus and initName. Subclasses override initName, and updateStatus can be called again to
 * refresh only the status. A null round gives status 0.
 */
using UnityEngine;

public class BSListItem_round : BSListItem
{
	public const string 			PREFAB_NAME = "list_item_round";

	public BSImgStatus				m_status = null;
	public BSText					m_name = null;

	protected BSEventMgtAction_round				__item = null;

	public override void setItem<T>(T _object)
	{
		base.setItem<T> (_object);

		__item = _object as BSEventMgtAction_round;

		updateStatus ();
		initName ();
	}

	protected virtual void initName()
	{
		string				round = __item.getRoundName();
		// Rounds with sessions get the localized results suffix after " - ".
		if (__item.isRoundWithSessions ())
		{
			round += " - " + ISLocalization.Localize("common_round_name_results");
		}
		m_name.setText(round, false); 
	}

	public virtual void updateStatus()
	{
		int				status = 0;
		if (__item != null)
		{
			status = __item.getStatus ();
		}
		m_status.setStatus (status);
	}

	public override BSObject getItem()
	{
		return __item;
	}
}

/*
 * Shows a membership's name, date interval and status through three virtual steps that subclasses
 * can override. The date and status steps skip their widget when it is unassigned, but setName
 * writes to m_name without a check.
 */
using UnityEngine;

public class BSListItem_membershipStatus : BSListItem
{
	public const string PREFAB_NAME = "list_item_membershipStatus";

	public BSImgStatus m_status;
	public BSText m_name;
	public BSText m_info;

	protected BSMembership __item;

	//NOTE: BSMembershipDetailsPage are using Event / MembershipType
	//		while Profile::1stScreen is using Membership wich herits from Event
	public override void setItem<T>(T _object)
	{
		__item = _object as BSMembership;

		setName();
		setDates();
		setStatus();
	}

	protected virtual void setName(){
		m_name.setText(__item.getName());
	}

	protected virtual void setDates()
	{
		if(m_info != null)
		{
			string desc = __item.formatDateInterval();
			m_info.setText(desc);
		}
	}

	protected virtual void setStatus()
	{
		int status = __item.getStatus();

		if(m_status!=null)
			m_status.setStatus(status);
	}

	public override BSObject getItem(){ return __item; }
}

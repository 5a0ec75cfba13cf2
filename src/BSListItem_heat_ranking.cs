/*
 * Lets a heat item cycle through data types. init loads the saved default and wires the header
 * button. Each press of onBtnDataType moves to the next type, saves it, and pushes it to the
 * header label and to every participant widget. Subclasses supply the type list, the default, its
 * storage and the display name.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BSListItem_heat_ranking : BSListItem_heat
{
	public BSListItem_raceHeader m_raceHeader;

	protected string __dataType = "";

	protected abstract List<string> getAvailableDataTypes();
	protected abstract string getDefaultDataType();
	protected abstract void saveDefaultDataType(string _dataType);
	protected abstract string getDataTypeName(string _dataType);
	
	protected override void init()
	{
		__dataType = getDefaultDataType();

		if(m_raceHeader!=null)
		{
			m_raceHeader.setLabel(getDataTypeName(__dataType));
			m_raceHeader.setOnBtnDataTypeCallback(onBtnDataType);
		}
	}

	//called by Unity/Inspector!!!
	public void onBtnDataType()
	{
		List<string> types = getAvailableDataTypes();
		// The index wraps to the first type after the last. With types [a, b, c] and current c,
		// index 2 becomes 3, resets to 0 and selects a.
		int index = ISUtils.FindInArray(types, __dataType);
		index ++;
		if(index>=types.Count)
			index = 0;

		__dataType = types[index];
		saveDefaultDataType(__dataType);
		changeDataType(__dataType);
	}

	public void changeDataType(string _type)
	{
		if(m_raceHeader!=null)
		{
			m_raceHeader.setLabel(getDataTypeName(_type));
		}

		for(int i=0; i<__participantWidgets.Count; i++)
		{
			__participantWidgets[i].setDataType(_type);
		}
	}
}

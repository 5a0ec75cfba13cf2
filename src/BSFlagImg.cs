/*
 * Loads a country flag image by its lowercased code, e.g. "FR" loads "images/flags/fr".
 */
using UnityEngine;

public class BSFlagImg : BSImg
{
	public void setFlag(string _countryCode)
	{
		loadImage ("images/flags/" + _countryCode.ToLower (), true, true, false);
	}
}

/*
 * Shows a country flag from the "flags" tileset with aspect ratio kept. The code is lower-cased,
 * an unknown code falls back to the "aa" tile, and the image is cleared when BSApp.Instance is
 * null.
 */
using UnityEngine;

public class BSImgCountry : BSImg
{
	public void		setCountry(string _code)
	{
		base.preserveAspect = true;

		if (BSApp.Instance == null)
		{
			reset();
		}
		else
		{
			ISImgTilesItem	image = BSApp.Instance.getImgTile("flags", _code.ToLower());

			if (image == null)
				image = BSApp.Instance.getImgTile("flags", "aa");			// default

			loadImage(image, "config/flags");
		}
	}
}

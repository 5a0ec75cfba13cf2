/*
 * Shows a surf spot's name, its country flag and a "city, region" line. setSpot stores the spot
 * and redraws at once. initContent does nothing until a spot has been set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSDivItem_spotInfo : BSDivItem {

    public const string PREFAB_NAME = "div_spot_info";

    public BSText m_name;
    public BSImgCountry m_country;
    public BSText m_info;

    protected ISSurfAtlasSpot __spot;

    public void setSpot(ISSurfAtlasSpot _spot) {
        __spot = _spot;
        initContent();
    }

    protected override void initContent() {
        if (__spot == null) {
            return;
        }
        if (m_name != null) {
            m_name.setText(__spot.getName());
        }
        m_country.setCountry(__spot.getCountryCode());
        m_info.setText(__spot.getCity() + ", " + __spot.getRegion());
    }

}

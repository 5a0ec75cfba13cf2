/*
 * Adds a country flag and an age line for a BSUser on top of the base entity info. An age of 0 or
 * less leaves the label blank; otherwise %v in the localized text becomes the year count, for
 * example 25.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSDivItem_userInfo : BSDivItem_entityInfo {

    public const string PREFAB_NAME = "div_user_info";

    public BSImgCountry m_country;
    public BSText m_age;

    public BSUser getItem() {
        return __item as BSUser;
    }

    protected override void initContent() {
        base.initContent();

        m_country.setCountry(getItem().getCountryCode());

        initAge();
    }

    protected virtual void initAge() {
        // Birthdate
        string _age = "";
        int _nbYears = getItem().getAge();
        if (_nbYears > 0) {
            _age = ISLocalization.LocalizeAndReplace("list_item_athlete_info_age", _nbYears.ToString(), "%v");
        }
        m_age.setText(_age);
    }

}

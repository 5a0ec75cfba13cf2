/*
 * Stores values specific to organizers under fixed keys on top of the admin cache: the selected
 * organization, the last opened event and a first-experience flag.
 */
using UnityEngine;

public class BSOrganizerCacheMgr : BSAdminCacheMgr
{
    public const string CACHE_KEY_SELECTED_ORG          = "active_org";
    public const string CACHE_KEY_LAST_EVENT            = "last_event";
    public const string CACHE_KEY_1ST_EXP               = "1st_experience";

    protected override void resetValues()
    {
        base.resetValues();

        // Empty strings match the defaults the getters use, so after a reset getSelectedOrg and
        // getLastEvent read as unset.
        setSelectedOrg(string.Empty);
        setLastEvent(string.Empty);

        set1stExperience(false);
    }

    public string getLastEvent()
    {
        return getString(CACHE_KEY_LAST_EVENT, "");
    }
    public void setLastEvent(string _value)
    {
        setString(CACHE_KEY_LAST_EVENT, _value);
    }

    public string getSelectedOrg()
    {
        return getString(CACHE_KEY_SELECTED_ORG, "");
    }
    public void setSelectedOrg(string _value)
    {
        setString(CACHE_KEY_SELECTED_ORG, _value);
    }

    public bool get1stExperience()
    {
        // The flag is stored as an int. Only a stored 1 reads as true, and a missing key yields
        // the default 0, i.e. false.
        return getInt(CACHE_KEY_1ST_EXP, 0) == 1;
    }
    
    public void set1stExperience(bool _value)
    {
        setInt(CACHE_KEY_1ST_EXP, _value ? 1 : 0);
    }
}

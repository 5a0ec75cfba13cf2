/*
 * Organizer admin application. It starts with authentication, shows a one-time presentation page
 * before the first sign-in, and requires a confirmed email after login before reaching home. Home
 * resolves an organization from the cache or from the user's single organization, reloads it, then
 * opens the events page or the organization editor. The selected organization and last event are
 * cached and saved on each change and cleared on sign-out. A judging network manager is injected
 * from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSOrganizerApp : BSAdminApp
{
    /// <summary>
    /// Stays null until initJudgingMgr is called.
    /// </summary>
    protected BSJudgingNetworkMgr __judgingMgr= null;

    public BSOrganizerApp() : base() { }

    protected override BSEventMgr createEventMgr()
    {
        return new BSOrganizerEventMgr(this);
    }

    protected override ISAppConfigMgr createConfigMgr()
    {
        return new BSOrganizerAppConfig();
    }

    protected override BSCacheMgr createCacheMgr()
    {
        return new BSOrganizerCacheMgr();
    }

    protected BSOrganizerCacheMgr getCacheMgr()
    {
        return __cacheMgr as BSOrganizerCacheMgr;
    }

    protected BSOrganizerAppUI getUICtrl()
    {
        return __uiCtrl as BSOrganizerAppUI;
    }

    public override void executeDeepLinkAction() { }

    public override void start()
    {
        Debug.Log("[BSOrganizerApp] START");

        startAuthentification();
    }

    public override void showSignIn()
    {
        // On the first run the flag is set and the presentation page is shown instead of sign-in.
        // Later calls fall through to the base sign-in.
        if(getCacheMgr().get1stExperience() == false)
        {
            getCacheMgr().set1stExperience(true);

            getUICtrl().showPage_presentation();
            hideSplashscreen(true);
        }
        else base.showSignIn(); //standard behavior
    }

    /// <summary>
    /// The cached selection comes first. If it is empty and the user has exactly one organization,
    /// that one is taken and cached; with zero or several it stays empty. The result, empty or not,
    /// is pushed to the UI.
    /// </summary>
    protected string getDefaultOrg()
    {
        //1 before all
        string _orgId = cache_getSelectedOrg();

        //2 try to get the default one
        if(ISString.IsEmpty(_orgId))
        {
            List<string> _userOrgs = getUserOrgs();
            if(_userOrgs.Count == 1)
            {
                _orgId = _userOrgs[0];
                cache_setSelectedOrg(_orgId);
            }
        }

        getUICtrl().setSelectedOrganization(_orgId);
        return _orgId;
    }

    protected override void showHomeAfterLogin()
    {
        //make sure the email is confirmed
        if(isUserEmailConfirmed() == false)
        {
            //cancel all caching operations
            processSignOutActions();

            // The selected org and last event were cleared just above, so they are not reused
            // before the email is confirmed.
            string _mail = __userMgr.getEmail();
            getUICtrl().showPage_signUp_confirmEmail(_mail);

            hideSplashscreen(true);
        }
        else showHome();
    }

    public override void showHome(bool _editOrg = false)
    {
        string _orgId = getDefaultOrg();

        //no organizations for this admin -> force him to join/create one
        if(ISString.IsEmpty(_orgId))
        {
            // No organization could be resolved, so the org list page is shown and no reload
            // happens.
            getUICtrl().showPage_org_list(false);

            hideSplashscreen(true);
        }
        else
        {
            // The page choice and splash hiding wait for the reload callback, which runs even when
            // the organization could not be fetched.
            reloadCurrentOrganization(_orgId,
            delegate() {
                
                if(_editOrg) getUICtrl().showPage_org_edit(_orgId);
                else getUICtrl().showPage_adminEvents();

                hideSplashscreen(true);
            });
        }
    }

    public void reloadCurrentOrganization(string _id, System.Action _callback)
    {
        organization_getInfo(_id, true,
        delegate(BSOrganization _org) {
            // A null result leaves the active organization unchanged, but the callback is still
            // called.
            if(_org != null) setActiveOrganization(_org);
            _callback();
        });   
    }

    /// <summary>
    /// The cache is written only when the base call leaves an active organization. Switching from
    /// org A to org B clears the last event, while reselecting A keeps it.
    /// </summary>
    public override void setActiveOrganization(BSOrganization _org)
    {
        string _oldOrgId = cache_getSelectedOrg();

        base.setActiveOrganization(_org);

        //update cache
        if(__activeOrganization != null)
        {
            cache_setSelectedOrg(_org.getId());
            if(_oldOrgId != _org.getId())
            {
                cache_setLastEvent("");
            }
        }
    }

    protected void reloadContent_back(BSOrganization _org)
    {
    }

    public string cache_getSelectedOrg()
    {
        return getCacheMgr().getSelectedOrg();
    }

    /// <summary>
    /// Each setter saves at once, so the value persists without a separate save.
    /// </summary>
    public void cache_setSelectedOrg(string _value)
    {
        getCacheMgr().setSelectedOrg(_value);
        getCacheMgr().save();
    }

    public string cache_getLastEvent()
    {
        return getCacheMgr().getLastEvent();
    }

    public void cache_setLastEvent(string _value)
    {
        getCacheMgr().setLastEvent(_value);
        getCacheMgr().save();
    }

    /// <summary>
    /// Clears both cached values, and each clear saves.
    /// </summary>
    protected override void processSignOutActions()
    {
        cache_setSelectedOrg("");
        cache_setLastEvent("");
    }

    public override void appUser_startSession(string _signInId, string _device, string _lang, System.Action<int, BSAppUser> _callback, bool _fromFirebase = true, string _email = "")
    {
        // For admins with at least one organization, the organization names are fetched before the
        // callback fires. Other users, and admins with none, get the callback at once with the
        // same error and user.
        __events.appUser_admin_startSession(_signInId, _device, _lang,
        delegate(int _error, BSAppUser _user) {

            if(_user != null && _user.isAdmin())
            {
                List<string> _orgIds = _user.getData_admin().getOrganizations();
                if(_orgIds.Count > 0)
                {
                    getObjectNames(_orgIds,
                    delegate() {
                        _callback(_error, _user);
                    },
                    BSImg.S3Entity.organizer);
                }
                else _callback(_error, _user);
            }
            else _callback(_error, _user);
        });
    }

    public void initJudgingMgr(BSJudgingNetworkMgr _mgr)
    {
        __judgingMgr = _mgr;
    }

    public override BSJudgingNetworkMgr getJudgingMgr()
    {
        return __judgingMgr;
    }

    protected override void eventStatusChanged(BSEvent _event)
    {
        if(_event == null) return;

        if(__judgingMgr.isHeadJudgeActive())
        {
            _event.isRunning();
        }
    }
}

/*
 * Holds the signed-in app user and the AWS identity client, and drives sign-in through callbacks
 * into BSApp. init(aws) must come before init_start, signOut or session start, since those use
 * __aws. init_start loads settings, authenticates and then asks BSApp to show sign-in.
 * init_session_backend starts a backend session whose callback matches the identity, stores the
 * user and then shows sign-in or home. Nearly all other members read from the stored user and
 * return 0, "", false, null or an empty list when there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSUserMgr
{
    protected BSApp __app;
    protected ISAWS __aws;
    protected BSAppUser __appUser;

    public BSUserMgr(BSApp _app)
    {
        __app = _app;
    }

    /// <summary>
    /// The stored user is cleared before the AWS sign-out call.
    /// </summary>
    public void signOut()
    {
        __appUser = null;
        __aws.signOut();
    }

    /// <summary>
    /// Returns 0 when nobody is signed in.
    /// </summary>
    public int getId()
    {
        if (__appUser != null)
        {
            return __appUser.getRealId();
        }
        return 0;
    }

    /// <summary>
    /// Ignored when there is no stored user.
    /// </summary>
    public void updateUser(Dictionary<string, string> _params)
    {
        if (__appUser != null)
        {
            __appUser.setValues(_params);
        }
    }

    public void updateUser(BSAppUser _user)
    {
        __appUser = _user;
    }

    public void init(ISAWS _aws)
    {
        __aws = _aws;
    }

    public void init_start()
    {
        Debug.Log("[BSUserMgr] ------------- [UserMgr] Init - START");
        __app.initSettings();
        // Both credentials are null; init_start_afterAWS runs as the completion callback.
        __aws.authentificate(null, null, init_start_afterAWS);
    }

    protected void init_start_afterAWS()
    {
        Debug.Log("[BSUserMgr] ------------- [UserMgr] Init - AWS id=" + __aws.getIdentity());
        __app.showSignIn();
    }

    public string getCognitoId()
    {
        if (__aws != null)
        {
            return __aws.getIdentity();
        }
        return "";
    }

    public void init_session_backend(string _firebaseId = "", string _email = "")
    {
        bool isAlreadyLogged = true;
        string email = _email;

        // With no id passed in, the current Cognito identity is used instead, the session is
        // marked as not already logged in, and any email is dropped.
        if (string.IsNullOrEmpty(_firebaseId))
        {
            _firebaseId = getCognitoId();
            isAlreadyLogged = false;
            email = "";
        }

        // If there is still no id, the session ends at once with error -1000 and a null user, so
        // the stored user is cleared and sign-in or home is still shown.
        if (string.IsNullOrEmpty(_firebaseId))
        {
            Debug.LogError("Identity is null, we're not gonna log the session!");
            init_session_end(-1000, null);
            return;
        }

        string device = ISUnityUtils.GetDevice(); 
        string languageCode = ISLocalization.GetLocale();

        __app.appUser_startSession(_firebaseId, device, languageCode, init_session_end, isAlreadyLogged, email);
    }

    public string getEmail()
    {
        if (__appUser == null)
        {
            return "";
        }
        return __appUser.getEmail();
    }

    /// <summary>
    /// Callback for appUser_startSession. Only positive error codes are logged, so -1000 passes
    /// silently. When the user's Cognito id differs from the current identity, AWS is forced to the
    /// new id and BSApp is told it changed (true); otherwise BSApp gets the same id with false. The
    /// user, even a null one, is stored before the screen switch.
    /// </summary>
    protected void init_session_end(int _error, BSAppUser _user)
    {
        if (_error > 0)
        {
            Debug.LogError("Error while creating the session => " + _error);
        }

        if (_user != null)
        {
            string oldId = getCognitoId();
            string userId = _user.getCognitoId();

            if (oldId != userId)
            {
                Debug.Log("We need to change the id: " + oldId + " => " + userId);
                __aws.forceIdentity(userId, true);
                __app.cognitoIdSet(userId, true);
            }
            else
            {
                __app.cognitoIdSet(userId, false);
            }
        }

        __appUser = _user;
        __app.showSignInOrHome();
    }

    /// <summary>
    /// True for any stored user; isUserIdentified also asks the user object.
    /// </summary>
    public bool isUserSignedIn()
    {
        return __appUser != null;
    }

    public bool dataIsUser()
    {
        if (__appUser == null)
        {
            return false;
        }
        return __appUser.isUser();
    }

    public bool dataIsAdmin()
    {
        if (__appUser == null)
        {
            return false;
        }
        return __appUser.isAdmin();
    }

    public BSAppUserData_user getData_user()
    {
        if (__appUser == null)
        {
            return null;
        }
        return __appUser.getData_user();
    }

    public BSAppUserData_admin getData_admin()
    {
        if (__appUser == null)
        {
            return null;
        }
        return __appUser.getData_admin();
    }

    /// <summary>
    /// Without a user this returns a new empty list; otherwise it reads the organizations from the
    /// admin data.
    /// </summary>
    public List<string> getAdminOrganizations()
    {
        if (__appUser == null)
        {
            return new List<string>();
        }
        return getData_admin().getOrganizations();
    }

    public bool getAdminEmailConfirmed()
    {
        if (__appUser == null)
        {
            return false;
        }
        return getData_admin().isEmailConfirmed();
    }

    public List<string> getFavoritesSportGroups()
    {
        if (dataIsUser())
        {
            return getData_user().getFavoritesSportGroups();
        }
        return new List<string>();
    }

    /// <summary>
    /// The user role is checked first, and admins get their organizations in place of favorite
    /// organizers.
    /// </summary>
    public List<string> getFavoritesOrganizers()
    {
        if (dataIsUser())
        {
            return getData_user().getFavoritesOrganizers();
        }
        if (dataIsAdmin())
        {
            return getData_admin().getOrganizations();
        }
        return new List<string>();
    }

    public List<string> getFavoritesUsers()
    {
        if (dataIsUser())
        {
            return getData_user().getFavoritesUsers();
        }
        return new List<string>();
    }

    public bool isFollowingSportGroup(string _id)
    {
        if (dataIsUser())
        {
            return getData_user().isFollowingSportGroup(_id);
        }
        return false;
    }

    public bool isFollowingOrganizer(string _id)
    {
        if (dataIsUser())
        {
            return getData_user().isFollowingOrganizer(_id);
        }
        return false;
    }

    public bool isFollowingUser(string _id)
    {
        if (dataIsUser())
        {
            return getData_user().isFollowingUser(_id);
        }
        return false;
    }

    public int getUserSubscriptionLevel()
    {
        if (dataIsUser())
        {
            return getData_user().getSubscriptionLevel();
        }
        return 0;
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so user data is read only when the account is a user.
    /// </summary>
    public bool getUserSubscriptionIsInit()
    {
        return dataIsUser() && getData_user().isSubscriptionInit();
    }

    public bool getUserSubscriptionSupportIsOrg()
    {
        return dataIsUser() && getData_user().getSubscriptionSupportIsOrg();
    }

    public string getUserSubscriptionSupportId()
    {
        if (dataIsUser())
        {
            return getData_user().getSubscriptionSupportId();
        }
        return "";
    }

    /// <summary>
    /// The setters in this class change nothing for accounts that are not users.
    /// </summary>
    public void updateUserSubscriptionSupport(string _id, bool _isOrg)
    {
        if (dataIsUser())
        {
            getData_user().updateUserSubscriptionSupport(_id, _isOrg);
        }
    }

    public int getNbWhatsNew()
    {
        if (dataIsUser())
        {
            return getData_user().getNbWhatsNew();
        }
        return 0;
    }

    public void setNbWhatsNew(int _nb)
    {
        if (dataIsUser())
        {
            getData_user().setNbWhatsNew(_nb);
        }
    }

    public int getNbNews()
    {
        if (dataIsUser())
        {
            return getData_user().getNbNews();
        }
        return 0;
    }

    public void setNbNews(int _nb)
    {
        if (dataIsUser())
        {
            getData_user().setNbNews(_nb);
        }
    }

    public bool isUserIdentified()
    {
        if (__appUser == null)
        {
            return false;
        }
        return __appUser.isIdentified();
    }
}

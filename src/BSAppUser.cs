/*
 * Wraps a user record read from JSON. It keeps a numeric id as text and a cognito id, and passes
 * email, profile edits and export on to a data object whose subclass (admin or user)
 * BSAppUserData.CreateFromJSON picks. The role and identification checks treat a missing data
 * object as neither role.
 */
using System.Collections.Generic;
using UnityEngine;


/*
 * AppUser object
 * */
public class BSAppUser : BSObject
{
    public const string OBJECT_TYPE = "AppUser";

    protected BSAppUserData __data;
    protected string __cognitoId = "";

    public BSAppUser()
    {
    }

    public BSAppUser(JSONObject _json): base(_json)
    {
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        // The id is read as an integer and stored as text, so a missing id becomes "0", and
        // getRealId parses it back to an int.
        __id = ISAWS.GetValueFromJSONToInt(_json, "id", 0).ToString();
        __cognitoId = ISAWS.GetValueFromJSON(_json, "cognito_id", "");

        // A record with an "organizations" field gets admin data; any other record gets user data.
        __data = BSAppUserData.CreateFromJSON(_json);
    }

    public override void setValues(Dictionary<string, string> _values)
    {
        base.setValues(_values);

        if ( __data != null )
        {
            __data.setValues(_values);
        }
    }

    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        if ( __data != null )
        {
            json = __data.exportToJSON(json);
        }

        return json;
    }

    /* STATIC INTERFACE */
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }


    public string getCognitoId()
    {
        return __cognitoId;
    }

    public int getRealId()
    {
        return ISString.ParseInt(__id, 0, false);
    }

    public bool isUser()
    {
        if ( __data == null )
        {
            return false;
        }

        // With no data object, isUser and isAdmin both return false.
        return !__data.isAdmin();
    }

    public bool isAdmin()
    {
        if ( __data == null )
        {
            return false;
        }

        return __data.isAdmin();
    }

    public BSAppUserData_user getData_user()
    {
        if ( __data == null )
        {
            return null;
        }

        return __data as BSAppUserData_user;
    }

    public BSAppUserData_admin getData_admin()
    {
        if ( __data == null )
        {
            return null;
        }

        return __data as BSAppUserData_admin;
    }

    public string getEmail()
    {
        if ( __data == null )
        {
            return "";
        }

        return __data.getEmail();
    }

    /// <summary>
    /// Admins count as identified unconditionally. Users count only when their firebase id is
    /// non-empty.
    /// </summary>
    public bool isIdentified()
    {
        if ( isAdmin() )
        {
            return true;
        }

        BSAppUserData_user data = getData_user();
        if ( data == null )
        {
            return false;
        }
        return data.isIdentified();
    }
}

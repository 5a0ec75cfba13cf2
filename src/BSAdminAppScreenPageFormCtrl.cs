using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// base screen controller attached to the ADMIN app
/// </summary>
public abstract class BSAdminAppScreenPageFormCtrl : BSAppScreenPageFormCtrl
{
    /// <summary>
    /// Form base for the admin app, with fields limited by the round template.
    /// </summary>
    public BSAdminAppScreenPageFormCtrl(BSApp _app,
        BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //get the ui controller
    protected BSAdminAppUI getUICtrl()
    {
        return __uiCtrl as BSAdminAppUI;
    }

    //get the app to get data
    protected BSAdminApp getApp()
    {
        return __app as BSAdminApp;
    }

    protected BSRoundTemplate __template = null;

    /// <summary>
    /// override to sort field depending on the round template
    /// </summary>
    /// <param name="_object"></param>
    /// <param name="_isNew"></param>
    /// <param name="_page"></param>
    /// <param name="_moreData"></param>
    /// <returns></returns>
    public override List<BSDataFieldDescriptor> getFieldsForObject(BSObject _object, bool _isNew = false, string _page = "", Dictionary<string, object> _moreData = null)
    {
        List<BSDataFieldDescriptor> all = getApp().getFieldsForObject(_object, _isNew, _page, _moreData);

        //remove fields depending on template
        if (__template != null)
        {
            List<BSDataFieldDescriptor> results = new List<BSDataFieldDescriptor>();
            for (int i = 0; i < all.Count; ++i)
            {
                if (__template.canEditField(all[i].m_code))
                {
                    results.Add(all[i]);
                }
            }

            return results;
        }

        return all;
    }
}

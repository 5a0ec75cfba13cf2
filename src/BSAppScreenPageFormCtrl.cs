/*
 * Controls form screens. It supplies the field descriptors, which come from the app, and the
 * starting values, which come from the edited object. On submit it merges the form values into
 * __item when one is set, then gives the result to the subclass's applyChanges. Back navigation
 * first steps through the view's field history and leaves the screen only when there is no earlier
 * field or the form is marked over.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BSAppScreenPageFormCtrl : BSAppScreenPageCtrl
{
    /// <summary>
    /// Object being edited. When null, onSubmit passes the raw form values straight to
    /// applyChanges.
    /// </summary>
    protected BSObject __item;

    protected abstract void applyChanges(Dictionary<string, string> _values);

    public BSAppScreenPageFormCtrl(BSApp _app, BSAppUI _uiCtrl): base(_app, _uiCtrl)
    {

    }

    #region Getters / Setters
    protected BSAppScreenPageFormView getView()
    {
        return __view as BSAppScreenPageFormView;
    }
    #endregion

    #region Init
    public virtual List<BSDataFieldDescriptor> getFieldsForObject(BSObject _object, bool _isNew = false, string _page = "", Dictionary<string, object> _moreData = null)
    {
        return getApp().getFieldsForObject(_object, _isNew, _page, _moreData);
    }
    /// <summary>
    /// A null object yields an empty dictionary, so the view starts with no prefilled values.
    /// </summary>
    public virtual Dictionary<string, string> getValuesForObject(BSObject _object)
    {
        if(_object == null)
        {
            return new Dictionary<string, string>();
        }
        return _object.getValues();
    }
    #endregion

    #region Submit form
    /// <summary>
    /// When an item exists, applyChanges receives what the item reports after taking in the form
    /// values, not the raw form values.
    /// </summary>
    public virtual void onSubmit()
    {
        // Manage changes
        Dictionary<string, string> values = getView().getFormValues();
        if(__item != null)
        {
            __item.setValues(values);
            values = __item.getValues();
        }
        applyChanges(values);
    }
    /// <summary>
    /// Returning false tells the caller that the back action was used up by moving to the previous
    /// field, so the screen stays.
    /// </summary>
    public override bool goBack()
    {
        if(getView().canGoToPreviousField())
        {
            getView().inputPreviousField();
            return false;
        }
        else
        {
            return true;
        }
    }
    public override bool hasInternalHistory()
    {
        return getView().canGoToPreviousField();
    }
    /// <summary>
    /// Marks the form over before navigating, so canGoToPreviousField turns false and goBack no
    /// longer steps through fields.
    /// </summary>
    protected void gotoPreviousScreen(string _idFromCallback = "", Dictionary<string, object> _overrideParams = null)
    {
        getView().setFormIsOver(true);
        getUICtrl().gotoPreviousScreen(_idFromCallback, _overrideParams);
    }
    #endregion
}

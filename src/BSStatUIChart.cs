/*
 * Base class for chart widgets. Each one receives either a chart-data object or a single float
 * with up to two colour styles, and then redraws itself through the subclass's initContent.
 * getType returns the view name that the multi-view stat item matches against its menu, and
 * getStyleConfig turns a stored style into that style's material set.
 */
using UnityEngine;

public abstract class BSStatUIChart : MonoBehaviour 
{
    protected BSStatsChartData __data;
    protected float __dataFloat;
    protected BSStatUIChartMaterialConfiguration.Style __style;
    protected BSStatUIChartMaterialConfiguration.Style __style2;

    //===============================================================================================
    public void setData(BSStatsChartData _data)
    {
        __data = _data;
        // Only __data changes here, so subclasses that read the float fields keep the values from
        // their last float call.
        initContent();
    }

    //===============================================================================================
    public void setData(float _value, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style _style2 = BSStatUIChartMaterialConfiguration.Style.blue)
    {
        __dataFloat = _value;
        __style = _style;
        __style2 = _style2;
        // Both styles default to blue, so a caller that passes only the value draws in blue.
        initContent();
    }

    //===============================================================================================
    public void show(bool _show = true)
    {
        this.gameObject.SetActive(_show);
    }

    //===============================================================================================
    #region Data
    protected BSStatUIChartMaterialConfiguration getStyleConfig(int _index = 0)
    {
        // Index 1 selects the second style. Any other index, including 0 or out-of-range values,
        // selects the first.
        if(_index == 1)
        {
            return BSStatUIChartMaterials.Find(__style2);
        }
        return BSStatUIChartMaterials.Find(__style);
    }
    #endregion

    //===============================================================================================
    //===============================================================================================
    //Child have to implement me!
    //===============================================================================================
    #region Method to implement
    public abstract string getType();
    protected abstract void initContent();
    #endregion

}

/*
 * Ring-shaped progress indicator fed by the float overload of setData. A value from 0 to 1 becomes
 * an "on" slice and an "off" slice, using the first style's materials.
 */
using UnityEngine;
using ChartAndGraph;

public class BSStatUIChart_progressBarTorus : BSStatUIChart 
{
    public const string VIEW_TYPE = "progress_torus";

    public CanvasPieChart m_torus;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE; 
    }

    //===============================================================================================
    protected override void initContent()
    {
        //Style config
        BSStatUIChartMaterialConfiguration config = getStyleConfig();
        // The fraction is scaled to the ring's 0 to 100 range. For example, 0.4 gives on = 40 and
        // off = 60.
        float value = __dataFloat * 100;

        //Update
        m_torus.DataSource.Clear();
        m_torus.DataSource.AddCategory("on", config.m_pourcentageCircleOn);
        m_torus.DataSource.AddCategory("off", config.m_pourcentageCircleOff);
        m_torus.DataSource.SetValue("on", value);
        m_torus.DataSource.SetValue("off", 100 - value);
    }
	
}

/*
 * Shows a percentage as text fields plus a two-slice ring: "on" covers the percentage and "off"
 * the rest. The materials come from the data's style, and the ring is rebuilt from scratch on each
 * call.
 */
using UnityEngine;
using ChartAndGraph;

public class BSStatUIChart_pourcentageCircle : BSStatUIChart 
{
    public const string VIEW_TYPE = "pourcentage_circle";

    public BSText m_title;
    public BSText m_value;
    public BSText m_divider;
    public BSText m_pourcentage;

    public CanvasPieChart m_torus;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE; 
    }

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData_pourcentageCircle data = __data as BSStatsChartData_pourcentageCircle; ;
        m_title.setText(data.getTitle(), false);
        m_value.setText(data.getValueToStr(), false);
        m_divider.setText("/ " + data.getDividerToStr(), false);
        m_pourcentage.setText(data.getPourcentageToStr() + "%", false);

        //Analyze aspect
        BSStatUIChartMaterialConfiguration config = BSStatUIChartMaterials.Find(data.getStyle());
        float pourcentage = data.getPourcentage();

        //Update
        m_torus.DataSource.Clear();
        m_torus.DataSource.AddCategory("on", config.m_pourcentageCircleOn);
        m_torus.DataSource.AddCategory("off", config.m_pourcentageCircleOff);
        m_torus.DataSource.SetValue("on", pourcentage);
        // The two slices always sum to 100, so the data's percentage is expected on a 0 to 100
        // scale. For example, 30 gives on = 30 and off = 70.
        m_torus.DataSource.SetValue("off", 100-pourcentage);
    }
	
}

/*
 * Shows a value chart as a single title line and the value's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatUIChart_value : BSStatUIChart
{
    public const string VIEW_TYPE = "value";
    public BSText m_title;
    public BSText m_value;
        
    public override string getType()
    {
        return VIEW_TYPE;
    }

    protected override void initContent()
    {
        BSStatsChartData_value data = __data as BSStatsChartData_value;

        m_title.setText(data.getTitle());
        m_value.setText(data.getValueToStr());
    }
        
}

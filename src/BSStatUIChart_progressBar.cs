/*
 * Horizontal progress bar driven by the float overload of setData. The value moves the bar's right
 * anchor to that fraction of its parent, so 0.25 ends it a quarter of the way across, and the bar
 * gets the first style's gradient material.
 */
using UnityEngine;
using ChartAndGraph;

public class BSStatUIChart_progressBar : BSStatUIChart
{
    public const string VIEW_TYPE = "progress";

    public RectTransform m_bar;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE;
    }

    //===============================================================================================
    protected override void initContent()
    {
        //Update
        m_bar.anchorMax = new Vector2(__dataFloat, 1);//Change progress value

        //Material
        m_bar.GetComponent<UnityEngine.UI.Image>().material = getStyleConfig().m_progressGradient;//Set style to background
    }
}

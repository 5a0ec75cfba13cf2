using UnityEngine;
using ChartAndGraph;

/// <summary>
/// Split bar with left and right parts that meet at the float position, each using its own style.
/// </summary>
public class BSStatUIChart_progressBarVS : BSStatUIChart 
{
    public const string VIEW_TYPE = "progress_vs";

    public RectTransform m_left;
    public RectTransform m_right;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE;
    }

    //===============================================================================================
    protected override void initContent()
    {
        //Update left
        m_left.anchorMax = new Vector2(__dataFloat, 1);//Change progress value

        //Material
        m_left.GetComponent<UnityEngine.UI.Image>().material = getStyleConfig(0).m_progressGradient;//Set style to background

        //Update right
        m_right.anchorMin = new Vector2(__dataFloat, 0);//Change progress value

        //Material
        m_right.GetComponent<UnityEngine.UI.Image>().material = getStyleConfig(1).m_progressGradient;//Set style to background
    }
}

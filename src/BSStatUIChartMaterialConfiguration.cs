/*
 * Holds one colour style's materials and prefabs for every chart kind, keyed by m_style. The
 * static helpers map a style index to a "jersey_" colour name.
 */
using UnityEngine;

public class BSStatUIChartMaterialConfiguration : MonoBehaviour 
{
    public enum Style
    {
        none = 0,
        green,
        blue,
        red,
        yellow,
        white,
        black,
        pink,
        orange,
        teal,
        gold,
        grey
    }

    //List seen in stats editor
    public Style m_style;


    public Material m_pourcentageCircleOn;
    public Material m_pourcentageCircleOff;

    public Material[] m_pie;

    public Material m_graphLine;
    public ChartAndGraph.PathGenerator m_graphLinePrefab;
    public Material m_graphPoint;
    public GameObject m_graphPointPrefab;
    public Material m_graphFill;

    public Material m_progressGradient;
    public Material m_progressGradientVertical;


    //===============================================================================================
    public static Style[] GetAllStyles()
    {
        // The list leaves out none, so index 0 is green and the list has eleven entries.
        Style[] styles = { Style.green, Style.blue, Style.red, Style.yellow, Style.white, Style.black, Style.pink, Style.orange, Style.teal, Style.gold, Style.grey };
        return styles;
    }

    //===============================================================================================
    public static string GetColorNameAt(int _index)
    {
        Style[] styles = GetAllStyles();
        // Index 0 gives "jersey_green" and index 10 gives "jersey_grey". Negative or larger
        // indices return an empty string.
        if (_index >= 0 && _index < styles.Length)
        {
            return "jersey_" + styles[_index].ToString();
        }
        return "";
    }
}

/*
 * Sizes a bar by setting its anchorMax along the bar's axis to a value clamped to 0–1, and, when a
 * style is given, sets the matching gradient material.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_barLine : MonoBehaviour
{
    public bool m_isVertical = true;
    public RectTransform m_progressBar;

    public void setContent(float _valueNormalized, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.none)
    {
        if (m_isVertical)
        {
            // Clamping makes out-of-range values safe to pass: 1.3 fills the bar and -0.2 empties
            // it.
            m_progressBar.anchorMax = new Vector2(1f, Mathf.Clamp01(_valueNormalized));
        }
        else
        {
            m_progressBar.anchorMax = new Vector2(Mathf.Clamp01(_valueNormalized), 1f);
        }

        // Style.none leaves the current material in place. Otherwise the vertical or the
        // horizontal gradient is chosen to match the bar's direction.
        if (_style != BSStatUIChartMaterialConfiguration.Style.none)
        {
            BSStatUIChartMaterialConfiguration mat = BSStatUIChartMaterials.Find(_style);
            m_progressBar.GetComponent<Image>().material = m_isVertical ? mat.m_progressGradientVertical : mat.m_progressGradient;
        }
    }
}

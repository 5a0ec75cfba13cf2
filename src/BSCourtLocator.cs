using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Specific set of buttons that define a separate image each one.
/// The navigation is based on image colors defining a separate button
/// each different color.
/// </summary>
public class BSCourtLocator : MonoBehaviour {
    /// <summary>Define the parent court type.</summary>
    public BSSports.CourtLocation m_courtType;

    /// <summary>Set of areas containing the locator.</summary>
    public BSCourtLocationAreaButton[] m_areas;

    //--------------------------------------------------------------------------
    /// <summary>Define the selection event.</summary>
    public void setCallback(System.Action<string, int, int, bool> _callback) {
        // m_areas must be assigned; a null array throws here and in the other loops.
        for (int i = 0; i < m_areas.Length; i++) {
            m_areas[i].setCallback(_callback);
        }
    }

    /// <summary>Hide all areas.</summary>
    public void hideAllAreas() {
        for (int i = 0; i < m_areas.Length; i++) {
            m_areas[i].showArea(false);
        }
    }

    /// <summary>Select a specific area.</summary>
    public void selectArea(string _code="") {
        for (int i = 0; i < m_areas.Length; i++) {
            m_areas[i].setSelected(_code);
        }
    }

    /// <summary>Convert an image position to UI coordinates.</summary>
    public Vector2 convertImgToUI(int _x, int _y) {
        if (m_areas.Length > 0) {
            // All areas are assumed to share the same sprite size, so the first one converts for
            // all.
            return m_areas[0].convertImgToUI(_x, _y);
        }
        // With no areas, points are put at the origin.
        return Vector2.zero;
    }

    /// <summary>Get all the area codes.</summary>
    public List<string> getAreaCodes() {
        List<string> out_codes = new List<string>();
        for (int i = 0; i < m_areas.Length; i++) {
            out_codes.Add(m_areas[i].m_areaCode);
        }
        return out_codes;
    }

    /// <summary>Search an area by its code.</summary>
    public BSCourtLocationAreaButton findArea(string _code) {
        for (int i = 0; i < m_areas.Length; i++) {
            if (m_areas[i].m_areaCode == _code) {
                return m_areas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Display all the areas given a creation index.
    /// </summary>
    public void displayAreas(List<string> _areas, List<int> _value1, List<int> _value2, Dictionary<float, Color> _thresholds) {
        // The three lists are indexed together and must have the same length; unknown codes are
        // skipped.
        for (int i = 0; i < _areas.Count; i++) {
            BSCourtLocationAreaButton btn = this.findArea(_areas[i]);
            if (btn != null) {
                btn.displayArea(_value1[i], _value2[i], _thresholds);
            }
        }
    }
}

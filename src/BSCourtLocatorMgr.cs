using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Manages a number of locators types in one component.
/// </summary>
public class BSCourtLocatorMgr : MonoBehaviour {
    public GameObject m_pointsRoot;

    //--------------------------------------------------------------------------
    protected BSCourtLocator __activeLocator = null;

    /// <summary>Set an active selected locator.</summary>
    public bool selectCourt(BSSports.CourtLocation _courtType) {
        // The lookup also turns on the match and turns off every other locator.
        __activeLocator = this.findLocator(_courtType);
        if (__activeLocator != null) {
            // Clears any earlier area selection on the newly active locator.
            __activeLocator.selectArea();
        }
        // False means no child locator matches the court type, and later calls do nothing.
        return __activeLocator != null;
    }

    /// <summary>Define the callback from the selected court.</summary>
    public void setClickCallback(System.Action<string, int, int, bool> _callback) {
        // Must be called after selectCourt, because only the active locator gets the callback.
        if (__activeLocator != null) {
            __activeLocator.setCallback(_callback);
        }
    }

    /// <summary>Select an area on the locator.</summary>
    public void selectArea(string _code="") {
        if (__activeLocator != null) {
            __activeLocator.selectArea(_code);
        }
    }

    /// <summary>Find a locator by its court type.</summary>
    protected BSCourtLocator findLocator(BSSports.CourtLocation _courtType) {
        BSCourtLocator outLocator = null;
        BSCourtLocator[] locators = this.GetComponentsInChildren<BSCourtLocator>(true);
        for (int i = 0; i < locators.Length; i++) {
            // Only the first matching locator is kept; later duplicates of the same type are
            // deactivated.
            if (locators[i].m_courtType == _courtType && outLocator == null) {
                outLocator = locators[i];
                outLocator.gameObject.SetActive(true);
            } else {
                locators[i].gameObject.SetActive(false);
            }
        }
        return outLocator;
    }

    /// <summary>Remove all points on the court.</summary>
    public void removeAllPoints() {
        ISUnityUtils.DestroyChildren(m_pointsRoot);
    }

    /// <summary>Add a point to the court.</summary>
    public void addPoint(int _x, int _y, bool _shotMade=false) {
        // Points need the active locator to convert coordinates, so nothing is added without one.
        if (__activeLocator == null) return;
        GameObject point = ISUIController.Instance.createGameObject(
            BSCourtLocatorPoint.PREFAB_NAME,
            ISUIController.PrefabType.Widget,
            m_pointsRoot
        );
        if (point != null) {
            // Change location.
            Vector2 parentPosition = __activeLocator.convertImgToUI(_x, _y);
            // The point's position comes from the first area of the active locator, in texture
            // pixels converted to UI units.
            point.GetComponent<RectTransform>().anchoredPosition = parentPosition;
            point.GetComponent<BSCourtLocatorPoint>().setShotMade(_shotMade);
        }
    }

    /// <summary>
    /// Display all the shots recorded for a player.
    /// </summary>
    public void displayShotLocations(List<string> _shots) {
        this.removeAllPoints();
        this.hideAllAreas();

        int area = 0;
        int x = 0;
        int y = 0;
        bool made = false;
        for (int i = 0; i < _shots.Count; i++) {
            // Badly formed entries, missing area, x or y, are skipped quietly.
            if (ExtractShotInformation(_shots[i], ref area, ref x, ref y, ref made)) {
                this.addPoint(x, y, made);
            }
        }
    }

    /// <summary>Hide all visible areas.</summary>
    public void hideAllAreas() {
        if (__activeLocator != null) {
            __activeLocator.hideAllAreas();
        }
    }

    /// <summary>
    /// Display all the area shoot marks.
    /// Uses a generic object to define a list of locations recorded.
    /// Uses area and x, y values + a made indicator.
    /// </summary>
    public void displayShotAreas(List<string> _shots, bool _useHeatMap=false) {
        this.removeAllPoints();

        // Points are cleared even when no locator is active; areas are left alone then.
        if (__activeLocator == null) return;

        // Create maps of visible court areas.
        List<string> areas = __activeLocator.getAreaCodes();
        List<int> value1 = null;
        List<int> value2 = null;
        Dictionary<string, int> areaIndex = null;
        // In heat map mode every area's denominator is the total shot count, so value1/value2 is
        // that area's share of all shots.
        int value2Default = (_useHeatMap ? _shots.Count : 0);
        InitAreaMaps(areas, ref areaIndex, ref value1, ref value2, value2Default);

        int area = 0;
        int x = 0;
        int y = 0;
        bool made = false;
        for (int i = 0; i < _shots.Count; i++) {
            // For every shot, find the area.
            if(ExtractShotInformation(_shots[i], ref area, ref x, ref y, ref made)) {
                // Shots whose area code is not on this locator are ignored.
                if (areaIndex.ContainsKey(area.ToString())) {
                    int index = areaIndex[area.ToString()];
                    // Use simulation of percentage in heat map mode.
                    if (_useHeatMap) {
                        value1[index]++;                        
                    }
                    // Use a percentage of accomplished.
                    else {
                        // In success mode value2 counts attempts and value1 counts made shots,
                        // both per area.
                        value2[index]++;    // Attempts.
                        if (made) {
                            value1[index]++;       // Made shots.
                        }
                    }
                }
            }
        }

        // Empty void values permorming a filter (no need of having a filter as analytic objects doesn't store empty values).
        if (_useHeatMap) {
            // Zeroing the denominator makes displayArea hide areas with no shots in heat map mode.
            for (int i = 0; i < areas.Count; i++) {
                if (value1[i] == 0) {
                    value2[i] = 0;
                }
            }
        }

        // Gradient heat map only used in Heat Map mode.
        Dictionary<float, Color> thresholds = new Dictionary<float, Color>();
        if (_useHeatMap) {
            // Keys must stay in ascending order, since displayArea picks the first key at or above
            // the ratio.
            thresholds.Add(0.1f, ISUnityUtils.ColorFromRGB(0, 0, 0, 255));
            thresholds.Add(0.2f, ISUnityUtils.ColorFromRGB(0, 18, 18, 255));
            thresholds.Add(0.3f, ISUnityUtils.ColorFromRGB(0, 37, 37, 255));
            thresholds.Add(0.4f, ISUnityUtils.ColorFromRGB(0, 56, 56, 255));
            thresholds.Add(0.5f, ISUnityUtils.ColorFromRGB(0, 74, 74, 255));
            thresholds.Add(0.6f, ISUnityUtils.ColorFromRGB(0, 93, 93, 255));
            thresholds.Add(0.7f, ISUnityUtils.ColorFromRGB(0, 112, 112, 255));
            thresholds.Add(0.8f, ISUnityUtils.ColorFromRGB(0, 130, 130, 255));
            thresholds.Add(0.9f, ISUnityUtils.ColorFromRGB(0, 149, 149, 255));
            thresholds.Add(1f, ISUnityUtils.ColorFromRGB(0, 168, 168, 255));
        } else {
            // Rates up to 10%, up to 30% and up to 100% each get their own colour.
            thresholds.Add(0.10f, ISUnityUtils.ColorFromRGB(168, 21, 0, 255));
            thresholds.Add(0.30f, ISUnityUtils.ColorFromRGB(255, 204, 0, 255));
            thresholds.Add(1f, ISUnityUtils.ColorFromRGB(34, 169, 0, 255));
        }

        // Request update on UI areas.
        __activeLocator.displayAreas(areas, value1, value2, thresholds);
    }

    /// <summary>Initialize values for shooting areas using maps.</summary>
    public static void InitAreaMaps(List<string> _areas, ref Dictionary<string, int> _areaIndex, ref List<int> _value1, ref List<int> _value2, int _value2Default=0) {
        // New lists are always built, so earlier contents passed by ref are dropped.
        _value1 = new List<int>();
        _value2 = new List<int>();
        _areaIndex = new Dictionary<string, int>();

        for (int i = 0; i < _areas.Count; i++) {
            _value1.Add(0);
            _value2.Add(_value2Default);
            // Duplicate area codes make Dictionary.Add throw.
            _areaIndex.Add(_areas[i], i);
        }
    }

    /// <summary>
    /// Parses "area_x_y_made", for example "3_120_45_1" gives area 3, x 120, y 45, made.
    /// </summary>
    public static bool ExtractShotInformation(string _info, ref int _area, ref int _x, ref int _y, ref bool _made) {
        _area = -1;
        _x = -1;
        _y = -1;
        // Outputs are reset first, so a failed parse never leaves values from the last shot.
        _made = false;

        string[] info = _info.Split(new char[]{ '_' });
        if (info.Length >= 1) {
            _area = ISString.ParseInt(info[0], -1, false);
        }
        if (info.Length >= 2) {
            _x = ISString.ParseInt(info[1], -1, false);
        }
        if (info.Length >= 3) {
            _y = ISString.ParseInt(info[2], -1, false);
        }
        if (info.Length >= 4) {
            // Only exactly 1 means made; a missing or unparsable flag counts as a miss.
            _made = ISString.ParseInt(info[3], -1, false) == 1;
        }

        // -1 marks a failed parse, so a real value of -1 is also rejected.
        return _area != -1 && _x != -1 && _y != -1;
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Specific set of buttons that define a separate image each one.
/// The navigation is based on image colors defining a separate button
/// each different color.
/// </summary>
public class BSCourtLocationAreaButton : MonoBehaviour, IPointerClickHandler {
    /// <summary>Identify the area.</summary>
    public string m_areaCode = "";

    /// <summary>Components.</summary>
    public BSImg m_img;
    public GameObject m_texts;
    public BSText m_value;
    public BSText m_percentage;

    /// <summary>Colors of the button.</summary>
    public string m_defaultColor = "court_area_default_1";
    public string m_selectedColor = "court_area_selected";

    // Callback when the area is clicked.
    protected System.Action<string, int, int, bool> __callback;

    //--------------------------------------------------------------------------

    /// <summary>Define the selection event.</summary>
    public void setCallback(System.Action<string, int, int, bool> _callback) {
        __callback = _callback;
    }

    /// <summary>Change the background color to the selected one.</summary>
    public void setSelected(string _areaCode="") {
        // The default empty code marks every area unselected unless an area's code is itself
        // empty.
        string color = m_areaCode == _areaCode ? m_selectedColor : m_defaultColor;
        m_img.setColor(color);

        if (m_texts != null) {
            // Selecting hides the count and percentage texts that displayArea shows.
            m_texts.SetActive(false);
        }
    }

    /// <summary>Show / hide the area.</summary>
    public void showArea(bool _show) {
        this.gameObject.SetActive(_show);
    }

    /// <summary>Display a ratio of a value that overlaps.</summary>
    public void displayArea(int _value1, int _value2, Dictionary<float, Color> _thresholds) {
        // An area with no attempts is hidden, which also avoids dividing by zero.
        if (_value2 == 0) {
            showArea(false);
            return;
        }

        showArea(true);
        // Example: 3 made of 12 gives 0.25, shown as "3/12" and "25%".
        float ratio = (float)_value1 / (float)_value2;
        Color color = Color.white;

        // Thresholds are read in insertion order, so callers must add keys ascending; the first
        // key at or above the ratio wins.
        foreach (KeyValuePair<float, Color> kVp in _thresholds) {
            if (ratio <= kVp.Key) {
                // A ratio above every key stays white.
                color = kVp.Value;
                break;
            }
        }

        this.displayArea(_value1.ToString() + "/" + _value2.ToString(),
                    (ratio * 100f).ToString("0.#") + "%",
                    color);
    }

    /// <summary>Display an area.</summary>
    public void displayArea(string _values, string _percentage, Color _color) {
        if (m_texts != null) {
            m_texts.SetActive(true);
        }

        if (m_value != null) {
            m_value.setText(_values, false);
        }

        if (m_percentage != null) {
            m_percentage.setText(_percentage, false);
        }

        if (m_img != null) {
            m_img.setColor(_color);
        }
    }

    /// <summary>Convert coordinates from image to UI.</summary>
    public Vector2 convertImgToUI(float _x, float _y) {
        RectTransform parentRT = this.GetComponent<RectTransform>();
        // Image coordinates come from the sprite's texture rect, and the court height is scaled to
        // keep that aspect ratio.
        Rect rect = m_img.sprite.textureRect;
        float parentWidth = parentRT.rect.width;
        float parentHeight = rect.height * parentWidth / rect.width;

        // Middle of the image.
        _x = _x - (rect.width / 2f);

        // From down to up.
        _y = _y - rect.height;
        // Example: a 400 px wide texture in a 200-unit rect scales x and y by 0.5.
        _x = _x * (parentWidth / rect.width);
        _y = _y * (parentHeight / rect.height);
        // Offsets the scaled value from half the rect height, so the result is an anchored
        // position for points.
        _y = parentRT.rect.height / 2f + _y;

        return new Vector2(_x, _y);
    }

    /// <summary>
    /// Detect click.
    /// </summary>
    public void OnPointerClick(PointerEventData _event) {
        RectTransform parentRT = this.GetComponent<RectTransform>();
        Vector2 point;
        // The local point has its origin at the pivot; the range check below assumes the image
        // runs from y 0 down to -parentHeight.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRT, _event.pressPosition, _event.pressEventCamera, out point);
        Sprite sprite = m_img.sprite;
        Rect rect = sprite.textureRect;
        float parentWidth = parentRT.rect.width;
        float parentHeight = rect.height * parentWidth / rect.width;

        // Check coordinates out of the image.
        float bottom = 0f;
        float top = -parentHeight;
        bool catched = false;
        if (point.y <= bottom && point.y >= top) {
            // Converts back from UI units to texture pixels, the reverse of convertImgToUI.
            float x = point.x * (rect.width / parentWidth);
            float y = point.y * (rect.height / parentHeight);

            // Middle of the image.
            x = rect.width / 2f + x;

            // From up to down.
            y = rect.height - -y;

            // Check alpha value of the selected pixel.
            try {
                int xPixel = Mathf.RoundToInt(x);
                int yPixel = Mathf.RoundToInt(y);
                // Only opaque pixels count as a hit, so overlapping areas split clicks by their
                // painted shape.
                if (sprite.texture.GetPixel(xPixel, yPixel).a > 0) {
                    if (__callback != null) {
                        __callback(m_areaCode, xPixel, yPixel, true);
                        catched = true;
                    }
                }
            } catch {}
        }

        // Nothing inside this button (or an invalid pixel was selected).
        if (!catched) {
            if (base.transform.parent != null) {
                // Search the stored index of this locator.
                BSCourtLocationAreaButton[] locators = base.transform.parent.GetComponentsInChildren<BSCourtLocationAreaButton>();
                int i = -1;
                // First find the index of this locator inside siblings
                for (int j = locators.Length - 1; j >= 0; j--) {
                    if (locators[j] == this) {
                        i = j;
                        break;
                    }
                }
                i--;    // Next positon is the order would be before this locator.
                
                // Check if the next button has defined the pixel as selected.
                if (i >= 0) {
                    // Each hop moves one index lower, so the chain ends at index 0.
                    locators[i].OnPointerClick(_event);
                }
            }
        }
    }
}

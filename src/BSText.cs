using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replacement of Text class that manages style and localization.
/// It changes the color of text given a style (thanks to ISStylesheet)
/// and it translate the text to current localization language.
/// </summary>
public class BSText: Text {
    public bool m_upperCase = false;
    public string m_trCode = "";
    public string m_style = "";
    public bool m_isUnderline = false;

    /// <summary>
    /// Zero or -1 turns truncation off in setTextRaw; only positive values limit the length.
    /// </summary>
    public int m_maxSize = -1;
    /// <summary>
    /// Holds the code or text before localization, so getLastText returns the key rather than the
    /// translated string.
    /// </summary>
    protected string __lastText = "";
    protected BSText __underline = null;   //!< Store the instance of the underline sub-component.
    //--------------------------------------------------------------------------

    /// <summary>Empty text.</summary>
    public void empty() {
        text = "";
    }

    /// <summary>Set translated text but replacing value.</summary>
    public void setTextAndReplace(string _txtCode, int _value, string _delimiter="%v") {
        this.setTextAndReplace(_txtCode, _value.ToString(), _delimiter);
    }

    /// <summary>Set translated text but replacing value.</summary>
    public void setTextAndReplace(string _txtCode, string _value, string _delimiter="%v") {
        string txt = ISLocalization.LocalizeAndReplace(_txtCode, _value, _delimiter);
        this.setTextRaw(txt);
    }

    /// <summary>Set text before an existing one, apply max length.</summary>
    public void prepend(string _txt, bool _localize=true, int _maxSize=-1) {
        // Localize the content.
        if (_localize) {
            _txt = ISLocalization.Localize(_txt);
        }

        // The new text goes on its own line above the existing content.
        this.text = _txt + "\n" + this.text;

        // Unlike m_maxSize, this limit cuts without an ellipsis and can split the newline.
        if (_maxSize != -1 && this.text.Length > _maxSize) {
            this.text = this.text.Substring(0, _maxSize);
        }
    }

    /// <summary>Set text (int).</summary>
    public void setText(int _value) {
        setText(_value.ToString(), false);
    }

    /// <summary>Set the translated text.</summary>
    public void setText(string _txt, bool _localize = true) {
        // Recorded before localizing so the original code can be read back later.
        __lastText = _txt;

        // Localize the content.
        if (_localize) {
            _txt = ISLocalization.Localize(_txt);
        }

        setTextRaw(_txt);
    }

    /// <summary>Set the text as a list.</summary>
    public void setText(List<string> _texts, string _separator=", ") {
        string txt = ISString.Serialize(_texts, _separator, false);
        this.setText(txt, false);
    }

    /// <summary>Get the last text set.</summary>
    public string getLastText() {
        return __lastText;
    }

    /// <summary>Get the height of the Text.</summary>
    public float getHeight() {
        return GetComponent<RectTransform>().rect.height;
    }

    // STATUS
    //--------------------------------------------------------------------------
    /// <summary>Set the final text applying upper case and max size.</summary>
    protected void setTextRaw(string _txt) {
        // Upper case string.
        if (m_upperCase) {
            // Upper-casing runs before truncation, so the length check sees the final characters.
            _txt = _txt.ToUpper();
        }

        // With m_maxSize 10 and a 15-char text, the result is the first 7 chars plus "...".
        if (m_maxSize > 0 && _txt.Length > m_maxSize) {
            string extension = "...";
            // When the limit is 3 or less there is no room for "...", so the text is cut hard.
            if (m_maxSize <= extension.Length) {
                _txt = _txt.Substring(0, m_maxSize);
            } else {
                _txt = _txt.Substring(0, m_maxSize - extension.Length) + extension;
            }
        }

        text = _txt;

        // Manage underline.
        manageUnderline();
    }

    /// <summary>Show / hide the internal underline.</summary>
    protected void manageUnderline() {
        // Skipped in the editor so no underline copies get instantiated into edit-mode scenes.
        if (!Application.isPlaying) {
            return;
        }

        // Hide underline.
        if (!m_isUnderline) {
            if (__underline != null) {
                GameObject.Destroy(__underline.gameObject);
                __underline = null;
            }
        }
        // Show underline.
        else {
            // Create a copy of the object.
            if (__underline == null) {
                // The whole object is cloned under itself so the underline shares font, size and
                // alignment.
                GameObject goCopy = GameObject.Instantiate(gameObject, transform);
                __underline = goCopy.GetComponent<BSText>();
                if (__underline != null) {
                    // Clearing the flag on the copy stops it from spawning its own underline
                    // recursively.
                    __underline.m_isUnderline = false;
                    __underline.m_trCode = "";
                } else {
                    Debug.LogError("ERROR");
                }
            }

            // The underline is shortened by about a seventh, since underscores are wider than
            // average glyphs; 14 chars give 12.
            int txtLength = text.Length - Mathf.RoundToInt(text.Length / 7f);
            // Beyond 30 chars another seventh is removed: 35 chars give 35 - 5 - 5 = 25
            // underscores.
            if (text.Length > 30) {
                txtLength -= Mathf.RoundToInt(text.Length / 7f);
            }
            string textUnderline = new string('_', txtLength);
            __underline.setText(textUnderline, false);
        }
    }

    // STYLE
    //--------------------------------------------------------------------------
    /// <summary>Assign a color giving a style name.</summary>
    public void setStyle(string _style) {
        // Null or empty styles are ignored, so the current colour and m_style stay unchanged.
        if (string.IsNullOrEmpty(_style)) return;

        m_style = _style;
        this.color = ISStylesheet.GetColor(_style);
    }

    //--------------------------------------------------------------------------
    // COMPONENT METHODS
    //--------------------------------------------------------------------------
    /// <summary>Assign style on start if it's defined.</summary>
    protected override void Start() {
        // Set style (unless the color has been overriden by script).
        if (!string.IsNullOrEmpty(m_style)) {
            // Runs only when a style is set in the inspector, so a colour set in the editor is
            // kept otherwise.
            this.setStyle(m_style);
        }

        // Localize the text.
        if (!string.IsNullOrEmpty(m_trCode)) {
            // A translation code set in the inspector replaces any text the component was
            // serialized with.
            this.setText(m_trCode);
        }
    }
}

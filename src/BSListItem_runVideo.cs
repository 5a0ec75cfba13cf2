/*
 * List row for one run video file. init stores the file name as the row id, and
 * setInfoFromFilename derives the labels from the underscore-separated parts of that name: a
 * jersey color tinting the rashguard image, a run number and a camera. The view drives setActive
 * with the selected id. Subclasses can override init to pass extra event and heat text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class BSListItem_runVideo : BSListItem
{
    public const string PREFAB_NAME = "list_item_runvideo";

    public BSImg m_rashguard;
    public BSText m_name;
    public BSText m_camera;

    protected string __id;

    public override void setItem<T>(T _object)
    { }

    public override BSObject getItem()
    {
        return null;
    }

    /// <summary>
    /// Only an exact string match with __id is highlighted; every other row gets the page
    /// background.
    /// </summary>
    public void setActive(string _id)
    {
        string _style = "bg_page";
        if (_id == __id)
        {
            _style = "status_running";
        }

        m_background.color = ISStylesheet.GetColor(_style);
    }

    public virtual void init(string _id)
    {
        __id = _id;

        // The whole id is parsed, extension included. Event and heat stay empty, so the name gets
        // no prefix.
        setInfoFromFilename(__id);
    }

    protected void setInfoFromFilename(string _file, string _event="", string _heat="")
    {
        // Only ".mp4" is removed before splitting, so any other extension stays in the last part.
        string[] _split = _file.Replace(".mp4", "").Split('_');

        string _color = "";
        string _run = "";
        string _camera = "";
        string _name = "";

        // Fewer than three parts: no color and no camera. The row reads "Other" with the caption
        // "Camera " followed by nothing.
        if (_split.Length < 3)
        {
            _name = "Other";
            _camera = "";
        }
        else if (_split.Length == 3)
        {
            // Exactly three parts: the third is the camera and no color is shown.
            _name = "Other";
            _camera = _split[2];
        }
        else
        { 
            // Four or more parts: the last three are read as color, run and camera. Example:
            // "a_b_red_5_2.mp4" splits into five parts, which gives offset 1, color "red", run
            // "5", camera "2" and the name "Run #5".
            int _reverseIndex = _split.Length - 4;
            if(_reverseIndex < 0)
            {
                _reverseIndex = 0;
            }

            _color = _split[_reverseIndex + 1];
            _run = _split[_reverseIndex + 2];
            _camera = _split[_reverseIndex + 3];
            _name = "Run #" + _run;

            // The prefix is added only when both event and heat are non-empty.
            if (!string.IsNullOrEmpty(_event) && !string.IsNullOrEmpty(_heat))
            {
                _name = _event + " / " + _heat + " / " + _name;
            }
        }

        // An empty color hides the rashguard image. Otherwise the image is shown and tinted with
        // the formatted jersey color.
        if (string.IsNullOrEmpty(_color))
        {
            m_rashguard.gameObject.SetActive(false);
        }
        else
        {
            m_rashguard.gameObject.SetActive(true);
            m_rashguard.setColor(BSDelegationRules.FormatJerseyColor(_color));
        }

        m_name.setText(_name, false);
        m_camera.setText("Camera " + _camera, false);
    }
}

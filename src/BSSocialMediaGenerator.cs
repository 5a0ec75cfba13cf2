/*
 * Fills a social-media image layout from a stats data request. generate turns the type name into a
 * Type, writes the header and subtitles for that type, and then passes the same request and
 * response to every child screen. Each screen shows itself only if it matches the type. The
 * subtitles come from the filters in the request's first entry, and a profile image, when one is
 * shown, pushes the title block to the right.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSSocialMediaGenerator : MonoBehaviour
{
    /// <summary>
    /// These member names are the exact strings that generate accepts.
    /// </summary>
    public enum Type
    {
        stats_summary,
        stats_multi_heatwin,
        stats_multi_rivalry,
    }

    public BSText m_headerTitle;
    public BSImg m_profileImg;
    public RectTransform m_title;
    public BSText m_titleMain;
    public BSText m_titleSub1;
    public BSText m_titleSub2;
    public BSImg m_organizerImg;
    public BSSocialMediaScreen[] m_screens;

    /// <summary>
    /// If _type does not parse, the heat-win layout is used. The title is set before the screens
    /// are filled, and every screen is visited so that the screens that do not match get hidden.
    /// </summary>
    public void generate(string _type, BSDataRequest _request, BSDataRequestResponse _data)
    {
        Type type = StringToType(_type);

        if(type == Type.stats_summary)
        {
            initTitle_stats_summary(_request, _data);
        }
        else if(type == Type.stats_multi_rivalry)
        {
            initTitle_stats_multi_rivalry(_request, _data);
        }
        else if (type == Type.stats_multi_heatwin)
        {
            initTitle_stats_multi_heatWin(_request, _data);
        }

        for(int i = 0; i < m_screens.Length; i++)
        {
            m_screens[i].initContent(type, _request, _data);
        }
    }

    /// <summary>
    /// _sub2 and the ids are optional. An empty _profileId hides the profile image.
    /// </summary>
    protected void setTitle(string _header, string _main, string _sub1, string _sub2 = "", string _profileId = "", string _organizerId = "")
    {
        m_headerTitle.setText(_header, true);
        showProfileImage(_profileId);
        m_titleMain.setText(_main, true);
        m_titleSub1.setText(_sub1, true);
        m_titleSub2.setText(_sub2, true);
    }

    /// <summary>
    /// When an image is shown, the title is moved right by the image's width, so the two do not
    /// overlap. Otherwise it goes back to x = 0.
    /// </summary>
    protected void showProfileImage(string _id)
    {
        float addToX = 0f;
        if (!string.IsNullOrEmpty(_id))
        {
            m_profileImg.gameObject.SetActive(true);
            m_profileImg.loadFromS3(_id, BSImg.S3Image.profile, BSImg.S3Entity.user);
            addToX = m_profileImg.rectTransform.rect.width;
        }
        else
        {
            m_profileImg.gameObject.SetActive(false);
        }

        Debug.LogError("X = " + addToX);

        m_title.anchoredPosition3D = new Vector3(addToX, 0f, 0f);
    }

    /// <summary>
    /// Reads the organizer, time and division filters from the request's first entry. If there is
    /// no entry, the ref values keep what the caller passed in.
    /// </summary>
    protected void getSubTitle(BSDataRequest _request, ref string _sub1, ref string _sub2, ref string _orgId)
    {
        BSDataRequestEntry entry = _request.getEntryAt(0);
        if (entry != null)
        {
            string organizer = entry.getField("organizer");
            string year = entry.getField("time");
            string division = entry.getField("division");

            Debug.LogError("Organizer = " + organizer + ", year = " + year + " division = " + division);

            _sub2 = "ALL DIVISIONS";
            // The value "all" means no filter. Any other value has its first two characters
            // removed before use, so it must be at least two characters long.
            if (division != "all")
            {
                _sub2 = BSApp.GetDivisionFullName(division.Remove(0, 2));
            }

            string orgDisplay = "ALL ORGANIZERS";
            string yearDisplay = "ALL TIME";
            if (organizer != "all")
            {
                organizer = organizer.Remove(0, 2);
                // Two organizer keys map to fixed display names. Any other key is shown in upper
                // case.
                if (organizer == "selvenia")
                {
                    orgDisplay = "Coastal Wave League";
                }
                else if (organizer == "zalneto")
                {
                    orgDisplay = "RPT";
                }
                else
                {
                    orgDisplay = organizer.ToUpper();
                }
            }

            if (year != "all")
            {
                yearDisplay = year.Remove(0, 2);
            }

            _sub1 = orgDisplay + " / " + yearDisplay;
            // _orgId receives the organizer key with the two characters removed, or "all" when
            // there is no organizer filter.
            _orgId = organizer;
        }
    }

    protected void initTitle_stats_multi_heatWin(BSDataRequest _request, BSDataRequestResponse _data)
    {
        string sub1 = "";
        string sub2 = "";
        string orgId = "";
        getSubTitle(_request, ref sub1, ref sub2, ref orgId);

        setTitle("TOP 3 COMPETITORS", "TOP 3 HEAT WINS", sub1, sub2, "", orgId);
    }

    protected void initTitle_stats_multi_rivalry(BSDataRequest _request, BSDataRequestResponse _data)
    {
        string sub1 = "";
        string sub2 = "";
        string orgId = "";
        getSubTitle(_request, ref sub1, ref sub2, ref orgId);

        setTitle("RIVALRY REPORT", "COASTAL WAVE LEAGUE", sub1, sub2, "", orgId);
    }

    /// <summary>
    /// Without any stats data, this returns before the title is set, so the header keeps its
    /// previous text. The screens are still filled afterwards by generate.
    /// </summary>
    protected void initTitle_stats_summary(BSDataRequest _request, BSDataRequestResponse _data)
    {
        BSStatsData statData = _data.getStatsDataAt(0);

        if (statData == null)
        {
            return;
        }

        string userId = statData.getUserId();
        // The first stats entry's user supplies both the name shown in the title and the profile
        // image id.
        string userName = _data.getUserName(userId);

        string sub1 = "";
        string sub2 = "";
        string orgId = "";
        getSubTitle(_request, ref sub1, ref sub2, ref orgId);

        setTitle("ATHLETE WINNING RATE", userName, sub1, sub2, userId, orgId);
    }

    /// <summary>
    /// Enum.Parse throws on null and on names that are not members (it matches case by case), and
    /// the catch turns every such failure into the heat-win type.
    /// </summary>
    public static Type StringToType(string _value)
    {
        Type ret;

        try
        {
            ret = (Type)Enum.Parse(typeof(Type), _value);
        }
        catch
        {
            ret = Type.stats_multi_heatwin;
        }

        return ret;
    }
        
}

/*
 * A button for one team or player id. init splits the id on ':' to load the user's profile image,
 * fills name and number through BSPlayBuilder, and can show a highlight. A click returns the full
 * id.
 */
using System;
using UnityEngine;

public class BSPlayerButton : MonoBehaviour
{
    public const string PREFAB_NAME = "scoringwidget_item_playerbutton";

    public BSImg m_logo;
    public BSText m_number;
    public BSText m_name;
    public BSImg m_highlight;

    protected string __id; // team:XXX or player:XXX:YYY:ZZZ where XXX is the user id, YYY is the number and ZZZ is the position
    protected Action<string> __callback;

    public void init(string _id, Action<string> _callback, bool _highlight = false)
    {
        __id = _id;
        __callback = _callback;

        string[] infos = _id.Split(':');
        // Example: "team:abc" gives "abc"; an id without ':' gives "".
        string userId = infos.Length > 1 ? infos[1] : "";
        m_logo.loadFromS3(userId, BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, true);

        m_name.setText(BSPlayBuilder.GetPlayerName(_id));
        m_number.setText(BSPlayBuilder.GetPlayerNumberStr(_id));

        // The highlight image is optional on the prefab.
        if (m_highlight != null)
        {
            m_highlight.gameObject.SetActive(_highlight);
        }
    }

    public void onClick()
    {
        if (__callback != null)
        {
            __callback(__id);
        }
    }
}

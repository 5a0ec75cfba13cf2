/*
 * Fills one rider slot of a heat presentation from a heat participant: jersey colour, one-based
 * order and name. The country flag and profile picture are filled only when the participant has a
 * linked user. Every widget is optional and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatPresentationRider : MonoBehaviour
{
    public Image m_color;
    public BSText m_name;
    public BSGfxImg m_riderImage;
    public BSImgCountry m_flag;

    public string m_formatOrder = "";
    public BSText m_order;

    public void setRider(BSGfxDataHeatParticipant _rider)
    {
        setJerseyColor(_rider);

        if (m_order != null)
        {
            // The heat index is zero-based, so index 0 shows as 1, and with m_formatOrder "00" it
            // reads "01".
            m_order.setText((_rider.getIndexInHeat() + 1).ToString(m_formatOrder), false);
        }

        if (m_name != null)
        {
            m_name.setText(_rider.getName(), false);
        }

        BSGfxDataUser userRider = _rider.getUser();
        if (m_flag != null)
        {
            // The flag is hidden for participants without a user, and the country is set only when
            // a user exists.
            m_flag.gameObject.SetActive(userRider != null);
            if(userRider != null)
            {
                m_flag.setCountry(userRider.getCountryCode());
            }
        }

        if (m_riderImage != null)
        {
            if (userRider != null)
            {
                m_riderImage.loadImageFromGFX(userRider.getRealId(), BSImg.S3Entity.user, BSImg.S3Image.profile);
            }
            m_riderImage.gameObject.SetActive(userRider != null);
        }
    }

    protected void setJerseyColor(BSGfxDataHeatParticipant _rider)
    {
        if (m_color == null)
        {
            return;
        }

        string jerseyStyle = _rider.getColor();
        if (ISString.IsEmpty(jerseyStyle))
        {
            jerseyStyle = "gfx_stact_v2_gradient";
        }
        m_color.color = ISStylesheet.GetColor(jerseyStyle);


    }
}

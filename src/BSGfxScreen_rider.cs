/*
 * Shows one rider's profile: the rider chosen in options is looked up in the model, and a missing
 * age, hometown or social handle becomes "n/a". The values are bound to whichever widgets are
 * assigned, and a combined info line joins only the values that exist. The colour bar uses the
 * rider's participant colour from the active heat of area 1 and falls back to the default gradient
 * key.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_rider : BSGfxScreen
{
    public BSText m_riderName;
    public BSText m_riderInfo;
    public BSText m_riderAge;
    public BSText m_riderHometown;
    public BSText m_riderSocialIn;
    public BSImgCountry m_flag;
    public BSGfxImg m_profile;
    public BSImg m_color;

    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        list.Add(OPTION_RIDER);
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        string riderId = getOption_selectedRider();

        BSGfxDataUser riderInfo = _model.findRider(riderId);
        if (riderInfo == null)
        {
            Debug.LogError("No rider to display: " + riderId);
            return false;
        }

        int age = riderInfo.getAge();
        // An age of zero or less counts as unknown and is shown as "n/a".
        string ageStr = (age > 0) ? age.ToString() : "n/a";

        string hometown = riderInfo.getHometown();
        if (ISString.IsEmpty(hometown))
            hometown = "n/a";

        // A non-empty handle gets an "@" prefix, so "rider" becomes "@rider".
        string socialIn = riderInfo.getSocialIn();
        if (ISString.IsEmpty(socialIn))
            socialIn = "n/a";
        else
            socialIn = "@" + socialIn;

        /* Bind the data in the screen */
        if (m_riderName != null) m_riderName.setText(riderInfo.getName());
        if (m_riderAge != null) m_riderAge.setText(ageStr);
        if (m_riderHometown != null) m_riderHometown.setText(hometown);
        if (m_riderSocialIn != null) m_riderSocialIn.setText(socialIn);

        if (m_profile != null)
        {
            m_profile.preserveAspect = true;
            m_profile.loadImageFromGFX(riderInfo.getRealId(), BSImg.S3Entity.user, BSImg.S3Image.profile);
        }

        if (m_riderInfo != null)
        {
            // Parts are added in the order hometown, age, handle; with hometown "Town", no age and
            // handle "x", the line reads "Town, @x".
            List<string> info = new List<string>();

            if (hometown != "n/a")
                info.Add(hometown);

            if (ageStr != "n/a")
                info.Add(ageStr);

            if (socialIn != "n/a")
                info.Add(socialIn);

            string text = ISString.Serialize(info, ", ");
            m_riderInfo.setText(text);
        }

        if (m_flag != null)
            m_flag.setCountry(riderInfo.getCountryCode());

        if (m_color != null)
        {
            string color = "gfx_stact_v2_gradient";

            // The rider's colour is used only when they take part in the active heat of area 1;
            // otherwise, or when that participant's colour is empty, the default gradient key is
            // used.
            BSGfxDataHeatParticipant bsgfxDataHeatParticipant = _model.findParticipantFromRealIdInActiveHeat(riderInfo.getRealId(), 1);
            if (bsgfxDataHeatParticipant != null)
            {
                color = bsgfxDataHeatParticipant.getColor();
            }

            if (ISString.IsEmpty(color))
            {
                color = "gfx_stact_v2_gradient";
            }

            m_color.setColor(color);
        }

        return true;
    }
}

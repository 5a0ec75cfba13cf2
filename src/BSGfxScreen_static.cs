/*
 * Shows the competition logo and, when a background image is assigned, the custom file picked in
 * options. The result is the outcome of the background load, so a missing custom file makes
 * generation fail. A screen without a background always succeeds for a non-null model.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_static : BSGfxScreen
{
    public BSGfxImg m_logo;
    public BSGfxImg m_background;
    
    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        if (m_background != null)
        {
            list.Add(OPTION_CUSTOM_FILE);
        }
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        if (m_logo != null)
        {
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        bool loaded = true;
        if (m_background != null)
        {
            string fileName = getOption_selectedCustomFile();
            loaded = m_background.loadImageFromGFXCustom(fileName);
        }

        return loaded;
    }
}

/*
 * Fills a location screen with the competition logo, event name, spot and region from the model.
 * Each widget is optional and is skipped when unassigned, so the screen fails only when the model
 * is null.
 */
using UnityEngine;

public class BSGfxScreen_location : BSGfxScreen
{
    public BSText m_eventName;
    public BSText m_spot;
    public BSText m_region;

    public BSGfxImg m_logo;

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        if (m_logo != null)
        {
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        if(m_eventName != null) m_eventName.setText(_model.getName());
        if(m_spot != null) m_spot.setText(_model.getLocationSpot());
        if(m_region != null) m_region.setText(_model.getLocationRegion());

        return true;
    }
}

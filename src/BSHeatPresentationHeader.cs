/*
 * Fills a heat presentation header with the round and heat names, the event logo and name, and the
 * location. When a separate round field exists, the round goes there and is left out of the heat
 * name. Otherwise the round is built into the full heat name with the configured separator and
 * heat number format. When the model reports the location as invalid, the location texts are
 * blanked and the location block is hidden.
 */
using UnityEngine;

public class BSHeatPresentationHeader : MonoBehaviour 
{
    public BSText m_roundName;
    public BSText m_heatName;

    public BSGfxImg m_logoEvent;
    public BSText m_eventName;

    public GameObject m_locationInfo;
    public BSText m_spot;
    public BSText m_region;

    public string m_roundSeparator = " ";
    /// <summary>
    /// This format string is passed to CreateHeatFullName along with the heat's index in its round.
    /// </summary>
    public string m_formatHeatNumber = "00";

    public void setHeat(BSGfxDataModel _model, BSGfxDataHeat _heat)
    {
        if (_heat == null)
            return;

        string round = _heat.getRound();
        if (m_roundName != null)
        {
            m_roundName.setText(round);
            // Clearing the round here keeps it from appearing twice when the full heat name is
            // built below.
            round = "";
        }

        if (m_heatName != null)
        {
            string fullname = BSHeatStatus.CreateHeatFullName(round, _heat.getIndexInRound(), _heat.isTiming(), m_roundSeparator, m_formatHeatNumber);
            m_heatName.setText(fullname);
        }

        if (m_logoEvent != null)
        {
            m_logoEvent.preserveAspect = true;
            // The logo id comes from the BSGfxDataModel instance rather than from the model passed
            // in.
            m_logoEvent.loadImageFromGFX(BSGfxDataModel.Instance.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        if(m_eventName != null) m_eventName.setText(_model.getName());

        bool locationValid = _model.isLocationValid();
        string spot = "";
        string region = "";
        if (locationValid)
        {
            spot = _model.getLocationSpot();
            region = _model.getLocationRegion();
        }
        if (m_locationInfo != null) m_locationInfo.SetActive(locationValid);
        if (m_spot != null) m_spot.setText(spot);
        if (m_region != null) m_region.setText(region);
    }
}

/*
 * Shows or hides a header plus a fixed set of rider slots for one heat. show() fills and activates
 * slots only up to the participant count and never deactivates the rest. Calling hide() beforehand
 * is what clears slots left over from a larger heat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSHeatPresentationRiderGroup : MonoBehaviour
{
    public BSHeatPresentationHeader m_header;
    public BSHeatPresentationRider[] m_riders;

    public int getNbRiders()
    {
        return m_riders.Length;
    }

    public void hide()
    {
        gameObject.SetActive(false);
        m_header.gameObject.SetActive(false);

        for (int i = 0; i < m_riders.Length; ++i)
        {
            m_riders[i].gameObject.SetActive(false);
        }
    }

    public void show(BSGfxDataModel _model, BSGfxDataHeat _heat, List<BSGfxDataHeatParticipant> _participants)
    {
        gameObject.SetActive(true);
        m_header.setHeat(_model, _heat);
        m_header.gameObject.SetActive(true);

        for (int i = 0; i < m_riders.Length; ++i)
        {
            if (i < _participants.Count)
            {
                m_riders[i].setRider(_participants[i]);
                m_riders[i].gameObject.SetActive(true);
            }
        }
    }
}

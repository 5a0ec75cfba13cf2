/*
 * Drives the live scoring screen for the active heat of the chosen area, using the crowd-scoring
 * heat for active_b. It shows the organizer logo, the heat and round names, a countdown timer and,
 * when rider slots exist, one page of participants with their runs. The timer records its own
 * start time and reschedules itself every 0.1 s while the heat reported a non-negative time. Each
 * new generateContent cancels the pending refresh and restarts the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_scoring : BSGfxScreen
{
    public BSText m_timerValue;
    public BSText m_heatName;
    public BSText m_roundName;
    public BSGfxImg m_logoOrganizer;

    public BSScoringParticipant[] m_riders;

    public bool m_sortRiders = true;

    protected float __timeSet; 
    /// <summary>
    /// This holds the time left when the timer was last set, and __timeSet holds the real time at
    /// that moment. A value of -1 means there is no timer, and the field is blanked.
    /// </summary>
    protected float __timeRemaining = -1;

    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        list.Add(OPTION_AREA);
        // Paging is offered only when rider slots exist.
        if (m_riders.Length > 0)
        {
            list.Add(OPTION_PAGE);
        }
        return list;
    }


    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        int area = getOption_area();
        bool active_crowd = (m_variation == Heat.active_b) ? true : false;
        BSGfxDataHeat heat = _model.findActiveHeat(area, active_crowd);
        if (heat == null)
        {
            Debug.LogError("No active heat");
            return false;
        }

        if (m_logoOrganizer != null)
        {
            m_logoOrganizer.preserveAspect = true;
            m_logoOrganizer.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        // Without a round field, the heat's full name goes into the heat field; with one, the heat
        // name loses its "#" characters and the round is shown separately.
        if (m_roundName == null)
        {
            string title = heat.getFullName();
            if (m_heatName != null) m_heatName.setText(title);
        }
        else
        {
            string heatName = heat.getHeatName().Replace("#", "");
            string roundName = heat.getRound();
            if (m_heatName != null) m_heatName.setText(heatName, true);
            m_roundName.setText(roundName, true);
        }

        float timeRemaining = heat.getTimeRemaining();
        setTimer(timeRemaining);

        if (m_riders.Length > 0)
        {
            for (var i = 0; i < m_riders.Length; i++)
            {
                m_riders[i].gameObject.SetActive(false);
            }

            // Participants are sorted only when m_sortRiders is set, and then paged; slots beyond
            // the page stay hidden.
            List<BSGfxDataHeatParticipant> participants = heat.getParticipants(m_sortRiders);
            participants = extractPage(participants);

            int count = 0;
            for (var e = 0; e < participants.Count; e++)
            {
                if (count >= m_riders.Length)
                    break;

                m_riders[count].gameObject.SetActive(true);
                m_riders[count].setRider(participants[e], heat.getNbRunsToCount(), heat.getRunLabels());
                count ++;
            }
        }

        return true;
    }


    protected void setTimer(float _timeRemaining)
    {
        // Cancelling first keeps repeated generation from leaving several refresh loops running at
        // once.
        CancelInvoke("refreshTimer");

        __timeRemaining = _timeRemaining;
        __timeSet = Time.realtimeSinceStartup;

        refreshTimer();
    }

    protected void refreshTimer()
    {
        if (m_timerValue == null)
            return;

        if (__timeRemaining >= 0)
        {
            // Example: set with 120 s, 30.5 s later the text shows 89.5 s. Once 120 s have passed,
            // it stays at 0 while the loop keeps running.
            float timeRemaining = __timeRemaining - (Time.realtimeSinceStartup - __timeSet);
            if (timeRemaining < 0)
            {
                timeRemaining = 0;
            }

            string str = ISString.FormatTime(timeRemaining, true);
            m_timerValue.setText(str);

            // Loop
            Invoke("refreshTimer", 0.1f);
        }
        else
        {
            // A negative time clears the field and does not reschedule, which ends the loop.
            m_timerValue.empty();
        }
    }
}

/*
 * Fills a crowd-scoring instructions screen for the active heat of area 1, using the crowd-scoring
 * heat when the variation is active_b. It fails with a logged error when there is no such heat or
 * when its crowd key is empty. Otherwise it loads the competition logo and puts the crowd key into
 * the step-three text in place of "%v".
 */
using UnityEngine;

public class BSGfxScreen_crowdScoreHowTo : BSGfxScreen
{
    public BSGfxImg m_logo;
    public BSText m_password;

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        bool active_crowd = (m_variation == Heat.active_b)? true: false;
        BSGfxDataHeat activeHeat = _model.findActiveHeat(1, active_crowd);
        if (activeHeat == null)
        {
            Debug.LogError("No active heat!!");
            return false;
        }

        string crowdKey = activeHeat.getCrowdKey();
        if (ISString.IsEmpty(crowdKey))
        {
            Debug.LogError("Crowd scoring is not activated");
            return false;
        }
        
        if (m_logo != null)
        {
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        if (m_password != null)
        {
            m_password.setTextAndReplace("gfx_stact_v2_crowd_howto_step_3", crowdKey, "%v");
        }
        return true;
    }
}

/*
 * Operator-side replay widget: it sends record start and stop commands for the selected camera
 * over the admin network client. It also keeps a replay controller and a heat status panel in step
 * with the current heat. Awake hands the widget to the controller once. Each refreshView with a
 * loaded heat passes the rider count and rashguard colors to the controller, then redraws the heat
 * status.
 */
using UnityEngine;

public class BSAdminAppScoringWidget_replayOperator : BSAdminAppScoringWidget
{
    public const string PREFAB_NAME = "scoringwidget_replay_operator";

    public override Type getWidgetType()
    {
        return Type.replayOperator;
    }

    public BSReplayController m_controller;
    public BSHeatStatus m_heatStatus;

    /// <summary>
    /// Camera number sent with every record command; it starts at 1 and changes only through
    /// setCamera, which also updates the controller.
    /// </summary>
    protected int __camera = 1;

    public override void Awake()
    {
        base.Awake();
        initControllers();
    }
    
    public override void refreshView(bool _newHeat)
    {
        base.refreshView(_newHeat);
        if (!isViewInit())
        {
            return;
        }

        if (!getScoring().hasHeat())
        {
            return;
        }

        string[] colors = getScoring().getRashguardColors();
        int nbRiders = getScoring().getNbParticipants();
        setControllersNbRiders(nbRiders, colors);

        updateHeatStatus();
    }
    
    protected string updateHeatStatus(bool _showTitle = true)
    {
        return m_heatStatus.update(getScoring().getHeat(), getScoring().getRoundName(), _showTitle, getScoring().getNameDivision());
    }

    public void startRecording()
    {
        BSAdminApp.Instance.network_getClient().sendMessage_recordingStart(__camera);
    }
    
    public void stopRecording(int _riderIndex)
    {
        // The stop message carries the current heat id and the rider index, so the recording can
        // be tied to a rider of that heat.
        BSAdminApp.Instance.network_getClient().sendMessage_recordingStop(__camera, getScoring().getIdHeat(), _riderIndex);
    }

    public void initControllers()
    {
        m_controller.init(this);
    }

    public void setControllersNbRiders(int _nbRiders, string[] _colors)
    {
        m_controller.setRiders(_nbRiders, _colors);
    }

    public void setCamera(int _index)
    {
        __camera = _index;
        m_controller.setCamera(_index);
    }

}

/// <summary>
/// Holds a delegation's lifecycle stage, a sub-stage and a free text, loaded from JSON or set
/// directly, and answers a few questions about the stage. Sub-stage numbers restart at 0 for each
/// stage, so a sub-status value only has meaning together with the status it belongs to. The tour
/// constants form a separate scale.
/// </summary>
public class BSDelegationStatus
{
    public const int STATUS_DRAFT = 0;
    public const int STATUS_REGISTRATION = 1;
    public const int STATUS_PREPARATION = 2;
    public const int STATUS_WAITINGPERIOD = 3;
    public const int STATUS_FINISHED = 4;

    public const int TOUR_STATUS_DRAFT = 0;
    public const int TOUR_STATUS_WAITING = 1;
    public const int TOUR_STATUS_RUNNING = 2;
    public const int TOUR_STATUS_FINISHED = 3;

    public const int STATUS_SUB_REGISTRATION_WAIT = 0;
    public const int STATUS_SUB_REGISTRATION_OPEN = 1;
    public const int STATUS_SUB_PREPARATION_SEEDING = 0;
    public const int STATUS_SUB_PREPARATION_HEATDRAW = 1;
    public const int STATUS_SUB_PREPARATION_SETCALL = 2;
    public const int STATUS_SUB_WAITINGPERIOD_NEXTCALL = 0;
    public const int STATUS_SUB_WAITINGPERIOD_WILLSTART = 1;
    public const int STATUS_SUB_WAITINGPERIOD_RUNNING = 2;
    public const int STATUS_SUB_FINISHED_PENDING = 0;
    public const int STATUS_SUB_FINISHED_VALIDATED = 1;

    protected int __status;
    protected int __subStatus;
    protected string __statusContent = "";

    public void initFromJSON(JSONObject _json)
    {
        __status = ISAWS.GetValueFromJSONToInt(_json, "status");
        __subStatus = ISAWS.GetValueFromJSONToInt(_json, "status_sub");
        __statusContent = ISAWS.GetValueFromJSON(_json, "status_content");
    }

    /// <summary>
    /// Replaces all three values at once. Calling it with no arguments returns to draft with
    /// sub-status 0 and empty text.
    /// </summary>
    public void updateStatus(int _status = STATUS_DRAFT, string _statusContent = "", int _subStatus = 0)
    {
        __status = _status;
        __statusContent = _statusContent;
        __subStatus = _subStatus;
    }
    /// <summary>
    /// Running means waiting period (3) with sub-status 2.
    /// </summary>
    public bool isRunning()
    {
        return (__status == STATUS_WAITINGPERIOD && __subStatus == STATUS_SUB_WAITINGPERIOD_RUNNING);
    }
    /// <summary>
    /// Waiting period (3) with sub-status 0.
    /// </summary>
    public bool isOnHold()
    {
        // here it's not running, but onhold, not to be mistaken for a "shutdown" tour, aka finished
        return (__status == STATUS_WAITINGPERIOD && __subStatus == STATUS_SUB_WAITINGPERIOD_NEXTCALL);
    }
    public bool isFinished()
    {
        return (__status == STATUS_FINISHED);
    }

    public int getStatus()
    {
        return __status;
    }
    public int getSubStatus()
    {
        return __subStatus;
    }
    public string getStatusContent()
    {
        return __statusContent;
    }

    /// <summary>
    /// True only when status, sub-status and text all match. The text comparison is ordinal and
    /// case-sensitive.
    /// </summary>
    public bool compare(BSDelegationStatus _other)
    {
        if (getStatus() != _other.getStatus()) return false;
        if (getSubStatus() != _other.getSubStatus()) return false;
        if (getStatusContent() != _other.getStatusContent()) return false;
        return true;
    }
}

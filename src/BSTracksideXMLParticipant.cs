/*
 * Holds one person entry of the results XML. The constructor reads the number, lap, lap time,
 * transponder, class, timestamp and rider name from named child nodes through ISXmlUtils, and the
 * getters expose them. An entry with an empty number counts as invalid, and the reader drops it.
 */
using System.Xml;

/**
 * Racer object for a lap data.
 */
public class BSTracksideXMLParticipant
{
    protected int __lap;
    protected float __time;
    protected string __id = "";
    protected string __timeStr = "";
    protected string __transponder = "";

    protected string __timestamp = "";
    protected string __firstName = "";
    protected string __lastName = "";
    protected string __class = "";

    public BSTracksideXMLParticipant(XmlNode _node) {
        // Get infos
        __id = ISXmlUtils.GetNodeValue(_node, "number");
        __lap = ISXmlUtils.GetNodeValueToInt(_node, "lap");
        __timeStr = ISXmlUtils.GetNodeValue(_node, "laptime");
        // The parsed time is kept alongside the original text, which is what passing messages
        // carry.
        __time = BSRaceModel.ParseTime(__timeStr);

        __transponder = ISXmlUtils.GetNodeValue(_node, "transponder_id");
        string lapDate = ISXmlUtils.GetNodeValue(_node, "lap_date");
        string lapTimestamp = ISXmlUtils.GetNodeValue(_node, "lap_timestamp");
        // The timestamp is built only when both date and time are present, and it is used only in
        // ToString.
        if (ISString.IsEmpty (lapDate) == false && ISString.IsEmpty (lapTimestamp) == false) {
            __timestamp = lapDate + " " + lapTimestamp;
        }
        __class = ISXmlUtils.GetNodeValue(_node, "class");
        string rider = ISXmlUtils.GetNodeValue(_node, "rider");
        // The rider text is split on commas, with the first token taken as the last name. Example:
        // "smith, john paul" gives last name from "smith" and first name from "john paul", both
        // passed through ISString.ToTitleCase. Text without a comma becomes the last name only.
        string[] tokens = rider.Split(new char[]{','});
        if (tokens.Length >= 1) {
            __lastName = ISString.ToTitleCase(tokens[0].Trim());
        }
        if (tokens.Length >= 2) {
            // Removes the last-name token and its comma, so any further commas stay in the first
            // name.
            rider = rider.Replace(tokens[0] + ",", "");
            __firstName = ISString.ToTitleCase(rider.Trim());
        }
    }

    //-------------------------------------------------------
    // GETTER
    //-------------------------------------------------------
    public bool isValid() {
        return (ISString.IsEmpty(__id) == false);
    }

    public string getId() {
        return __id;
    }

    public int getLapNumber() {
        return __lap;
    }

    public float getLapTime() {
        return __time;
    }

    public string getLapTimeStr() {
        return __timeStr;
    }

    public string getTransponder() {
        return __transponder;
    }

    public string getClass() {
        return __class;
    }

    public string getFirstName() {
        return __firstName;
    }

    public string getLastName() {
        return __lastName;
    }

    //-------------------------------------------------------
    // Other process
    //-------------------------------------------------------
    public override string ToString() {
        return "[" + __timestamp + "] Racer #" + __id + " - lap #" + __lap + " => " + BSRaceModel.OutputTime(__time, false, false, true);
    }

    
}

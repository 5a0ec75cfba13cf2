/*
 * Holds one deduction in a heat: the rider slot it applies to, its position among that rider's
 * deductions, a name, and an integer value, all saved to and loaded from JSON through BSObject.
 * CompareTo sorts deductions by rider slot, then by position within the rider.
 */
using System;

public class BSEventMgtHeatDeduction : BSObject {

	// MEMBERS
	public const string OBJECT_TYPE = "EventMgtHeatDeduction";

	protected int       __index;
	protected int       __value;
	/// <summary>
	/// This is -1 for a deduction built without values, but 0 when the key is missing from JSON.
	/// </summary>
	protected int       __indexInRider 			= -1; // for judging, projud...

	protected string    __name          		= "";



	// INIT
	// Constructors
	public BSEventMgtHeatDeduction():
	base() {
	}

	public BSEventMgtHeatDeduction(int _riderIndex, int _indexInRider, string _name, int _value):
	base() {
		__index			= _riderIndex;
		__indexInRider	= _indexInRider;
		__name			= _name;
		__value      	= _value;
	}


	public BSEventMgtHeatDeduction(JSONObject _json):
	base(_json){
	}


	
	// SERIALIZATION
	public override void initFromJSON(JSONObject _json) {
        base.initFromJSON(_json);

        __index 			= ISAWS.GetValueFromJSONToInt(_json, "index", 0);
        __indexInRider 		= ISAWS.GetValueFromJSONToInt(_json, "index_in_rider", 0);
        __name 				= ISAWS.GetValueFromJSON(_json, "name", "");
        __value 			= ISAWS.GetValueFromJSONToInt(_json, "value", 0);
    }

    public override JSONObject exportToJSON() {
        JSONObject _json = base.exportToJSON();

        // finish init to json
       	_json.AddField("index", 		__index);
        _json.AddField("index_in_rider", 	__indexInRider);
        _json.AddField("name", 		        __name);
        _json.AddField("value", 		        __value);
        

        return _json;
    }


	// GET
	public override string getObjectType() {
		return OBJECT_TYPE;
	}

	public int getRiderIndex() {
		return __index;
	}

	public int getIndexInRider() {
		return __indexInRider;
	}

	public string getName() {
		return __name;
	}

	public int getValue() {
		return __value;
	}


	// SORT
    public int CompareTo(BSEventMgtHeatDeduction _bItem) {
        if (_bItem == null) { return 1; }

        int _riderIndex 		= getRiderIndex();
        int _riderIndexOther 	= _bItem.getRiderIndex();
        if (_riderIndex == _riderIndexOther) {
            return getIndexInRider().CompareTo(_bItem.getIndexInRider());
        }
        return _riderIndex.CompareTo(_riderIndexOther);
    }
}

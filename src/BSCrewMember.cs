/*
 * Models one crew member of the judging network as a serializable object holding a role, an
 * optional sub-role, a zero-based index and a display name. setType folds priority and replay
 * client types into their group code and keeps the specific type as sub-type, and getType unfolds
 * them again. getValues and setValues exchange these fields as strings alongside the base class
 * values.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSCrewMember : BSObject
{
	public const string OBJECT_TYPE = "CrewMember";

	// Roles and their group codes are the judging network's client types (see setType).
	public enum CrewMemberType
	{
		name = BSJudgingNetworkClient.TYPE_MANAGER,
		judge = BSJudgingNetworkClient.TYPE_JUDGE,
		gfx = BSJudgingNetworkClient.TYPE_GFX,
		casterBeach = BSJudgingNetworkClient.TYPE_BEACH_COMMENTATOR,
		group_priority = BSJudgingNetworkClient.TYPE_GROUP_PRIORITY,
		group_replay = BSJudgingNetworkClient.TYPE_GROUP_REPLAY
	}
	public enum CrewMemberSubType
	{
		priority = BSJudgingNetworkClient.TYPE_PRIORITY,
		priority_light = BSJudgingNetworkClient.TYPE_PRIORITY_LED,
		replay_recorder = BSJudgingNetworkClient.TYPE_REPLAY_RECORDER,
		replay_control = BSJudgingNetworkClient.TYPE_REPLAY_CTRL,
		replay_viewer = BSJudgingNetworkClient.TYPE_REPLAY_VIEWER
	}

	/// <summary>
	/// Holds either a plain client type or a group code; only for a group code does __subType carry
	/// the specific type, otherwise it is 0.
	/// </summary>
	protected int __type;
	protected int __subType;
	protected int __index;
	protected string __name = "";

	public BSCrewMember()
	{
	}

	public BSCrewMember(int _type, int _index = 0, string _name = "")
	{
		setType(_type);
		__index = _index;
		__name = _name;
	}

	public BSCrewMember(JSONObject _json) : base(_json)
	{
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> l_Values = base.getValues();

		l_Values.Add("type", __type.ToString());
		l_Values.Add("sub_type", __subType.ToString());
		// The index is kept zero-based but written one-based, and setValues subtracts 1, so index
		// 2 goes out as "3" and reads back as 2.
		l_Values.Add("index", (__index + 1).ToString());
		l_Values.Add("name", __name);

		return (l_Values);
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);

		// A missing key leaves its field unchanged, so a partial dictionary updates only the
		// fields it holds.
		if (_values.ContainsKey("type"))
		{
			__type = ISString.ParseInt(_values["type"], 0, false);
		}

		if (_values.ContainsKey("sub_type"))
		{
			__subType = ISString.ParseInt(_values["sub_type"], 0, false);
		}

		if (_values.ContainsKey("index"))
		{
			__index = ISString.ParseInt(_values["index"], 0, false) - 1;
		}

		if (_values.ContainsKey("name"))
		{
			__name = _values["name"];
		}
	}

	public void setType(int _type)
	{
		// For example, TYPE_PRIORITY_LED stores the group priority code with TYPE_PRIORITY_LED as
		// sub-type, and getType then returns TYPE_PRIORITY_LED.
		if (_type == BSJudgingNetworkClient.TYPE_PRIORITY || _type == BSJudgingNetworkClient.TYPE_PRIORITY_LED)
		{
			__type = BSJudgingNetworkClient.TYPE_GROUP_PRIORITY;
			__subType = _type;
		}
		else if (_type == BSJudgingNetworkClient.TYPE_REPLAY_CTRL || _type == BSJudgingNetworkClient.TYPE_REPLAY_RECORDER || _type == BSJudgingNetworkClient.TYPE_REPLAY_VIEWER)
		{
			__type = BSJudgingNetworkClient.TYPE_GROUP_REPLAY;
			__subType = _type;
		}
		else
		{
			__type = _type;
			__subType = 0;
		}
	}

	public int getType()
	{
		if (__type == BSJudgingNetworkClient.TYPE_GROUP_PRIORITY || __type == BSJudgingNetworkClient.TYPE_GROUP_REPLAY)
		{
			return (__subType);
		}
		return (__type);
	}

	public int getIndex()
	{
		return (__index);
	}

	public string getName()
	{
		return (__name);
	}

	public void setName(string _name)
	{
		__name = _name;
	}

	/// <summary>
	/// The index is used only for judges and replay control: a judge at index 0 gives "J1", replay
	/// control at index 1 gives "V2". Any type not listed gives an empty string.
	/// </summary>
	public static string BuildName(int _type, int _index = 0)
	{
		switch (_type)
		{
			case BSJudgingNetworkClient.TYPE_JUDGE: return ("J" + (_index + 1) + "");
			case BSJudgingNetworkClient.TYPE_PBP: return ("PBP");
			case BSJudgingNetworkClient.TYPE_PRIORITY: return ("P");
			case BSJudgingNetworkClient.TYPE_PRIORITY_LED: return ("PLED");
			case BSJudgingNetworkClient.TYPE_BEACH_COMMENTATOR: return ("BEACH");
			case BSJudgingNetworkClient.TYPE_REPLAY_CTRL: return ("V" + (_index + 1) + "");
		}
		return ("");
	}
}

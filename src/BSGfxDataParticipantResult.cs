/*
 * Holds one participant's ranking row read from XML attributes: rank, total score, per-run best
 * scores and "need" values, and the user attached once addUser finds a matching id. The XML
 * constructor calls the virtual loadFromXML, so subclasses extend parsing by overriding it. Name
 * lookups fall back to the raw participant id until a user is attached.
 */
using UnityEngine;
using System.Xml;

public class BSGfxDataParticipantResult
{
	protected string __idParticipant = "";
	protected int __rank;
	protected float __score;

	protected int __nbScores;
	protected float[] __bestScores;

	protected bool __needDiff;
	protected float __need1;
	protected float __need2;

	protected BSGfxDataUser __user;

	
	
	public BSGfxDataParticipantResult()
	{

	}
	
	public BSGfxDataParticipantResult(XmlElement _elm)
	{
		loadFromXML(_elm);
	}
	
	protected virtual void loadFromXML(XmlElement _xml)
	{
		__idParticipant = ISXmlUtils.GetAttribute(_xml, "id", "");
		
		// The rank comes from the "number" attribute and defaults to 0.
		__rank = ISXmlUtils.GetAttributeToInt(_xml, "number", 0);
		__score = ISXmlUtils.GetAttributeToFloat(_xml, "score", 0.0f);
		
		__nbScores = ISXmlUtils.GetAttributeToInt(_xml, "nb_runs", 0);
		// One slot per "best_score_N" attribute for N from 1 to nb_runs; nb_runs 2 reads
		// best_score_1 and best_score_2 into indices 0 and 1.
		__bestScores = ISUtils.CreateArray(__nbScores, 0.0f);
		for (int i = 0; i < __nbScores; i++)
		{
			__bestScores[i] = ISXmlUtils.GetAttributeToFloat(_xml, "best_score_"+(i+1), 0.0f);
		}		

		// Only the value 1 turns on the "+" prefix in getNeedStr.
		__needDiff = ISXmlUtils.GetAttributeToInt(_xml, "need_diff", 0) == 1;
		__need1 = ISXmlUtils.GetAttributeToFloat(_xml, "need_1", 0.0f);
		__need2 = ISXmlUtils.GetAttributeToFloat(_xml, "need_2", 0.0f);
	}

	public string getIdParticipant()
	{
		return __idParticipant;
	}

	public void addUser(BSGfxDataUser _user)
	{
		// Matches on the exact id and ignores any other user, so the same user can be offered to
		// every participant.
		if (_user.getId() == __idParticipant) __user = _user;
	}

	public int getRank()
	{
		return __rank;
	}

	public string getName()
	{
		if (__user != null) return __user.getName();
		return __idParticipant;
	}

	public string getShortName()
	{
		if (__user != null) return __user.getShortName();
		return "";
	}

	public float getNeed1()
	{
		return __need1;
	}

	public float getNeed2()
	{
		return __need2;
	}

	/// <summary>
	/// False for rank 1 unless _canShow1st is true, and false when neither need value is positive.
	/// </summary>
	public bool isNeedValid(bool _canShow1st = false)
	{
		if (__rank == 1 && (! _canShow1st)) return false;
		if (__need1 <= 0.0f && __need2 <= 0.0f) return false;
		return true;
	}

	/// <summary>
	/// need_2 wins when positive, otherwise need_1; a format without "." rounds up, so need 3.2
	/// with format "0" gives "4", or "+4" when need_diff is set and rank is not 1.
	/// </summary>
	public string getNeedStr(string _format = "0.##")
	{
		string pfx = __needDiff && __rank != 1 ? "+" : "";
		float val = __need2 > 0.0f ? __need2 : __need1;
		if (! _format.Contains(".")) val = Mathf.Ceil(val);
		return pfx + val.ToString(_format);
	}

	public float getTotalPoints()
	{
		return __score;
	}

	public int getScore()
	{
		// The cast truncates toward zero, so 12.9 gives 12.
		return (int) __score;
	}

	public float getBest(int _index)
	{
		// Any index outside the array returns 0.
		if (_index >= 0 && _index < __bestScores.Length)
		{
			return __bestScores[_index];
		}
		return 0;
	}

	public int getNbScores()
	{
		return __nbScores;
	}

	public int getNbScoresToDisplay(int _max = -1)
	{
		int nb = getNbScores();
		// A single score counts as nothing to show: 1 gives 0, and 5 with _max 3 gives 3.
		if (nb == 1) nb = 0;
		if (_max != -1 && nb > _max) nb = _max;
		return nb;
	}

	public BSGfxDataUser getUser()
	{
		return __user;
	}

	public string getRealId()
	{
		if (__user != null) return __user.getRealId();
		return "";
	}

	public override string ToString()
	{
		return "rank "+__rank+" = "+__idParticipant+" with "+__score+"pts";
	}

	public virtual string getColor()
	{
		return "";
	}
}

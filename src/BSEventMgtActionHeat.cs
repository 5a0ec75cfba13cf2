/*
 * Models one heat of an event-management draw as a fixed number of rider slots, each holding a
 * seed object or null until filled, plus per-slot jersey colours and a score status.
 * BSEventMgtActionSeed represents one entry: its numeric seed comes from parsing its id, and it
 * keeps the source action, rank and heat it came from for display. The heat's score and
 * lowest-seed queries read that parsed seed from every filled slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BSEventMgtActionHeat : BSObject
{
	public const string OBJECT_TYPE = "EventMgtActionHeat";

	protected int __nbRiders;
	protected string[] __colors;
	protected int __scoreStatus;
	protected List<BSEventMgtActionSeed> __seeds = new List<BSEventMgtActionSeed> ();

	public BSEventMgtActionHeat() { }

	public BSEventMgtActionHeat(int _id, int _nbRiders, string[] _colors) : base (_id.ToString())
	{
		__nbRiders = _nbRiders;
		__colors = _colors;

		// clear
		__seeds.Clear ();
		// One null placeholder per rider keeps the list length equal to the rider count, so
		// setSeedAt can write any slot by index.
		for (int i = 0; i < __nbRiders; i++) {
			__seeds.Add (null);
		}
	}

	public string			getName()
	{
		return "Heat #" + getId ();
	}

	public List<BSEventMgtActionSeed>	getSeeds()
	{
		return __seeds;
	}

	public void				setSeedAt(int _index, BSEventMgtActionSeed _seed)
	{
		__seeds [_index] = _seed;
	}

	/// <summary>
	/// Returns 0 both for an index outside the list and for an empty slot, so the result alone does
	/// not tell these apart.
	/// </summary>
	public int				getSeedAt(int _index)
	{
		if (_index < 0 || _index >= __seeds.Count) return 0;
		if (__seeds [_index] == null)
		{
			return 0;
		}

		return __seeds [_index].getSeed ();
	}
	
	/// <summary>
	/// Returns -1 when every slot is empty, otherwise the smallest parsed seed, e.g. slots [7,
	/// null, 3] give 3.
	/// </summary>
	public int				getLowestSeed()
	{
		int seed = -1;
		for (int i = 0; i < __seeds.Count; i++) {
			if (__seeds [i] != null) {
				int j = __seeds [i].getSeed ();
				if (seed == -1 || j < seed) {
					seed = j;
				}
			}
		}

		return seed;
	}

	/// <summary>
	/// A heat with any empty slot scores the negated count of empty slots, otherwise the sum of
	/// seeds: [3, null, 7, null] gives -2, while [3, 5, 7] gives 15.
	/// </summary>
	public int				getScore()
	{
		int e = 0;
		int sc = 0;
		for (int i = 0; i < __seeds.Count; i++) {
			if (__seeds [i] != null)
			{
				sc += __seeds [i].getSeed ();
			}
			else
			{
				e++;
			}
		}
		if (e > 0) {
			return -e;
		}
		return sc;
	}

	public int				getScoreStatus()
	{
		return __scoreStatus;
	}

	public void				setScoreStatus(int _status)
	{
		__scoreStatus = _status;
	}

	/// <summary>
	/// Returns an empty string for missing colours, an out-of-range index or a blank entry; only a
	/// non-empty colour is passed to BSDelegationRules.FormatJerseyColor.
	/// </summary>
	public string			getColorAt(int _index)
	{
		if (__colors == null) return "";
		if (_index < 0 || _index >= __colors.Length) return "";
		if (String.IsNullOrEmpty (__colors [_index])) return "";

		return BSDelegationRules.FormatJerseyColor (__colors [_index]);
	}
	
	public override string	getObjectType()
	{
		return OBJECT_TYPE;
	}
}

public class BSEventMgtActionSeed : BSObject
{
	public const string OBJECT_TYPE = "EventMgtActionSeed";
	
	protected BSEventMgtAction			__src;
	protected bool						__isEmpty;
	protected bool						__canSelect;

	protected int						__rank = -1;
	protected int						__heat = -1;

	public BSEventMgtActionSeed() { }

	/// <summary>
	/// The id doubles as the seed number that getSeed reads back; the heat defaults to -1 and the
	/// rank is stored as given.
	/// </summary>
	public BSEventMgtActionSeed(int _id, BSEventMgtAction _src, int _rank, int _heatNumber = -1, bool _isEmpty = false) : base (_id.ToString()) {
		__src = _src;
		__rank = _rank;
		__heat = _heatNumber;
		__isEmpty = _isEmpty;
	}

	public bool				isFromSeeding()
	{
		return __src != null && __src.isOriginalSeeding ();
	}

	public bool				isFromRoundWithSessions()
	{
		return __src != null && __src.isRoundWithSessions ();
	}

	public int				getSeed()
	{
		return ISString.ParseInt (getId (), 0, false);
	}

	public void				setCanSelect(bool _can)
	{
		__canSelect = _can;
	}

	public bool				canSelect()
	{
		return __canSelect;
	}

	/// <summary>
	/// Builds a label such as "12 | name #3". A null source reads "empty" or "reseeding" depending
	/// on __isEmpty. Seeding sources, session-round sources and the heat value -1000 show the rank
	/// alone, and all other sources show heat.rank.
	/// </summary>
	public string			ToString(bool _addId = true)
	{
		string s = "";
		if (_addId)
		{
			s = getId () + " | ";
		}

		if (__src == null)
		{
			if (__isEmpty)
				s += "empty";
			else
				s += "reseeding";
		}
		else
		{
			s += __src.getInternalName ();
			if (isFromSeeding ())
				s += " #" + __rank.ToString ();
			else if (isFromRoundWithSessions ())
				s += " | rank #" + __rank.ToString ();
			else if (__heat == -1000)
				s += " | rank #" + __rank.ToString ();
			else
				s += " | heat " + __heat.ToString () + "." + __rank.ToString ();
		}
		return s;
	}
	
	public override string	getObjectType()
	{
		return OBJECT_TYPE;
	}

	/// <summary>
	/// Orders by parsed seed number, with any instance sorting after null.
	/// </summary>
	public int CompareTo(BSEventMgtActionSeed _bItem)
	{
		if (_bItem == null) {
			return 1;		// this object is > than NULL
		}

		return getSeed ().CompareTo (_bItem.getSeed ());
	}
}

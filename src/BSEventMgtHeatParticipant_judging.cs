/*
 * Keeps one judged participant's state in a heat: its runs, interferences, deductions, priority
 * timing and need values, the scoring rules set through setRules or initFromJSON, and lists
 * derived from the run scores. Changes to final scores, interferences, whammies, deductions and
 * reopened runs call rebuildScores, except where a caller turns that off. rebuildScores refills
 * the per-run scores and calls updateSortedList, which rebuilds the sorted lists and flags each
 * line's best runs. getTotalPoints, getBest, getScoreCalculation and calculateNeed read those
 * derived lists, so they reflect the state at the last rebuild. Most run-level setters first call
 * startRun, which grows the run list up to the requested position, so any non-negative index is
 * accepted. getPointsDifference and CompareTo rank two participants by total, retrying with other
 * run counts on ties.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BSEventMgtHeatParticipant_judging : BSEventMgtHeatParticipantScoring
{
	/// <summary>
	/// Set through setNeed or initFromJSON and cleared to 0 by reset; calculateNeed returns its
	/// result without storing it here.
	/// </summary>
	protected float __need1 = 0;
	protected float __need2 = 0;
	
	/// <summary>
	/// Handed to every run that startRun creates.
	/// </summary>
	protected int __judgeTotalCalc = 0;
	/// <summary>
	/// Turned into the number of lines that count by
	/// BSEventMgtScoringRules_judging.GetNbLinesToCountFromLinesCalculation; the value 1 with more
	/// than one line also makes needIsDifference true.
	/// </summary>
	protected int __linesCalculation = 0;

	//rules
	protected List<BSEventMgtHeatRun> __runs = new List<BSEventMgtHeatRun>();
	protected List<BSEventMgtHeatInterference> __interferences = new List<BSEventMgtHeatInterference>();
	protected List<BSEventMgtHeatDeduction> __deductions = new List<BSEventMgtHeatDeduction>();
	/// <summary>
	/// Line id per run position: entry i is the line run i belongs to. updateSortedList replaces it
	/// through ISUtils.CreateArray(__runs.Count, 0) when it is null or shorter than the run list.
	/// </summary>
	protected int[] __categoryIndex ;

	// fast calculation
	protected List<float> __scores = new List<float>();
	/// <summary>
	/// Sorted highest first within each line and stored interleaved, so line l's k-th best sits at
	/// k * lines + l. Its length follows __categoryIndex, not the run count.
	/// </summary>
	protected List<float> __scoresSorted = new List<float>();
	/// <summary>
	/// Copy of __scoresSorted in which each row of nbUsedLines entries is re-sorted highest first;
	/// getTotalPoints sums its leading entries.
	/// </summary>
	protected List<float> __scoresSortedValue = new List<float>();

	// rules
	protected string __jerseyColor = "";

	/// <summary>
	/// Defaults that hold until setRules or initFromJSON; initFromJSON uses 0 for judges and runs
	/// to count when the keys are absent.
	/// </summary>
	protected int __nbJudges = 3;
	protected int __nbRunsToCount = 2;
	protected int __nbLines = 1;
	protected int __totalCalculation = 0;

	protected bool __usePriority = true;

	/// <summary>
	/// setPriority runs its timer only while this holds 1; reset puts it back to -1.
	/// </summary>
	protected int __priority = -1;
	/// <summary>
	/// Accumulated priority time; getPriorityLength returns it rounded to an int.
	/// </summary>
	protected float __priorityLength = -1;
	/// <summary>
	/// Timer value at which the current priority period began, or -1 when no period is running.
	/// </summary>
	protected float __priorityTStart = -1;
	

	/// <summary>
	/// Sets only the jersey colour; every other field keeps its initialiser.
	/// </summary>
	public BSEventMgtHeatParticipant_judging(string _jerseyColor = "" )
	{
		setJerseyColor(_jerseyColor);
	}

	public BSEventMgtHeatParticipant_judging(JSONObject _json)
		: base(_json)
	{
	}
	
	public override bool isJudging()
	{
		return true;
	}
	
	/// <summary>
	/// Each of the three lists is cleared before loading, so a missing JSON array is logged and
	/// leaves that list empty.
	/// </summary>
	public override void initFromJSON( JSONObject _json)
	{
		//rules
		setJerseyColor( ISAWS.GetValueFromJSON(_json,"jersey_color","")  );

		__need1 = ISAWS.GetValueFromJSONToFloat(_json,"need_1",0); 	
		__need2 = ISAWS.GetValueFromJSONToFloat(_json,"need_2",0); 	
		
		// Only the value 1 enables priority, and an absent key counts as 1.
		__usePriority = ISAWS.GetValueFromJSONToInt(_json,"use_priority",1) == 1 ;

		__priority = ISAWS.GetValueFromJSONToInt(_json,"priority",-1);
		__priorityLength = ISAWS.GetValueFromJSONToFloat(_json,"priority_length",0);
		__priorityTStart = ISAWS.GetValueFromJSONToFloat(_json,"priority_start",0); // yes it is "0" not "-1".

		__nbJudges = ISAWS.GetValueFromJSONToInt(_json,"nb_judges",0);
		__judgeTotalCalc = ISAWS.GetValueFromJSONToInt(_json,"judge_total_calc",0);
		
		__nbRunsToCount = ISAWS.GetValueFromJSONToInt(_json,"nb_runs_to_count",0);
		__nbLines = ISAWS.GetValueFromJSONToInt(_json,"nb_lines",1);
		__totalCalculation = ISAWS.GetValueFromJSONToInt(_json,"total_calculation",0);
		__linesCalculation = ISAWS.GetValueFromJSONToInt(_json,"lines_calculation",0);
		
		string tmpRunCatString = ISAWS.GetValueFromJSON(_json,"category_index","");
		__categoryIndex = ISString.SplitToInt(tmpRunCatString, ',');

		string scoreString = ISAWS.GetValueFromJSON(_json,"scores","");
		__scores = ISString.DeserializeListToFloat(scoreString, '|');
		

		//heat runs data
		__runs.Clear();
		if (_json.HasField("runs"))
		{
			List<JSONObject> listRun = _json.GetField("runs").list;
			for (int i=0;i<listRun.Count;i++)
			{
				BSEventMgtHeatRun tmpRun = new BSEventMgtHeatRun(listRun[i]);
				__runs.Add(tmpRun);
			}
		}
		else
		{
			Debug.LogError("[BSEventMgtHeatParticipant] JSON node 'runs' was not found!'");
		}

		//interference
		__interferences.Clear();
		if (_json.HasField("interferences"))
		{
			List<JSONObject> listInt = _json.GetField("interferences").list;
			for (int i=0;i<listInt.Count;i++ )
			{
				BSEventMgtHeatInterference tmpInt = new BSEventMgtHeatInterference(listInt[i]);
				__interferences.Add(tmpInt);
			}
		}
		else
		{
			Debug.LogError("[BSEventMgtHeatParticipant] JSON node 'interferences' was not found!'");
		}

		//deduction
		__deductions.Clear();
		if (_json.HasField("deductions"))
		{
			List<JSONObject> listDeduc = _json.GetField("deductions").list;
			for (int i=0;i<listDeduc.Count;i++ )
			{
				BSEventMgtHeatDeduction tmpDeduc = new BSEventMgtHeatDeduction(listDeduc[i]);
				__deductions.Add(tmpDeduc);
			}
		}
		else
		{
			Debug.LogError("[BSEventMgtHeatParticipant] JSON node 'deductions' was not found!'");
		}

		// The sorted lists and best-run flags depend on the runs just loaded, so they are rebuilt
		// last.
		rebuildScores();
	}

	/// <summary>
	/// Writes every key initFromJSON reads, so the output can be loaded back; null entries in the
	/// run, interference and deduction lists are skipped.
	/// </summary>
	public override JSONObject exportToJSON(JSONObject _json)
	{
		// Base fields go first, and this class adds its own keys to the same object.
		_json = base.exportToJSON(_json);
		
		_json.AddField("jersey_color", __jerseyColor ) ;

		_json.AddField("need_1", __need1.ToString() ) ;
		_json.AddField("need_2", __need2.ToString() ) ;

		_json.AddField("use_priority", __usePriority ? "1" : "0" );

		_json.AddField("priority", __priority );
		_json.AddField("priority_length", __priorityLength.ToString() );
		_json.AddField("priority_start", __priorityTStart.ToString() );


		_json.AddField("nb_judges", __nbJudges ) ;
		_json.AddField("judge_total_calc", __judgeTotalCalc ) ;

		_json.AddField("nb_runs_to_count", __nbRunsToCount ) ;

		_json.AddField("category_index", ISString.Serialize(__categoryIndex, ',') ) ;

		_json.AddField("nb_lines", __nbLines ) ;
		_json.AddField("lines_calculation", __linesCalculation ) ;
		_json.AddField("total_calculation", __totalCalculation ) ;

		_json.AddField("scores", ISString.Serialize(__scores, '|') ) ;

		
		//heat runs data
		JSONObject runList = new JSONObject( JSONObject.Type.ARRAY ) ;
		
		for (int i=0;i<__runs.Count;i++)
		{
			if (__runs[i] != null)
			{
				JSONObject runJson = __runs[i].exportToJSON();
				runList.Add( runJson );	
			}
		}

		
		_json.AddField("runs", runList);
		
		//interferences
		JSONObject intList = new JSONObject( JSONObject.Type.ARRAY ) ;
		
		for (int i=0;i<__interferences.Count;i++)
		{
			if (__interferences[i] != null)
			{
				JSONObject runJson = __interferences[i].exportToJSON();
				intList.Add( runJson );	
			}
		}


		
		_json.AddField("interferences", intList);

		//deduction
		JSONObject defList = new JSONObject( JSONObject.Type.ARRAY ) ;
		
		for (int i=0;i<__deductions.Count;i++)
		{
			if (__deductions[i] != null)
			{
				JSONObject runJson = __deductions[i].exportToJSON();
				defList.Add( runJson );	
			}
		}

		
		_json.AddField("deductions", defList);
		
		_json.AddField("total_score", getTotalPoints().ToString() ) ;	//export the score in case of prior run reset.

		return _json;
	}

	/// <summary>
	/// Clears runs, interferences, deductions, score lists, priority and need state, but keeps the
	/// rules and the jersey colour.
	/// </summary>
	public override void reset()
	{
		resetRuns();
		
		__priority = -1;
		__priorityLength = -1;
		__priorityTStart = -1;
		
		__need1 = 0;
		__need2 = 0;
	}

	/// <summary>
	/// Returns the first interference that sameSlot matches, or null when none does.
	/// </summary>
	public BSEventMgtHeatInterference findInterference(int _runIndex,int _slot = 0)
	{
		for (int i=0;i<__interferences.Count;i++)
		{
			if (__interferences[i].sameSlot(_runIndex,_slot) )
			{
				return __interferences[i];
			}
		}

		return null;
	}

	public List<BSEventMgtHeatInterference> getInterferences()
	{
		return __interferences;
	}

	/// <summary>
	/// Builds a new list of the interferences whose getRun(false) equals _index.
	/// </summary>
	public List<BSEventMgtHeatInterference> getInterferencesAt( int _index )
	{
		List<BSEventMgtHeatInterference> list = new List<BSEventMgtHeatInterference> () ;

		for (int i=0;i<__interferences.Count;i++)
		{
			if (__interferences[i].getRun(false) == _index)
			{
				list.Add( __interferences[i] );
			}
		}
		
		return list;
	}

	public int getPriorityLength()
	{
		return Mathf.RoundToInt( __priorityLength);
	}
	
	//from data rules.
	public void setRules( int _nbJudges, int _nbRunsToCount, int _totalCalculation, int _nbLines ,int[] _categoryIndex , bool _usePriorities ,int _linesCalculation,int _judgeTotalCalc)
	{
		// Does not call rebuildScores, so the sorted lists and best-run flags keep the old rules
		// until the next rebuild.
		__nbJudges = _nbJudges;
		__judgeTotalCalc = _judgeTotalCalc;
		
		__nbRunsToCount = _nbRunsToCount;
		__nbLines = _nbLines;
		__categoryIndex = _categoryIndex; 

		__totalCalculation = _totalCalculation;
		__usePriority = _usePriorities; 

		__linesCalculation = _linesCalculation; 
	}

	public bool usePriorities()
	{
		return __usePriority ;
	}

	public int getPriority()
	{
		return __priority ;
	}

	/// <summary>
	/// Given _dtHeat, closes a running priority period and opens a new one when the new priority is
	/// 1. The time added is __priorityTStart minus _dtHeat, counted only when positive: a start at
	/// 600 and a change at 540 adds 60. Without _dtHeat only the priority value changes.
	/// </summary>
	public void setPriority( int _priority ,  float _dtHeat = -1 )
	{
		// The old value has to be read before it is overwritten, because only the old value shows
		// whether a period was running.
		int oldPriority = __priority ;

		__priority = _priority;

		
		if (_dtHeat != -1)
		{
			if (oldPriority == 1 && __priorityTStart != -1)
			{
				float dt = __priorityTStart - _dtHeat ; // get time elapsed since last start of the priority.
				if (dt > 0 )
				{
					__priorityLength += dt ;
				}
			}
			
			if (__priority == 1)
			{
				__priorityTStart = _dtHeat ;// start the timer.
			}
			else
			{
				__priorityTStart = -1;
			}
		}
	}

	
	public void setNeed(float _need1,float _need2)
	{
		__need1 = _need1;
		__need2 = _need2;
	}
	
	public bool needIsDifference()
	{
		return __nbLines > 1 && __linesCalculation == 1;
	}

	public float getNeed1()
	{
		return __need1 ;
	}

	public float getNeed2()
	{
		return __need2 ;
	}

	/// <summary>
	/// Leaves the rules, priority and needs untouched, unlike reset.
	/// </summary>
	public void resetRuns()
	{
				
		__runs.Clear();
		__interferences.Clear();
		__deductions.Clear();
		
		__scores.Clear();
		__scoresSorted.Clear();
		__scoresSortedValue.Clear();
	}



	/// <summary>
	/// Each entry of __scores is the run's getScore(true,true,true), kept in run order.
	/// </summary>
	protected void rebuildScores( )
	{
		__scores.Clear();
		__scoresSorted.Clear();
		__scoresSortedValue.Clear();
		for (int i=0;i<__runs.Count;i++)
		{
			float tmpScore = __runs[i].getScore(true,true,true) ;
			__scores.Add( tmpScore );
			
			__scoresSorted.Add( tmpScore );
			__scoresSortedValue.Add( tmpScore );
		}
		
		updateSortedList();
	}

	/// <summary>
	/// Appends runs numbered by their position until _index exists: with one run and index 3, runs
	/// 1, 2 and 3 are added. Only a non-default _time starts the run, so other methods call this
	/// with just the index to get a run without starting it.
	/// </summary>
	public void startRun( int _index,
	                      DateTime _time = new DateTime() ,
	                      string _p1 = "",string _p2="" )
	{
		if (_index < 0 )
			return ;

		while (_index >= __runs.Count)
		{
			__runs.Add( new BSEventMgtHeatRun(__runs.Count,__nbJudges,__judgeTotalCalc) );
		}

		if (_time != new DateTime() )
		{
			__runs[_index].start( _time );
		}
	}
	
	public void stopRun( int _index , 
	                     DateTime _time ,
	                     string _p1 = "",string _p2="" )
	{
		if (_index < 0 )
			return ;
		
		// Called without a time, so it only makes sure the run exists before stop.
		startRun(_index);
		__runs[_index].stop(_time);

	}

	public void addTrickDone( int _index , 
	                          DateTime _time ,
	                          string _trick,
	                          int _pts = 0)
	{	
		if (_index < 0 )
			return ;
		
		startRun(_index);
		__runs[_index].addTrickDone( _time , _trick ,_pts, false );
	}

	public void editTrickDone( int _index ,
	                           int _trickIndex, 
	                           string _trick,
	                           int _pts = 0)
	{	
		if (_index < 0 )
			return ;
		
		startRun(_index);
		__runs[_index].editTrickDone( _trickIndex , _trick ,_pts );
	}

	public void removeTrickDone( int _index , 
	                             int _trickIndex )
	{	
		if (_index < 0 )
			return ;
		
		startRun(_index);
		__runs[_index].removeTrickDone( _trickIndex );
	}
	
	public int getNbWhammiesApplied()
	{
		int nb = 0;
		for (int i = 0; i < __runs.Count; i++)
		{
			if (__runs[i].hasWammy())
			{
				nb++;
			}
		}
		
		return nb;
	}

	/// <summary>
	/// The limit counts whammies across all runs: with a max of 1 and a whammy already on run 0,
	/// adding one to run 2 does nothing.
	/// </summary>
	public void whammyAdd( int _index , 
	                       int _nbWhammiesMax ,
	                       bool _rebuildScores = true)
	{	
		if (_index < 0 )
			return ;
		
		if (getNbWhammiesApplied() >= _nbWhammiesMax)
			return ;
		
		startRun(_index);
		__runs[_index].setHasWhammy( true );

		if (_rebuildScores)
			rebuildScores();
	}
	
	public void whammyDel( int _index , 
	                       bool _rebuildScores = true)
	{
		if (_index < 0 )
			return ;
		
		startRun(_index);
		__runs[_index].setHasWhammy( false);
		
		if (_rebuildScores)
			rebuildScores();
	}


	/// <summary>
	/// Counts positions 0 to _index inclusive that hold _category, giving a 1-based number. With
	/// [0,1,0,1], index 2 and category 0, the result is 2.
	/// </summary>
	protected int getRunNumberWithinCategory (int _index, int _category)
	{
		int runNumber = 0;
		for (int i = 0; i < __categoryIndex.Length; i++)
		{
			if (i > _index)
				break;
			
			if (__categoryIndex[i] == _category)
			{
				runNumber ++ ;
			}
		}

		return runNumber;
	}

	/// <summary>
	/// Returns the position of the _runNumber-th entry (1-based) of _category, or
	/// __categoryIndex.Length when there is none. With [0,1,0,1], run 2 of category 1 gives 3.
	/// </summary>
	protected int findRunIndexOfRunNumberInCategory ( int _runNumber, int _category )
	{
		int cid = 0 ;
		for (int i = 0; i < __categoryIndex.Length; i++)
		{
			if (__categoryIndex[i] == _category)
			{
				cid ++ ;
				if (cid == _runNumber)
				{
					return i;
				}
			}
		}

		return __categoryIndex.Length;
	}

	/// <summary>
	/// Chooses the run a judge should score next and writes it into _index. When _judgeIndex is -1
	/// it is set to the run's first judge missing a score, or to 0. With several lines, a requested
	/// index is kept (returning null) when it is its line's first run or the previous run of its
	/// line has content or has started. Otherwise it returns the first non-validated run this judge
	/// has not scored, limited to the requested run's line when one was found.
	/// </summary>
	public BSEventMgtHeatRun getFirstRunWithScoreToEnter( ref int _index , ref int _judgeIndex)
	{
		bool keepIndex = false;

		int runCategory = -1;
		if (__nbLines > 1 && _index >= 0 && _index < __categoryIndex.Length)
		{
			runCategory = __categoryIndex[_index] ;
			int runNumber = getRunNumberWithinCategory(_index , runCategory );

			if (runNumber == 1)
			{
				keepIndex = true;
			}
			else
			{
				int previousRunIndex = findRunIndexOfRunNumberInCategory( runNumber - 1 , runCategory );
			
				if (previousRunIndex < __runs.Count && __runs[previousRunIndex] != null )
				{
					if ( !__runs[previousRunIndex].isEmpty() || __runs[previousRunIndex].isStarted() )
					{
						keepIndex = true;
					}
				}
			}
		}


		// A null run slot ends the scan with that slot's index and a null return.
		if (keepIndex == false)
		{
			int foundRunNumber = 1;

			for (int i=0;i<__runs.Count; i++)
			{
				bool runIsInCategory = true;

				if (runCategory >= 0)
				{
					if (i < __categoryIndex.Length)
					{
						runIsInCategory = runCategory == __categoryIndex[i] ;
					}
					else
					{
						runIsInCategory = false;
					}
				}

				if (runIsInCategory)
				{
					if (__runs[i] != null)
					{
						if ( !__runs[i].isValidated() && ! __runs[i].judgeScoreEntered( _judgeIndex ) )
						{
							if (_judgeIndex == -1)
							{
								_judgeIndex = __runs[i].getFirstJudgeMissingScore() ;
							}
							
							_index = i ;
							return __runs[i] ;
						}
					}
					else
					{
						_index = i ;
						return null ;
					}
					foundRunNumber ++ ;
				}
			}
			
			// With no candidate, _index goes to the line's next run position or to the end of the
			// run list. Two scored runs in the line make foundRunNumber 3, so the result is the
			// third position of that line or the array length.
			if (runCategory != -1)
			{
				_index = findRunIndexOfRunNumberInCategory( foundRunNumber, runCategory );
			}
			else
			{
				_index = __runs.Count ;
			}
		}

		if (_judgeIndex == -1)
			_judgeIndex = 0 ;

		return null ;
	}

	/// <summary>
	/// Only non-validated runs are considered; complete ones need _scoresOk, and incomplete ones
	/// need _scoresNotOk and some content.
	/// </summary>
	public List<BSEventMgtHeatRun> getWaitingRuns( bool _scoresOk, bool _scoresNotOk )
	{
		List< BSEventMgtHeatRun> list = new List< BSEventMgtHeatRun> ();

		for (int i=0;i<__runs.Count;i++)
		{
			if (__runs[i] != null && __runs[i].isValidated() == false)
			{
				if ( __runs[i].allScoresEntered())
				{
					if (_scoresOk )
						list.Add( __runs[i] );
				}
				else
				{
					if (_scoresNotOk && __runs[i].isEmpty() == false )
						list.Add( __runs[i] );
				}
			}
		}
		
		return list;
	}

	/// <summary>
	/// Each run with all judge scores gets its computed final score through setRunFinalScore, which
	/// rebuilds scores on every call. The other non-validated runs are cancelled and then removed
	/// when only one line is used.
	/// </summary>
	public void cancelAllWaitingRuns()
	{
		for (int i=0;i<__runs.Count;i++)
		{
			if (__runs[i] != null && __runs[i].isValidated() == false)
			{
				if (__runs[i].allScoresEntered())
				{
					float tmpScore = __runs[i].calculateFinalScore();
					List<float> tmpJudgesScores = __runs[i].getScores(true);

					setRunFinalScore( i , tmpScore, ISString.Serialize(tmpJudgesScores, '|') );
				}
				else
				{
					__runs[i].cancel();
				}
			}
		}

		removeCanceledRuns();
	}
	
	public void cancelAllWaitingInterferences()
	{
		int i = 0;
		// The index moves forward only when nothing is removed, so adjacent waiting entries are
		// not skipped.
		while (i < __interferences.Count)
		{
			if (__interferences[i].isWaiting() )
			{
				__interferences.RemoveAt(i);
			}
			else
				i++;
		}
	}

	//cannot remove runs when there multiple lines. 
	protected void removeCanceledRuns()
	{
		// With several lines a run's position is its key into __categoryIndex, and removing a run
		// would move every later run onto another entry's line.
		if (__nbLines > 1 )
			return ;

		//remove the run.
		int i = 0 ;
		while (i < __runs.Count)
		{
			if (__runs[i].isCancelled() )
			{
				__runs.RemoveAt(i);
			}
			else
				i++;
		}
	}

	public void cancelRun( int _index , bool _reset = false)
	{
		if (_index < 0 )
			return ;

		startRun(_index);

		__runs[_index].cancel();

		if (_reset)
			reopenRun(_index);
	}

	/// <summary>
	/// isOldInterference is read before reopen, so the decision uses the run's earlier state. The
	/// slot-0 interference is then deleted without its own rebuild, so scores are rebuilt only
	/// once, at the end.
	/// </summary>
	public void reopenRun( int _index )
	{
		if (_index < 0 )
			return ;

		startRun(_index);
		
		bool zeroForOldInterference = __runs[ _index ].isOldInterference();

		__runs[_index].reopen();

		if (zeroForOldInterference)
			deleteInterference( _index , 0 , false );

		rebuildScores();
	}

	/// <summary>
	/// The value is compared exactly to -15.0f: that value gives a priority interference, and any
	/// other value a normal one. The new interference is validated at once, and scores are not
	/// rebuilt here.
	/// </summary>
	public void setRunAsInterference( int _riderIndex, int _index , float _interference )
	{
		if (_index < 0 )
			return ;

		startRun(_index);
		
		bool isPriority = _interference == -15.0f;
		
		__runs[ _index ].setScoreFromInterference(0.1f, true);

		addInterference( _riderIndex,  _index ,0 , isPriority ).validateAll() ;
	}

	//run interferences
	public BSEventMgtHeatInterference addInterference( int _riderIndex, int _waveIndex,
	                                                   int _slot = 0,
	                                                   bool _isPriority = false,
	                                                   int _otherRider = -1,int _otherWave = -1, int _otherSlot = 0)
	{
		// Appended without a duplicate check, and findInterference returns the first entry that
		// matches; scores are not rebuilt.
		BSEventMgtHeatInterference tmpInt = new BSEventMgtHeatInterference(_riderIndex, __nbJudges, _waveIndex,  _isPriority, _slot,_otherRider,_otherWave, _otherSlot ) ;
		__interferences.Add ( tmpInt ) ;
		return tmpInt;
	}
	//runs

	public List<BSEventMgtHeatRun> getRuns(bool _onlyValidated = false, bool _notNull = false)
	{
		// _onlyValidated takes precedence over _notNull, which filters on isEmpty() == false. With
		// neither flag the live list is returned, so changes to it change this participant.
		if (_onlyValidated)
		{
			List< BSEventMgtHeatRun> runs = new List< BSEventMgtHeatRun> () ;
			for (int i=0;i<__runs.Count;i++)
			{
				if ( __runs[i].isValidated() )
				{
					runs.Add ( __runs[i] );
				}
			}
			return runs;
		}
		else if (_notNull)
		{
			List< BSEventMgtHeatRun> runs = new List< BSEventMgtHeatRun> () ;
			for (int i=0;i<__runs.Count;i++)
			{
				if ( __runs[i].isEmpty() == false )
				{
					runs.Add ( __runs[i] );
				}
			}
			return runs;
		}

		return __runs;
	}

	public BSEventMgtHeatRun getRunAt( int _index, bool _start = true )
	{
		if (_index < 0 )
			return null;

		// With _start the run is created when missing; without it an index past the end gives
		// null.
		if (_start)
		{
			startRun(_index);
			return __runs[_index];
		}
		else
		{
			if (_index >= __runs.Count )
				return null;

			return __runs[_index];
		}

	}

	public float getScoreAt( int _index )
	{
		BSEventMgtHeatRun tmpRun = getRunAt( _index,false);
		// Runs that are not validated report 0 even when they hold a score.
		if (tmpRun != null && tmpRun.isValidated()  )
		{
			return tmpRun.getScore(true,true,true) ;
		}

		return 0 ;
	}

	public int getNextRunIndex( )
	{
		// Equals the run count, which is the position startRun would append next.
		return __runs.Count;
	}

	public int getRunNotFinishedIndex( )
	{
		for (int i=0;i<__runs.Count;i++)
		{
			if( __runs[i].isStarted() && __runs[i].isFinished() == false )
			{
				return i;
			}
		}
		
		return -1;
	}

	//scores
	public void addJudgeScoreToRun( int _runIndex, int _judgeIndex, float _score)
	{
		// Negative indexes are logged and ignored. Judge scores do not trigger rebuildScores; the
		// ranking changes only once setRunFinalScore stores the final score.
		if (_runIndex < 0 || _judgeIndex < 0 )
		{
			Debug.LogError("Error: runIndex = "+ _runIndex +", judge="+_judgeIndex);
			return ;
		}
		
		startRun(_runIndex);
		__runs[ _runIndex].setJudgeScore( _judgeIndex  , _score) ;
	}

	public void addJudgeTrickOverallToRun( int _runIndex, int _judgeIndex, int _score)
	{
		if (_runIndex < 0 || _judgeIndex < 0 )
		{
			Debug.LogError("Error: runIndex = "+ _runIndex +", judge="+_judgeIndex);
			return ;
		}
		
		startRun(_runIndex);
		__runs[ _runIndex].setTricksOverall( _judgeIndex  , _score) ;
	}

	public void addJudgeTrickScoresToRun( int _runIndex, int _judgeIndex, string _scores)
	{
		if (_runIndex < 0 || _judgeIndex < 0 )
		{
			Debug.LogError("Error: runIndex = "+ _runIndex +", judge="+_judgeIndex);
			return ;
		}
		
		startRun(_runIndex);
		__runs[ _runIndex].setTrickScores( _judgeIndex  , _scores) ;
	}

	public void setRunTime(int _runIndex,float _time)
	{
		if (_runIndex < 0  )
		{
			Debug.LogError("Error: runIndex = "+ _runIndex);
			return ;
		}
		
		startRun(_runIndex);
		__runs[ _runIndex].setRunTime( _time ) ;
	}

	public void setRunFinalScore( int _runIndex,float _score, string _judgesScores)
	{
		if (_runIndex < 0 )
		{
			return ;
		}

		startRun(_runIndex);
		__runs[ _runIndex].setScore( _score) ;
		__runs[ _runIndex].setJudgesScoresFromString( _judgesScores) ;

		// The ranking is rebuilt because the run's final score has changed.
		rebuildScores();
	}

	public void setInterferenceFinal(int _runIndex,int _slot, int _score, string _judgesScores)
	{
		BSEventMgtHeatInterference inter = findInterference(_runIndex,_slot);

		if (inter == null)
			return ;

		inter.setScore(_score) ;
		inter.setJudgesScoresFromString( _judgesScores) ;
		
		// Only a score of 1 on slot 0 flags the run; any other result leaves the run's
		// interference flag as it was.
		if (_score == 1 && _slot == 0)
		{
			markRunAsInterference(_runIndex,true) ;
		}

		rebuildScores();
	}

	public void reopenInterference(int _runIndex,int _slot)
	{
		BSEventMgtHeatInterference inter = findInterference(_runIndex,_slot);
		
		if (inter == null)
			return ;
			
		// Only a validated interference can be reopened, and doing so clears the run's
		// interference flag whatever the slot.
		if ( inter.isValidated() == false)
			return ;

		inter.reopen();

		markRunAsInterference(_runIndex,false) ;

		rebuildScores();
	}

	public void deleteInterference(int _runIndex, int _slot, bool _rebuildScores = true)
	{
		BSEventMgtHeatInterference inter = findInterference(_runIndex,_slot);
		if (inter == null)
			return ;

		__interferences.Remove(inter);

		markRunAsInterference(_runIndex,false) ;

		if (_rebuildScores)
			rebuildScores();
	}


	/// <summary>
	/// Rebuilding is off by default because each caller rebuilds after its own changes.
	/// </summary>
	protected void markRunAsInterference(int _runIndex, bool _isInterference, bool _rebuildScores = false )
	{
		if (_runIndex < 0 )
			return ; 
		
		startRun(_runIndex);
		
		__runs[_runIndex].setInterference(_isInterference);
		
		if (_rebuildScores)
			rebuildScores();
	}

	protected void fixCategoryIndex()
	{
		bool needsUpdate = false;
		if (__categoryIndex == null)
		{
			needsUpdate = true;
		}
		else if ( __categoryIndex.Length < __runs.Count)
		{
			needsUpdate = true ;
		}

		if (needsUpdate == true)
		{
			__categoryIndex = ISUtils.CreateArray(__runs.Count,0);
		}
	}
	
	protected void updateSortedList()
	{		
		fixCategoryIndex();

		// Positions that no run fills stay 0.
		__scoresSorted = ISUtils.CreateList( __categoryIndex.Length , 0f); 

		int nbUsedLines = BSEventMgtScoringRules_judging.GetNbLinesToCountFromLinesCalculation(__linesCalculation , __nbLines);
		
		for (int lineId=0; lineId < nbUsedLines ;lineId ++)
		{
			List<float> tmpScoresList = new List<float>();
			
			List< BSEventMgtHeatRun> onlyValidatedRuns = new List< BSEventMgtHeatRun> () ;
			

			for (int i=0;i<__runs.Count;i++)
			{
				if (nbUsedLines == 1 ||  __categoryIndex[i] == lineId)
				{
					if (__runs[i] != null)
					{
						onlyValidatedRuns.Add( __runs[i] );
						tmpScoresList.Add( __runs[i].getScore(true,true,true) ); 
					}
				}
			}

			// Sorted highest first.
			tmpScoresList.Sort( delegate(float a, float b) { return b.CompareTo(a) ; } );


			
			//final best run detection.
			int nbRunsInCurrentLine = nbUsedLines > 1   ? __nbRunsToCount / nbUsedLines : __nbRunsToCount  ;
			// Each line may flag nbRunsToCount / lines best runs, using integer division: 5 runs
			// over 2 lines gives 2 per line.
			int nbBestRunRemainThatCanBeDefined = nbRunsInCurrentLine;
			List<int> chosenBestRunIndexes = new List<int>();

			// Runs are visited in run order. A run is flagged when its score equals a
			// not-yet-claimed entry among the line's top slots, and claiming by position handles
			// ties: with scores 6, 6 and 4 and two slots, the two 6s claim positions 0 and 1 and
			// the 4 finds none. Cancelled runs, interference runs and negative scores are never
			// flagged, yet their scores stay in the sorted list.
			for (int i=0;i<onlyValidatedRuns.Count;i++)
			{
				if (onlyValidatedRuns[i] != null)
				{
					bool isOneOfBestRun = false;
					
					if (nbBestRunRemainThatCanBeDefined > 0)
					{
						if ( ! onlyValidatedRuns[ i ].isCancelled()
						    && ! onlyValidatedRuns[ i ].isInterference()
						    )
						{
							float tmpRunScore = onlyValidatedRuns[ i ].getScore(true,true,true);
							
							//detect if one item is in the bestScore list, if yes, set __isBest=true, else set __isBest = false
							if (tmpRunScore >= 0 )
							{
								for (int j=0;j<nbRunsInCurrentLine;j++)
								{
									if (j < tmpScoresList.Count && chosenBestRunIndexes.Contains(j) == false)
									{
										if (tmpScoresList[j] == tmpRunScore)
										{
											isOneOfBestRun = true;
											nbBestRunRemainThatCanBeDefined --;
											chosenBestRunIndexes.Add( j); 
											break;
										}
									}
								}
							}
						}
					}

					onlyValidatedRuns[ i ].setIsBest(isOneOfBestRun);
				}
			}

			for (int i=0;i<tmpScoresList.Count;i++)
			{
				int index = i * nbUsedLines + lineId;

				if (index < __scoresSorted.Count)
				{
					__scoresSorted[ index ] = tmpScoresList[i];
				}
			}
		}
		
		__scoresSortedValue = ISUtils.CopyList<float> ( __scoresSorted );
		
		// Re-sorts each row of nbUsedLines entries, so [8,9,5,7] becomes [9,8,7,5] and the best
		// scores across lines come first.
		if (nbUsedLines > 1)
		{
			int nbRunsInCurrentLine = __scoresSortedValue.Count / nbUsedLines  ;	

			for (int i=0;i<nbRunsInCurrentLine;i++)
			{
				List<float> tmpScoresList = new List<float>();

				for (int lineId=0; lineId < nbUsedLines ;lineId ++)
				{
					int index = i * nbUsedLines + lineId;

					float tmpScore = 0 ;

					if (index < __scoresSortedValue.Count)
					{
						tmpScore = __scoresSortedValue[ index ];
					}
					
					tmpScoresList.Add( tmpScore ) ;
				}


				tmpScoresList.Sort( delegate(float a, float b) { return b.CompareTo(a) ; } );

				for (int j=0;j<nbUsedLines;j++)
				{
					int index = i * nbUsedLines + j;

					if (index < __scoresSortedValue.Count)
					{
						__scoresSortedValue[ index ] = tmpScoresList[j];
					}
				}

			}
		}
	}
	
	public int getNbRunsToCount()
	{
		return __nbRunsToCount ;
	}
	
	public int getTotalCalculationMethod()
	{
		return __totalCalculation;
	}

	//interferences
	public int getNbInterferences()
	{
		// Counts only confirmed interferences; waiting ones do not turn on getBest's multipliers.
		int nb = 0;
		for (int i=0;i<__interferences.Count;i++)
		{
			if (__interferences[i].isConfirmed())
			{
				nb ++ ;
			}
		}

		return nb;
	}
	
	public int getNbInterferencesPriority()
	{
		int nb = 0;
		for (int i=0;i<__interferences.Count;i++)
		{
			if (__interferences[i].isConfirmed() && __interferences[i].isPriority() )
			{
				nb ++ ;
			}
		}
		
		return nb;
	}
	
	public int getNbInterferencesNormal()
	{
		int nb = 0;
		for (int i=0;i<__interferences.Count;i++)
		{
			if (__interferences[i].isConfirmed() && __interferences[i].isPriority() == false)
			{
				nb ++ ;
			}
		}
		
		return nb;
	}

	/// <summary>
	/// Sums the first _nbRunsToCount entries of __scoresSortedValue through getBest with
	/// multipliers, rounding to two decimals at each stage; -1 arguments take the stored rules.
	/// Calculation 1 averages when more than one run counts. Deductions are then subtracted with a
	/// floor of 0: best runs 7 and 6 averaged give 6.5, a deduction of 2 gives 4.5, and a deduction
	/// of 8 gives 0.
	/// </summary>
	public float getTotalPoints( int _nbRunsToCount = -1 , int _totalCalculation = -1)
	{
		if (_nbRunsToCount == -1) //form BSEvent, there will be many calls for each heat (for start list, after run selection, when ranking, etc).
			_nbRunsToCount = __nbRunsToCount  ;
			
		if (_totalCalculation == -1) //form BSEvent, there will be many calls for each heat (for start list, after run selection, when ranking, etc).
			_totalCalculation = __totalCalculation ;
		
		float total = 0;
		
		if(__scoresSortedValue.Count < _nbRunsToCount)
			_nbRunsToCount = __scoresSortedValue.Count ;
		
		// Zero runs to count, or an empty list, returns 0 without applying deductions.
		if (_nbRunsToCount == 0)
			return total ;
		
		
		for (int i=0;i<_nbRunsToCount;i++)
		{
			total += getBest( i ,0,-1,true,true);
		}

		total = Mathf.Round( total * 100.0f ) / 100.0f ;

		if (_totalCalculation == 1 )
		{
			if ( _nbRunsToCount > 1)
			{
				total /= _nbRunsToCount ;
				total = Mathf.Round( total * 100.0f ) / 100.0f ;
			}
		}
	


		int deductionTotal = getDeductionTotal();

		if (deductionTotal > 0 )
		{
			total -= deductionTotal ;

			if (total < 0 )
				total = 0;

			total = Mathf.Round( total * 100.0f ) / 100.0f ;
		}

		return total;
	}
	
	protected List<float> getInterferencesMultiplier()
	{
		// Takes the multiplier of every interference, confirmed or not, sorted ascending.
		List<float> tmpList = new List<float>();
		
		for(int i=0;i<__interferences.Count;i++)
		{
			tmpList.Add( __interferences[i].getMultiplier() );
		}
		
		tmpList.Sort();
		
		return tmpList;
	}

	/// <summary>
	/// Builds a readable sum such as "8 + 5 - 2" from __scoresSorted, not the row-sorted list, with
	/// multipliers applied. With several lines it prints one subtotal per line, each adding that
	/// line's top nbRunsToCount / lines interleaved entries; a missing position adds 0. Deductions
	/// appear as a final minus term only when positive.
	/// </summary>
	public string getScoreCalculation()
	{
		string txt = "";

		// With one line, only as many terms as runs done are printed.
		int nb = Mathf.Min( getNbRunsDone() ,  __nbRunsToCount );
		
		int nbUsedLines = BSEventMgtScoringRules_judging.GetNbLinesToCountFromLinesCalculation(__linesCalculation , __nbLines);

		if (nbUsedLines > 1)
		{
			nb = __nbRunsToCount / nbUsedLines;

			for (int lineId=0; lineId < nbUsedLines ;lineId ++)
			{
				float tmpLineTotal = 0f;

				for(int i = 0; i < nb; i++)
				{
					int tmpIndex = lineId + i*nbUsedLines;
					
					float tmpScore = getBest( tmpIndex, 0 , -1 , true, false );
					tmpLineTotal +=  tmpScore;
				}

				if (lineId > 0)
				{
					txt += " + " ;
				}
				txt += tmpLineTotal.ToString("0.##") ; 
			}
		}
		else
		{
			for(int i = 0; i < nb; i++)
			{
				if (i > 0) txt += " + " ;
				
				float tmpScore = getBest( i, 0 , -1 , true, false );
				txt +=  tmpScore.ToString("0.##");
				
			}
		}
		
		int deductionTotal = getDeductionTotal();
		if (deductionTotal > 0 )
		{
			txt += " - " + deductionTotal.ToString();
		}
		
		return txt;
	}

	/// <summary>
	/// Returns the rounded score at _index in the chosen sorted list, or _default when the index is
	/// out of range. When a confirmed interference exists, sorted multipliers are placed from the
	/// last counted position down to 0 and then upward from _nbRunsToCount. With 2 counted runs and
	/// multipliers m0≤m1≤m2, position 1 gets m0, position 0 gets m1 and position 2 gets m2; every
	/// other position keeps 1.
	/// </summary>
	public float getBest(int _index  = 0 , float _default = 0 , int _nbRunsToCount = -1, bool _checkInterference = true, bool _useValueSort = false)
	{
		if (_nbRunsToCount == -1) //form BSEvent, there will be many calls for each heat (for start list, after run selection, when ranking, etc).
			_nbRunsToCount = __nbRunsToCount  ;
		
		int runCount = _useValueSort ? __scoresSortedValue.Count : __scoresSorted.Count;

		if (_index >= 0 && _index < runCount )
		{
			float score  = _useValueSort ? __scoresSortedValue[ _index ] : __scoresSorted[ _index ] ;

			if (getNbInterferences() > 0)
			{
				if (_checkInterference )
				{
					List<float> mult = getInterferencesMultiplier() ;
					
					float[] multArray = ISUtils.CreateArray( runCount  , 1.0f ); 

					int multIndex = _nbRunsToCount - 1;

					for (int i=0;i<mult.Count;i++)
					{
						// Multipliers that land past the list end are dropped.
						if (multIndex < multArray.Length)
						{
							multArray[ multIndex ] = mult[i] ;
						}

						if (multIndex == 0)
						{
							multIndex = _nbRunsToCount;
						}
						else if (multIndex < _nbRunsToCount)
						{
							multIndex --;
						}
						else
						{
							multIndex ++;
						}
					}
					
					
					score *= multArray[ _index ] ;
					
				}
			}
			
			score = Mathf.Round( score * 100.0f ) / 100.0f ;
			
			return score;
		}
		
		return _default;

	}




	/// <summary>
	/// Averages every run's score from the last rebuild, counted or not; with no runs the result is
	/// 0.
	/// </summary>
	public float getAverage()
	{
		float total = 0;
		if (__scores.Count > 0 )
		{
			for (int i=0;i<__scores.Count;i++)
			{
				total += __scores[i];
			}
			total /= __scores.Count;
		}
		
		total = Mathf.Round( total * 100.0f ) / 100.0f ;
		
		return total;
	}

	/// <summary>
	/// Counts the runs present at the last rebuildScores, whatever their state.
	/// </summary>
	public int getNbRunsDone()
	{
		return __scores.Count;
	}

	
	/// <summary>
	/// Positive when this participant is ahead. On a tie it retries with fewer counted runs, from
	/// one less down to 1, then with more runs than the rules count. It stops at the first non-zero
	/// difference or when this participant's total equals the previous try. With summed totals,
	/// [9,8,7] against [9,8,6] ties at 2 runs and at 1 run, then differs by 1 at 3 runs.
	/// </summary>
	public float getPointsDifference( BSEventMgtHeatParticipant_judging _bItem, int _totalCalculationMethod = -1)
	{
		
		int aCount = __nbRunsToCount;
		
        float aScore = getTotalPoints(-1,_totalCalculationMethod);
        float bScore =  _bItem.getTotalPoints(-1,_totalCalculationMethod);

		float diff = aScore - bScore ;
		if (diff == 0)
		{
			//try to find the difference with less runs.
			aCount --; 
			
			for (; aCount > 0 && diff == 0;aCount--)
			{
				aScore = getTotalPoints(aCount,_totalCalculationMethod);
				bScore = _bItem.getTotalPoints(aCount,_totalCalculationMethod);
				diff = aScore - bScore ;
			}
			
			
			
			if (diff == 0)
			{
			
				aCount = __nbRunsToCount;
	
				float aScorePrev = 0;
				do
				{
					aCount ++ ; 
					aScorePrev = aScore;

					aScore = getTotalPoints(aCount,_totalCalculationMethod);
					bScore = _bItem.getTotalPoints(aCount,_totalCalculationMethod);
					diff = aScore - bScore ;
				}while (diff == 0 && aScorePrev != aScore);
				
			}
			
		}
		
		diff = Mathf.Round( diff * 100.0f ) / 100.0f ;
		
		return diff;
    }

	
	//in list, we put the highest one first.
	public int CompareTo(BSEventMgtHeatParticipant_judging _bItem)
	{
		// A null other ranks below this one; otherwise the result follows the sign of
		// getPointsDifference, so more points compares greater.
		if (_bItem == null)
		{
			//this is bigger.
			return 1;
		}
		
		if (this == _bItem)
		{
			return 0;
		}
		
		float diff = getPointsDifference(_bItem);
		
		if (diff == 0 )
		{
			return 0;
		}
		else if (diff > 0 )
		{
			return 1;
		}
		else
		{
			return -1;
		}
    }

	public string getJerseyColor()
	{
		return __jerseyColor;
	}

	
	public void setJerseyColor( string _color )
	{
		__jerseyColor = BSDelegationRules.FormatJerseyColor( _color );
	}

	/// <summary>
	/// Estimates the score this participant needs to pass _rider. It takes the rider's summed total
	/// plus 0.01, adds this participant's surplus deductions, and subtracts this participant's best
	/// runs except the last counted one, leaving out one more per confirmed priority interference.
	/// Example with no interferences or deductions: rider 15, own best 8 and 5, and two counted
	/// runs give 15.01 - 8 = 7.01. When needIsDifference holds, it is simply the gap between the
	/// two totals.
	/// </summary>
	public float calculateNeed( BSEventMgtHeatParticipant_judging _rider , float _scoreMax )
	{
		if (_rider == null)
			return 0;
		
		float need = _rider.getTotalPoints(-1,0) + 0.01f ;

		
		if ( needIsDifference() ) //transfer heat
		{
			float myScore = getTotalPoints(-1 , 0);
			return need  - myScore;
		}

		int nbInterferencesPriority = getNbInterferencesPriority() ; 
		int nbInterferencesNormal = getNbInterferencesNormal()  ; 
		
		int nbRunToCountMinusPrio = __nbRunsToCount - 1 - nbInterferencesPriority ;
		
		
		int nbDiffPenalty = getDeductionTotal() - _rider.getDeductionTotal() ;
		// Only this participant's extra deductions count; having fewer deductions than the rider
		// counts as 0.
		if (nbDiffPenalty < 0) nbDiffPenalty = 0;
		
		need += nbDiffPenalty;
		
		//get my actual 1st , 2nd or 3rd run
		for (int i=0;i<nbRunToCountMinusPrio;i++)
		{
			need -= getBest( i , 0 ,-1,true);
		}
		
		//interferences
		if (nbInterferencesNormal >= 1)
		{
			need *= 2.0f; //consider i will have an interference. and he will not win.
			bool needIsOk = false;

			// The need is doubled; if it then beats any best run in the last nbInterferencesNormal
			// counted positions, it is recomputed with those runs at half value.
			int tmpStart = nbRunToCountMinusPrio-nbInterferencesNormal ;
			int tmpEnd = nbRunToCountMinusPrio;
			if (tmpStart < 0 )
				tmpStart = 0;

			for (int i=tmpStart;i<tmpEnd;i++)
			{
				if ( need > getBest( i , 0 ,-1,true))
				{
					needIsOk = true;
					break;
				}
			}

			if (needIsOk)
			{
				//one of my runs can be at score 0. 
				need = _rider.getTotalPoints(-1,0) + nbDiffPenalty + 0.01f; 			
				for (int i=0;i<nbRunToCountMinusPrio;i++)
				{
					if (i >= tmpStart )
						need -= getBest( i , 0 ,-1,true) / 2.0f ; 
					else
						need -= getBest( i , 0 ,-1,true) ; 
				}
			}
		}
		
		//calculate with remaining laps
		if (need > _scoreMax)
		{
			// Counted positions left to score: with need 12, _scoreMax 10, two counted runs and
			// one run done, one lap remains and 10 < 12, so the need falls back to the rider's
			// total plus deductions plus 0.01.
			int lapLeft = nbRunToCountMinusPrio + 1 - getNbRunsDone();
			
			if (lapLeft < 0 )
				lapLeft = 0;
			
			if (lapLeft * _scoreMax < need)
			{
				need = _rider.getTotalPoints(-1,0)  + nbDiffPenalty + 0.01f ; //nothing is possible.
			}
		}
		
		need = Mathf.Round( need * 100.0f ) / 100.0f ;
		
		return need;
	}
	

	//crowd judging
	public void startCrowdJudging(int _index, DateTime _time , int _dt)
	{
		if (_index < 0 )
			return ;
		
		startRun(_index);

		__runs[ _index ].openCrowdScore( _time , _dt );
	}

	public void stopCrowdJudging(int _index, float _score,int _size)
	{
		if (_index < 0 )
			return ;
		
		startRun(_index);
		
		__runs[ _index ].setCrowdScore( _score ,_size );
	}

	public void closingCrowdJudging(int _index)
	{
		if (_index < 0 )
			return ;
		
		startRun(_index);
		
		__runs[ _index ].closingCrowdScore();
	}

	public List<BSEventMgtHeatRun> getExpiredCrowdJudgingRuns()
	{
		List< BSEventMgtHeatRun> tmpList = new List<BSEventMgtHeatRun>();
		
		for (int i=0;i<__runs.Count ;i++)
		{
			if ( __runs[i].isCrowdExpired() )
			{
				tmpList.Add(__runs[i]);
			}
		}
		
		return tmpList;
	}

	public List<BSEventMgtHeatRun> getWaitingCrowdJudgingRuns()
	{
		List< BSEventMgtHeatRun> tmpList = new List<BSEventMgtHeatRun>();
		
		for (int i=0;i<__runs.Count ;i++)
		{
			if ( __runs[i].isCrowdScoreWaiting() )
			{
				tmpList.Add(__runs[i]);
			}
		}
		
		return tmpList;
	}
	public bool hasCrowdJudgingWaitingRuns( )
	{
		
		for (int i=0;i<__runs.Count ;i++)
		{
			if ( __runs[i].isCrowdScoreWaiting() )
			{
				return true;
			}
		}
		
		return false;
    }
	
	public float getBestCrowdScore()
	{
		BSEventMgtHeatRun tmpRun = getBestCrowdRun();
		
		if (tmpRun == null)
		{
			// -2 means that no run has a crowd score above -2.
			return -2 ;
		}
		
		return tmpRun.getCrowdScore() ;
	}
	
	public BSEventMgtHeatRun getBestCrowdRun()
	{
		
		int runIndex = -1 ;
		// Any crowd score above -2 qualifies. Ties keep the earliest run, and no qualifying run
		// gives null.
		float bestSc = -2 ;
		for (int i=0;i<__runs.Count ;i++)
		{
			
			float sc = __runs[i].getCrowdScore() ;
			if ( sc > bestSc )
			{
				runIndex = i;
				bestSc = sc;
			}
		}

		if (runIndex >= 0 )
			return __runs[runIndex];

		return null ;
	}

	public BSEventMgtHeatRun getBestRun()
	{
		int runIndex = -1 ;
		// Only runs scoring above 0 qualify, and ties keep the earliest run.
		float bestSc = 0 ;

		for (int i=0;i<__runs.Count ;i++)
		{
			
			float sc = __runs[i].getScore(true,true,true) ;

			if ( sc > bestSc )
			{
				runIndex = i;
				bestSc = sc;
			}
		}
		
		if (runIndex >= 0 )
			return __runs[runIndex];
		
		return null ;
	}

	public int getNextDeductionIndex()
	{
		// One more than the highest getIndexInRider, or 1 when none is positive, so numbers below
		// the maximum freed by deletions are not reused.
		int lastIndex = 0;
		for (int i=0;i<__deductions.Count ;i++)
		{
			int ind = __deductions[i].getIndexInRider();

			if (ind > lastIndex)
				lastIndex = ind;
		}

		return lastIndex + 1 ;
	}

	public void addDeduction( int _riderIndex  ,int _index, string _name, int _value )
	{
		BSEventMgtHeatDeduction deduc = new BSEventMgtHeatDeduction(_riderIndex,_index, _name, _value );
		
		__deductions.Add( deduc);
		// The total depends on deductions, so the ranking is rebuilt.
		rebuildScores();
	}

	public void deleteDeduction( int _index )
	{
		// Removes only the first deduction with that rider index, and rebuilds only when one was
		// found.
		int listIndex = -1;

		for (int i=0;i<__deductions.Count;i++)
		{
			if (_index == __deductions[i].getIndexInRider() )
			{
				listIndex = i;
				break;
			}
		}
		
		if (listIndex >= 0)
		{
			__deductions.RemoveAt(listIndex);
			rebuildScores();
		}
    }

	public int getDeductionTotal()
	{
		int tmpTotal = 0;

		for (int i=0;i<__deductions.Count;i++)
		{
			tmpTotal += __deductions[i].getValue();
		}

		return tmpTotal ;
	}

	public int getNbDeductions()
	{
		return __deductions.Count ;
	}

	public int getNbPenalties()
	{
		// Adds deductions of any value to confirmed interferences.
		return getNbDeductions() + getNbInterferences();
	}

	public List<BSEventMgtHeatDeduction> getDeductions()
	{
		return __deductions ;
	}
}

/*
 * Builds the lists of BSStatsPage objects that a stats screen shows, either from raw per-game
 * report rows or from precomputed keyed totals. The report path queries BSStatsDataLogReport with
 * count, average, max and sum helpers. The older Build and BuildMulti path reads named values from
 * BSStatsData content through toInt or toFloat, passing 0 as the fallback. Entry points pick a
 * builder by data type, and for heat results also by sport and team flag, and return an empty list
 * for cases they do not handle. Multi builders draw one coloured series per compared user on radar
 * or bar charts, with the colour chosen by list position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no fields. Each method builds new chart data and pages from its arguments on every call,
/// so nothing is cached or shared between calls.
/// </summary>
public static class BSStatsPageFactory
{
	// FROM DATALOG REPORTS (multi db)
	//-------------------------------------------------------------------------

	public static List<BSStatsPage> BuildFromReport( BSStatsDataLogReport _data )
	{
		if ( _data.getType() == BSDataLog.DataType.event_result )
			return BuildFromReport_eventResults( _data );

		if ( _data.getType() == BSDataLog.DataType.heat_result )
		{
			if ( BSApp.IsSportBvaldador( _data.getSport() ) )
			{
				if ( _data.getUserIsTeam() )
					return BuildFromReport_bvaldador( _data );
				return BuildFromReport_bvaldador_individual( _data );
			}
		}

		// default
		return new List<BSStatsPage>();
	}

	/// <summary>
	/// Only _data[0] is inspected, so every report is assumed to share the first report's type,
	/// sport and team flag. Unlike BuildFromReport, the sport branch does not check for
	/// heat_result, so any non-event type in a matching sport reaches the bvaldador builders.
	/// </summary>
	public static List<BSStatsPage> BuildFromReport_multi( List<BSStatsDataLogReport> _data )
	{
		// Returns early on an empty list, because the lines below read _data[0] and would throw on
		// an empty list.
		if ( _data.Count == 0 )
			return new List<BSStatsPage>();

		BSApp.Sport sport = _data[0].getSport();
		bool isTeam = _data[0].getUserIsTeam();

		if ( _data[0].getType() == BSDataLog.DataType.event_result )
			return BuildFromReport_multi_eventResults( _data );
			
		if ( BSApp.IsSportBvaldador( sport ) )
		{
			if ( isTeam )
				return BuildFromReport_multi_bvaldador( _data );
			return BuildFromReport_multi_bvaldador_individual( _data );
		}

		// default
		return new List<BSStatsPage>();
	}

	//////////////////////////////////////
	//	FROM B.S. DATA LOGS REPORTS
	//////////////////////////////////////

	public static List<BSStatsPage> BuildFromReport_eventResults( BSStatsDataLogReport _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		
		// summary
		int tournament_total = _data.countIfMoreThan( "rank", 0 );
		int tournament_wins = _data.countIfEquals( "rank", 1 );
		BSStatsChartData summary_bar_0 = new BSStatsChartData_value( "stats_event_result_summary_tournament_sum", tournament_total, BSStatUIChartMaterialConfiguration.Style.green, true );
		BSStatsChartData summary_bar_1 = new BSStatsChartData_value( "stats_event_result_summary_tournament_wins", tournament_wins, BSStatUIChartMaterialConfiguration.Style.blue, true );
		BSStatsChartData summary_bar_2 = new BSStatsChartData_pourcentageCircle( "stats_event_result_summary_tournament_wins_percentage", tournament_wins, tournament_total, BSStatUIChartMaterialConfiguration.Style.orange, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_event_result_summary_title", summary_bar_0, summary_bar_1, summary_bar_2, _translate:true, _subscriptionLevel:1 ) );

		// rank comparison
		BSStatsChartData_pie rank_pie = new BSStatsChartData_pie( "stats_event_result_rank_comparison_average", _data.avgIfMoreThan( "rank", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		rank_pie.setValues( _data.countIfEquals( "rank", 1 ), _data.countIfEquals( "rank", 2 ), _data.countIfEquals( "rank", 3 ), _data.countIfEquals( "rank", 5 ), _data.countIfMoreThan("rank", 5) );
		rank_pie.setLabels( "stats_event_result_rank_comparison_pie_label_rank_1", "stats_event_result_rank_comparison_pie_label_rank_2", "stats_event_result_rank_comparison_pie_label_rank_3", "stats_event_result_rank_comparison_pie_label_rank_5", "stats_event_result_rank_comparison_pie_label_rank_5_more" );
		pages.Add( BSStatsPage.BuildPie( "stats_event_result_rank_comparison_title", rank_pie, _translate:true, _subscriptionLevel:1 ) );

		// rounds comparison
		BSStatsChartData_pie round_pie = new BSStatsChartData_pie( "", -1, BSStatUIChartMaterialConfiguration.Style.green, true );
		round_pie.setValues( _data.countIfEquals( "round_id", "m1" ), _data.countIfEquals( "round_id", "m2" ), _data.countIfEquals( "round_id", "m3" ), _data.countIfNotIn( "round_id", new List<string>{ "m1", "m2", "m3" } ) );
		round_pie.setLabels( "stats_event_result_round_comparison_pie_label_round_1", "stats_event_result_round_comparison_pie_label_round_2", "stats_event_result_round_comparison_pie_label_round_3", "stats_event_result_round_comparison_pie_label_round_0" );
		pages.Add( BSStatsPage.BuildPie( "stats_event_result_round_comparison_title", round_pie, _translate:true, _subscriptionLevel:1 ) );

		return pages;
	}

	/// <summary>
	/// Builds one radar page at subscription level 2. Each report adds one series with four axes:
	/// ranked tournaments, wins, win rate and finals.
	/// </summary>
	public static List<BSStatsPage> BuildFromReport_multi_eventResults( List<BSStatsDataLogReport> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		// radar
		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( "stats_event_result_summary_tournament_sum", "stats_event_result_summary_tournament_wins", "stats_event_result_summary_tournament_wins_percentage", "stats_event_result_summary_nb_finals" );
		// Report i is drawn with styles[i]. GetStylesMulti returns eight styles, so a ninth report
		// would index past the array.
		for ( int i=0; i<_data.Count; ++i )
		{
			int total = _data[i].countIfMoreThan( "rank", 0 );
			int wins = _data[i].countIfEquals( "rank", 1 );
			
			// The win rate stays 0 when a user has no ranked rows, which avoids a division by
			// zero. Otherwise it is a fraction, not a percentage: 3 wins out of 12 gives 0.25.
			float win_rate = 0;
			if ( total > 0 )
				win_rate = (float)wins / total;

			// Finals are counted as rows whose round_id is m1, the same id the single-report round
			// pie puts under its round_1 label.
			int nb_finals = _data[i].countIfEquals( "round_id", "m1" );

			// Each series is keyed by user id. Its values follow the label order set above: total,
			// wins, win rate, finals.
			radar.addValues( _data[i].getUserId(), styles[i], total, wins, win_rate, nb_finals );
		}
		// Runs after the loop, so every user's series is already present when the radar is
		// normalized.
		radar.normalizeFromSumPerLabel();
		pages.Add( BSStatsPage.BuildRadarOrVS( "stats_event_result_multi_summary_title", radar, _translate:true, _subscriptionLevel:2 ) );

		return pages;
	}

	// BVALDADOR

	public static List<BSStatsPage> BuildFromReport_bvaldador( BSStatsDataLogReport _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		pages.Add( BuildBvaldaDorTeamSummary( _data ) );
		pages.Add( BuildBvaldaDorTeamSummaryPoints( _data ) );
		pages.Add( BuildGameLog( _data ) );
		pages.Add( BuildSummaryShootingPercentage( _data, "stats_game_result_summary_shooting_percentage_title" ) );
		pages.Add( BuildShotChart( _data ) );
		pages.Add( BuildWinLossComparison( _data ) );
		pages.Add( BuildRivalry( _data ) );
		return pages;
	}

	/// <summary>
	/// Adds five pages for an individual user: averages summary, shooting percentage, maxima, game
	/// log and shot chart. Either summary builder can contribute a null page when its sport arrays
	/// are empty or mismatched.
	/// </summary>
	public static List<BSStatsPage> BuildFromReport_bvaldador_individual( BSStatsDataLogReport _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		pages.Add( BuildSummaryIndividual( _data ) );
		pages.Add( BuildSummaryShootingPercentage( _data, "stats_game_result_summary_shooting_percentage_title" ) );
		pages.Add( BuildSummaryMax( _data, "stats_game_result_summary_max_title" ) );
		pages.Add( BuildGameLog( _data ) );
		pages.Add( BuildShotChart( _data ) );
		return pages;
	}

	/// <summary>
	/// Builds three radar pages comparing users: the team summary, then offense and defense. The
	/// offense and defense pages average each sport-specific field per report.
	/// </summary>
	public static List<BSStatsPage> BuildFromReport_multi_bvaldador( List<BSStatsDataLogReport> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();

		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();
		
		pages.Add( BuildBvaldaDorTeamSummary_multi( _data ) );
		pages.Add( BuildBvaldaDorOffenseSummary_multi( _data ) );
		pages.Add( BuildBvaldaDorDefenseSummary_multi( _data ) );

		return pages;
	}

	/// <summary>
	/// Builds two radar pages for individual users: offense and defense. Both come from
	/// BuildSummary_multi with per-sport arrays.
	/// </summary>
	public static List<BSStatsPage> BuildFromReport_multi_bvaldador_individual( List<BSStatsDataLogReport> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();

		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		pages.Add( BuildBvaldaDorOffenseIndividualSummary_multi( _data ) );
		pages.Add( BuildBvaldaDorDefenseIndividualSummary_multi( _data ) );

		return pages;
	}

	////////////

	public static BSStatsPage BuildBvaldaDorOffenseSummary_multi( List<BSStatsDataLogReport> _data )
	{
		string[] fields = BSStatsPageFactoryData.SummaryOffense_getLabelsFromSport( _data[0].getSport() );
		string[] labels = BSStatsPageFactoryData.SummaryOffense_getFieldsFromSport( _data[0].getSport() );
		return BuildSummary_multi( _data, fields, labels, "stats_heat_result_offense_title" );
	}

	/// <summary>
	/// Uses the same crossed naming as the offense builder. The label array still reaches _labels
	/// because of the argument order.
	/// </summary>
	public static BSStatsPage BuildBvaldaDorDefenseSummary_multi( List<BSStatsDataLogReport> _data )
	{
		string[] fields = BSStatsPageFactoryData.SummaryDefense_getLabelsFromSport( _data[0].getSport() );
		string[] labels = BSStatsPageFactoryData.SummaryDefense_getFieldsFromSport( _data[0].getSport() );
		return BuildSummary_multi( _data, fields, labels, "stats_heat_result_defense_title" );
	}

	/// <summary>
	/// Uses the same crossed naming and argument order as the team offense builder, but with the
	/// individual getters.
	/// </summary>
	public static BSStatsPage BuildBvaldaDorOffenseIndividualSummary_multi( List<BSStatsDataLogReport> _data )
	{
		string[] fields = BSStatsPageFactoryData.SummaryOffenseIndividual_getLabelsFromSport( _data[0].getSport() );
		string[] labels = BSStatsPageFactoryData.SummaryOffenseIndividual_getFieldsFromSport( _data[0].getSport() );
		return BuildSummary_multi( _data, fields, labels, "stats_heat_result_offense_title" );
	}

	/// <summary>
	/// Uses the same crossed naming and argument order as the team defense builder, but with the
	/// individual getters.
	/// </summary>
	public static BSStatsPage BuildBvaldaDorDefenseIndividualSummary_multi( List<BSStatsDataLogReport> _data )
	{
		string[] fields = BSStatsPageFactoryData.SummaryDefenseIndividual_getLabelsFromSport( _data[0].getSport() );
		string[] labels = BSStatsPageFactoryData.SummaryDefenseIndividual_getFieldsFromSport( _data[0].getSport() );
		return BuildSummary_multi( _data, fields, labels, "stats_heat_result_defense_title" );
	}

	////////////

	public static BSStatsPage BuildSummaryIndividual( BSStatsDataLogReport _data )
	{
		string[] labels = BSStatsPageFactoryData.SummaryIndividual_getLabelsFromSport( _data.getSport() );
		string[] fields = BSStatsPageFactoryData.SummaryIndividual_getFieldsFromSport( _data.getSport() );
		return BuildSummary( _data, labels, fields, "stats_heat_result_summary_title", false );
	}
	
	/// <summary>
	/// The crossed local names are cancelled by the argument order. Passing true for _isMax makes
	/// every tile show the report's maximum for its field.
	/// </summary>
	public static BSStatsPage BuildSummaryMax( BSStatsDataLogReport _data, string _title="stats_game_result_summary_max_title" )
	{
		string[] fields = BSStatsPageFactoryData.SummaryMax_getLabelsFromSport( _data.getSport() );
		string[] labels = BSStatsPageFactoryData.SummaryMax_getFieldsFromSport( _data.getSport() );
		return BuildSummary( _data, fields, labels, _title, true );
	}

	/// <summary>
	/// Passes _isMax as true, so BuildSummary takes its max branch. Each tile therefore shows the
	/// maximum of the named field, and the slash ratio branch is never reached here.
	/// </summary>
	public static BSStatsPage BuildSummaryShootingPercentage( BSStatsDataLogReport _data, string _title="stats_game_result_summary_shooting_percentage_title" )
	{
		string[] fields = BSStatsPageFactoryData.SummaryShootingPercentage_getLabelsFromSport( _data.getSport() );
		string[] labels = BSStatsPageFactoryData.SummaryShootingPercentage_getFieldsFromSport( _data.getSport() );
		return BuildSummary( _data, fields, labels, _title, true );
	}

	/// <summary>
	/// Returns null, not an empty page, when either array is empty or their lengths differ, and the
	/// callers add that null to their page lists. Only the first three label/field pairs are used,
	/// one per tile colour. Extra pairs are ignored, and missing pairs leave their tiles null.
	/// </summary>
	public static BSStatsPage BuildSummary( BSStatsDataLogReport _data, string[] _labels, string[] _fields, string _title, bool _isMax )
	{
		if ( _labels.Length == 0 || _fields.Length == 0 || _labels.Length != _fields.Length )
			return null;

		// fill bars (value or max values)
		BSStatUIChartMaterialConfiguration.Style[] styles = { BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style.orange };
		BSStatsChartData[] bars = new BSStatsChartData[3];
		// Caps the loop at the three tiles BSStatsPage.BuildSummary takes. With two pairs, bars[2]
		// stays null and is passed on as the third tile.
		int max = _labels.Length > 3 ? 3 : _labels.Length;
		for ( int i=0; i<max; ++i )
		{
			if ( _isMax )
			{
				// Max mode ignores any slash in the field name and passes the whole name to max.
				bars[i] = new BSStatsChartData_value( _labels[i], _data.max( _fields[i] ), styles[i], true );
			}
			else 
			{
				// '/'+"" turns the char into the string "/" before Contains is called. A field
				// such as "a/b" becomes a percentage circle of sum(a) against sum(b) over all
				// rows. A field with two or more slashes splits into more than two parts and
				// leaves its tile null.
				if ( _fields[i].Contains( '/'+"" ) )
				{
					string[] total_fields = _fields[i].Split( '/' );
					if ( total_fields.Length == 2 )
					{
						bars[i] = new BSStatsChartData_pourcentageCircle( _labels[i], _data.sum( total_fields[0] ), _data.sum( total_fields[1] ), styles[i], true );
					}

				}
				else 
				{
					// A field without a slash shows its per-row average.
					bars[i] = new BSStatsChartData_value( _labels[i], _data.avg( _fields[i] ), styles[i], true );
				}
			}
		}

		// The true and 1 are passed positionally, in the slots that other calls name _translate
		// and _subscriptionLevel.
		return BSStatsPage.BuildSummary( _title, bars[0], bars[1], bars[2], true, 1 );
	}
	
	/// <summary>
	/// Returns null on empty or mismatched arrays, like BuildSummary. Unlike BuildSummary, every
	/// pair becomes a radar axis with no cap of three, and every field is averaged with avg; there
	/// is no max mode and no slash ratio handling.
	/// </summary>
	public static BSStatsPage BuildSummary_multi( List<BSStatsDataLogReport> _data, string[] _labels, string[] _fields, string _title )
	{
		if ( _labels.Length == 0 || _fields.Length == 0 || _labels.Length != _fields.Length )
			return null;

		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( _labels );
		// Report i uses styles[i], so the list must hold at most eight reports. Values are added
		// in field order so they line up with the axes set from _labels.
		for ( int i=0; i<_data.Count; ++i )
		{
			List<float> values = new List<float>();
			for ( int j=0; j<_fields.Length; ++j )
			{
				float v = _data[i].avg( _fields[j] );

				values.Add( v );
			}

			radar.addValues( _data[i].getUserId(), styles[i], values );
		}
		// Normalization runs after every report's series has been added.
		radar.normalizeFromSumPerLabel();

		return BSStatsPage.BuildRadarOrVS( _title, radar, _translate:true, _subscriptionLevel:2 );
	} 

	///////////

	public static BSStatsPage BuildBvaldaDorTeamSummary_multi( List<BSStatsDataLogReport> _data )
	{
		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( "stats_team_summary_games", "stats_team_summary_wins", "stats_team_summary_avg_pts", "stats_team_summary_avg_pts_allowed" );
		for ( int i=0; i<_data.Count; ++i )
			radar.addValues( _data[i].getUserId(), styles[i], _data[i].countRows(), _data[i].countIfEquals( "rank", 1 ), _data[i].avg( "pts" ), _data[i].avg( "pts_allowed" ) );

		radar.normalizeFromSumPerLabel();

		return BSStatsPage.BuildRadarOrVS( "stats_heat_result_summary_title", radar, _translate:true, _subscriptionLevel:2 );
	} 

	/// <summary>
	/// The win circle compares rows with rank 1 against countRows, so every row counts as a game.
	/// The event builder, by contrast, counts only ranks above 0. Example: 10 rows, 4 of them with
	/// rank 1, give the circle 4 and 10.
	/// </summary>
	public static BSStatsPage BuildBvaldaDorTeamSummary( BSStatsDataLogReport _data )
	{
		BSStatUIChartMaterialConfiguration.Style[] styles = { BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style.orange };
		BSStatsChartData summary_1 = new BSStatsChartData_pourcentageCircle( "stats_team_summary_wins", _data.countIfEquals( "rank", 1 ), _data.countRows(), styles[0], true );
		BSStatsChartData summary_2 = new BSStatsChartData_value( "stats_team_summary_avg_pts", _data.avg( "pts" ), styles[1], true );
		BSStatsChartData summary_3 = new BSStatsChartData_value( "stats_team_summary_avg_pts_allowed", _data.avg( "pts_allowed" ), styles[2], true );

		return BSStatsPage.BuildSummary( "stats_heat_result_summary_title", summary_1, summary_2, summary_3, true, 1 );
	} 

	/// <summary>
	/// Shows three best-of tiles: the highest pts, the highest pts_allowed, and the margin that
	/// maxDifference computes from the pts and pts_allowed columns.
	/// </summary>
	public static BSStatsPage BuildBvaldaDorTeamSummaryPoints( BSStatsDataLogReport _data )
	{
		BSStatUIChartMaterialConfiguration.Style[] styles = { BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style.orange };
		BSStatsChartData summary_1 = new BSStatsChartData_value( "stats_game_result_summary_pts_max", _data.max( "pts" ), styles[0], true );
		BSStatsChartData summary_2 = new BSStatsChartData_value( "stats_game_result_summary_pts_max_allowed", _data.max( "pts_allowed" ), styles[1], true );
		BSStatsChartData summary_3 = new BSStatsChartData_value( "stats_game_result_summary_pts_max_win_margin", _data.maxDifference( "pts", "pts_allowed" ), styles[2], true );

		return BSStatsPage.BuildSummary( "stats_game_result_summary_pts_title", summary_1, summary_2, summary_3, true, 1 );
	} 		
	
	/// <summary>
	/// Sets the row headers first, then the columns. getRowNames gets the total and average flags
	/// plus the inverse of the team flag, and GetStatsColumns gets the team flag twice. fillColumns
	/// fills the labels, values and per-cell highlights through ref, and receives the same
	/// _addTotal and _addAvg flags that shaped the row headers.
	/// </summary>
	public static BSStatsChartData_table BuildTeamLogTable( BSStatsDataLogReport _data, bool _addTotal=false, bool _addAvg=false )
	{
		BSStatsChartData_table table = new BSStatsChartData_table();
		table.setRowHeaders( _data.getRowNames( _addTotal, _addAvg, !_data.getUserIsTeam() ) );

		List<List<string>> fields = BSStatsAnalyzer.GetStatsColumns( _data.getSport(), _data.getUserIsTeam(), _data.getUserIsTeam() );
		List<string> labels = new List< string >();
		List<List<string>> values = new List< List<string> >();
		List<List<bool>> highlights = new List< List<bool> >();
		_data.fillColumns( fields, ref labels, ref values, ref highlights, _addTotal, _addAvg );
		table.setColumnsData( labels, values, highlights );

		return table;
	} 

	/// <summary>
	/// Turns on both the total row and the average row for the log table.
	/// </summary>
	public static BSStatsPage BuildGameLog( BSStatsDataLogReport _data )
	{
		BSStatsChartData_table table = BuildTeamLogTable( _data, true, true );
		return BSStatsPage.BuildTable( "stats_team_game_log_title", table, _translate:true, _subscriptionLevel:1 );
	} 

	/// <summary>
	/// getHeatRuns_shots fills two lists through ref, and both start empty here. The shots are
	/// added under the user's display name, which is looked up with the "user:" prefix followed by
	/// the id. The page is tagged with subscription level 2.
	/// </summary>
	public static BSStatsPage BuildShotChart( BSStatsDataLogReport _data )
	{
		List<string> striker_shot_n = new List<string>();
		List<string> striker_shot_y = new List<string>();
		_data.getHeatRuns_shots( ref striker_shot_n, ref striker_shot_y );
		
		BSStatsChartData_shortchart shot_chart = new BSStatsChartData_shortchart( _data.getSport() );
		shot_chart.addShots( BSApp.GetObjectName( "user:"+_data.getUserId() ), striker_shot_n, striker_shot_y );
    	return BSStatsPage.BuildShotChart( "stats_shotchart_title", shot_chart, _translate:true, _subscriptionLevel:2 );
	} 
	
	/// <summary>
	/// Passes 20 and the highest_total sort to getRivalries. Level 0 is the lowest subscription
	/// level used in this class.
	/// </summary>
	public static BSStatsPage BuildRivalry( BSStatsDataLogReport _data )
	{
		List<BSStatsDataHeatRival> rivals = _data.getRivalries(20, BSStatsDataHeatRival.Sort.highest_total );
    	return BSStatsPage.BuildRivalry( "stats_heat_result_rivalry_title", rivals, _translate:true, _subscriptionLevel:0 );
	} 

	/// <summary>
	/// Looks up the per-sport label and field arrays and forwards them. Unlike the summary
	/// builders, these locals match their getters.
	/// </summary>
	public static BSStatsPage BuildWinLossComparison( BSStatsDataLogReport _data )
	{
		string[] labels = BSStatsPageFactoryData.WinLossComparison_getLabelsFromSport( _data.getSport() );
		string[] fields = BSStatsPageFactoryData.WinLossComparison_getFieldsFromSport( _data.getSport() );
		return BuildWinLossComparison( _data, labels, fields );
	}

	/// <summary>
	/// Builds two series over the same axes: games won (rank 1) and games lost (rank above 1). Rows
	/// with rank 0 or below fall in neither series.
	/// </summary>
	public static BSStatsPage BuildWinLossComparison( BSStatsDataLogReport _data, string[] _labels, string[] _fields )
	{
		// radar
		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( _labels );
		
		List<float> win = new List<float>();
		List<float> loss = new List<float>();
		for ( int i=0; i<_fields.Length; ++i )
		{
			// A "rank" axis shows counts instead of averages: the number of wins and the number of
			// losses. Example: ranks 1, 2, 1, 3 give 2 for win and 2 for loss.
			if ( _fields[i] == "rank" ) 
			{
				win.Add( _data.countIfEquals( "rank", 1 ) );
				loss.Add( _data.countIfMoreThan( "rank", 1 ) );
			}
			else 
			{
				// Every other axis averages its field separately over the won rows and over the
				// lost rows.
				win.Add( _data.avgIfOtherEquals( _fields[i], "rank", 1 ) );
				loss.Add( _data.avgIfOtherMoreThan( _fields[i], "rank", 1 ) );
			}
		}
		// The two series are named with lbl:-prefixed keys rather than user ids, green for win and
		// blue for loss, and are added in the same axis order as the labels.
		radar.addValues( "lbl:stats_heat_result_winloss_lbl_win", BSStatUIChartMaterialConfiguration.Style.green, win );
		radar.addValues( "lbl:stats_heat_result_winloss_lbl_loss", BSStatUIChartMaterialConfiguration.Style.blue, loss );
		radar.normalizeFromSumPerLabel();

		return BSStatsPage.BuildVSBar( "stats_heat_result_winloss_title", radar, _translate:true, _subscriptionLevel:2 );
	} 

	//////////////////////////////////////////////////////////////////
	// OLD FUNCTION (FOR FAST API)
	//////////////////////////////////////////////////////////////////

	public static List<BSStatsPage> Build( BSStatsData _data )
	{
		switch( _data.getType() )
		{
			case BSDataLog.DataType.wave_result: 	return Build_waveResult( _data.getContent() as BSStatsData_waveResult );
			case BSDataLog.DataType.heat_result: 	return Build_heatResult( _data.getContent() as BSStatsData_heatResult );
			case BSDataLog.DataType.event_result: 	return Build_eventResult( _data.getContent() as BSStatsData_eventResult );
			case BSDataLog.DataType.tour_result:	return Build_tourResult( _data.getContent() as BSStatsData_tourResult );
		}

		// default
		return new List<BSStatsPage>();
	}

	/// <summary>
	/// The type comes from the first non-null entry. Later entries are assumed to have that type
	/// and are read through the matching typed getter. Null entries are skipped, so [null, A, B]
	/// yields a two-item list. An empty list, or one holding only nulls, returns an empty page
	/// list.
	/// </summary>
	public static List<BSStatsPage> BuildMulti( List<BSStatsData> _data )
	{
		bool containData = false;
		// This starting value is never used for dispatch: if no entry is non-null, the method
		// returns before the switch.
		BSDataLog.DataType type = BSDataLog.DataType.event_result;
		for ( int i=0; i<_data.Count; ++i ) 
		{
			if ( _data[i] != null )
			{
				type = _data[i].getType();
				containData = true;
				break;
			}
		}

		if ( !containData )
			return new List<BSStatsPage>();

		// Each case copies the non-null entries in their original order. Each user's position in
		// the copied list decides its colour in the multi builders.
		switch( type )
		{
			case BSDataLog.DataType.wave_result: 
				List<BSStatsData_waveResult> waves = new List<BSStatsData_waveResult>();
				for ( int i=0; i<_data.Count; ++i ) 
				{
					if ( _data[i] != null )
					{
						waves.Add( _data[i].getContentWaveResult() );
					}
				} 
				return BuildMulti_waveResult( waves );

			case BSDataLog.DataType.heat_result: 
				List<BSStatsData_heatResult> heats = new List<BSStatsData_heatResult>();
				for ( int i=0; i<_data.Count; ++i ) 
				{
					if ( _data[i] != null )
					{
						heats.Add( _data[i].getContentHeatResult() );
					}
				} 
				return BuildMulti_heatResult( heats );

			case BSDataLog.DataType.event_result: 
				List<BSStatsData_eventResult> events = new List<BSStatsData_eventResult>();
				for ( int i=0; i<_data.Count; ++i ) 
				{
					if ( _data[i] != null )
					{
						events.Add( _data[i].getContentEventResult() );
					}
				} 
				return BuildMulti_eventResult( events );

			case BSDataLog.DataType.tour_result:
				List<BSStatsData_tourResult> tours = new List<BSStatsData_tourResult>();
				for ( int i=0; i<_data.Count; ++i ) 
				{
					if ( _data[i] != null )
					{
						tours.Add( _data[i].getContentTourResult() );
					}
				} 
				return BuildMulti_tourResult( tours );

		}

		// default
		return new List<BSStatsPage>();
	}


	/// <summary>
	/// Produces ten pages from precomputed keys, each read with 0 as the fallback argument. The
	/// pages cover the summary rates, a rank pie, round bars, points, a points pie, runs, best 1/2,
	/// win/loss, a wins-by pie and rivals.
	/// </summary>
	public static List<BSStatsPage> Build_heatResult( BSStatsData_heatResult _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();

		// summary
		BSStatsChartData summary_bar_0 = new BSStatsChartData_pourcentageCircle( "stats_heat_result_summary_victory_rate", _data.toInt( "sum_rank_1", 0 ), _data.toInt( "sum", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		BSStatsChartData summary_bar_1 = new BSStatsChartData_pourcentageCircle( "stats_heat_result_summary_advanced_rate", _data.toInt( "advance_sum", 0 ), _data.toInt( "advance_total", 0 ), BSStatUIChartMaterialConfiguration.Style.blue, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_heat_result_summary_title", summary_bar_0, summary_bar_1,  null, true, 1) );

		// rank comparison
		BSStatsChartData_pie rank_pie = new BSStatsChartData_pie( "stats_heat_result_rank_comparison_average", _data.toFloat( "rank_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		// Five rank slices, rank 1 to rank 5, with the labels in the same order.
		rank_pie.setValues( _data.toInt( "sum_rank_1", 0 ), _data.toInt( "sum_rank_2", 0 ), _data.toInt( "sum_rank_3", 0 ), _data.toInt( "sum_rank_4", 0 ), _data.toInt( "sum_rank_5", 0 ) );
		rank_pie.setLabels( "stats_heat_result_rank_comparison_pie_label_rank_1", "stats_heat_result_rank_comparison_pie_label_rank_2", 
			"stats_heat_result_rank_comparison_pie_label_rank_3", "stats_heat_result_rank_comparison_pie_label_rank_4",
			"stats_heat_result_rank_comparison_pie_label_rank_5" );
		pages.Add( BSStatsPage.BuildPie( "stats_heat_result_rank_comparison_title", rank_pie, _translate:true, _subscriptionLevel:1 ) );

		// The two-series charts below take styles[0] for their first series and styles[1] for
		// their second.
		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		// rounds comparison 
		BSStatsChartData_radar round_pie = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		round_pie.setLabels( "stats_heat_result_round_comparison_o", 
			"stats_heat_result_round_comparison_m4", 
			"stats_heat_result_round_comparison_m3", 
			"stats_heat_result_round_comparison_m2", 
			"stats_heat_result_round_comparison_m1" );
		round_pie.addValues( "lbl:stats_heat_result_round_comparison_sum", styles[0], _data.toInt( "round_count_o", 0 ), _data.toInt( "round_count_m4", 0 ), _data.toInt( "round_count_m3", 0 ), _data.toInt( "round_count_m2", 0 ), _data.toInt( "round_count_m1", 0 ) );
		round_pie.addValues( "lbl:stats_heat_result_round_comparison_wins", styles[1], _data.toInt( "round_win_o", 0 ), _data.toInt( "round_win_m4", 0 ), _data.toInt( "round_win_m3", 0 ), _data.toInt( "round_win_m2", 0 ), _data.toInt( "round_win_m1", 0 ) );
		// Called with no argument here, whereas other charts in this class pass per-axis arrays or
		// a single number to normalize.
		round_pie.normalize();
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_round_comparison_title", round_pie, _translate:true, _subscriptionLevel:1 ) );

		// points summary
		BSStatsChartData summary_bar_2 = new BSStatsChartData_value( "stats_heat_result_summary_pts_sum", _data.toInt( "pts_count", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		BSStatsChartData summary_bar_3 = new BSStatsChartData_value( "stats_heat_result_summary_pts_avg", _data.toFloat( "pts_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.blue, true );
		BSStatsChartData summary_bar_4 = new BSStatsChartData_value( "stats_heat_result_summary_pts_max", _data.toFloat( "pts_max", 0 ), BSStatUIChartMaterialConfiguration.Style.orange, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_heat_result_summary_pts_title", summary_bar_2, summary_bar_3, summary_bar_4,  true, 1) );

		// points comparison
		BSStatsChartData_pie points_pie = new BSStatsChartData_pie( "stats_heat_result_pts_comparison_max", _data.toFloat( "pts_max", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		points_pie.setValues( _data.toInt( "pts_sum_1", 0 ), _data.toInt( "pts_sum_2", 0 ), _data.toInt( "pts_sum_3", 0 ), _data.toInt( "pts_sum_4", 0 ), _data.toInt( "pts_sum_5", 0 ), _data.toInt( "pts_sum_6", 0) );
		points_pie.setLabels( "stats_heat_result_pts_comparison_pie_label_1", "stats_heat_result_pts_comparison_pie_label_2", "stats_heat_result_pts_comparison_pie_label_3", 
			"stats_heat_result_pts_comparison_pie_label_4", "stats_heat_result_pts_comparison_pie_label_5", "stats_heat_result_pts_comparison_pie_label_6" );
		pages.Add( BSStatsPage.BuildPie( "stats_heat_result_pts_comparison_title", points_pie, _translate:true, _subscriptionLevel:2 ) );

		// runs summary
		BSStatsChartData summary_bar_5 = new BSStatsChartData_value( "stats_heat_result_summary_runs_avg", _data.toFloat( "nb_runs_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		BSStatsChartData summary_bar_6 = new BSStatsChartData_value( "stats_heat_result_summary_runs_max", _data.toInt( "nb_runs_max", 0 ), BSStatUIChartMaterialConfiguration.Style.blue, true );
		BSStatsChartData summary_bar_7 = new BSStatsChartData_value( "stats_heat_result_summary_runs_avg_inter", _data.toFloat( "nb_inter_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.orange, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_heat_result_summary_runs_title", summary_bar_5, summary_bar_6, summary_bar_7,  true, 2) );

		// best 1/2 comparison
		BSStatsChartData_radar best_2_bar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		best_2_bar.setLabels( "stats_heat_result_best12_comparison_avg", "stats_heat_result_best12_comparison_max" );
		best_2_bar.addValues( "lbl:stats_heat_result_best12_comparison_best_1", styles[0], _data.toFloat( "best_1_avg", 0 ), _data.toFloat( "best_1_max", 0 ) );
		best_2_bar.addValues( "lbl:stats_heat_result_best12_comparison_best_2", styles[1], _data.toFloat( "best_2_avg", 0 ), _data.toFloat( "best_2_max", 0 ) );
		best_2_bar.normalize( new float[]{ 10, 10 } );
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_best12_comparison_title", best_2_bar, _translate:true, _subscriptionLevel:2 ) );

		// winloss comparison
		BSStatsChartData_radar winloss_vs = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		winloss_vs.setLabels( "stats_heat_result_winloss_sum", "stats_heat_result_winloss_avg", "stats_heat_result_winloss_max", "stats_heat_result_winloss_best1", "stats_heat_result_winloss_best2", "stats_heat_result_winloss_runs" );
		winloss_vs.addValues( "lbl:stats_heat_result_winloss_lbl_win", styles[0], _data.toFloat( "w_pts_count", 0 ), _data.toFloat( "w_pts_avg", 0 ), _data.toFloat( "w_pts_max", 0 ), 
			_data.toFloat( "w_best_1_avg", 0 ), _data.toFloat( "w_best_2_avg", 0 ), _data.toFloat( "w_nb_runs_avg", 0 ) );
		winloss_vs.addValues( "lbl:stats_heat_result_winloss_lbl_loss", styles[1], _data.toFloat( "l_pts_count", 0 ), _data.toFloat( "l_pts_avg", 0 ), _data.toFloat( "l_pts_max", 0 ),
			_data.toFloat( "l_best_1_avg", 0 ), _data.toFloat( "l_best_2_avg", 0 ), _data.toFloat( "l_nb_runs_avg", 0 ) );
		winloss_vs.normalize( new float[]{ -1, 20, 20, 10, 10, -1 } );
		pages.Add( BSStatsPage.BuildVSBar( "stats_heat_result_winloss_title", winloss_vs, _translate:true, _subscriptionLevel:2 ) );

		// wins by comparison
		BSStatsChartData_pie winsby_pie = new BSStatsChartData_pie( "stats_heat_result_winsby_comparison_total", _data.toInt( "sum_rank_1", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		winsby_pie.setValues( _data.toInt( "wins_by_10", 0 ), _data.toInt( "wins_by_5", 0 ), _data.toInt( "wins_by_3", 0 ), _data.toInt( "wins_by_1", 0 ), _data.toInt( "wins_by_0", 0 ) );
		winsby_pie.setLabels( "stats_heat_result_winsby_comparison_pie_label_1", "stats_heat_result_winsby_comparison_pie_label_2", "stats_heat_result_winsby_comparison_pie_label_3", 
			"stats_heat_result_winsby_comparison_pie_label_4", "stats_heat_result_winsby_comparison_pie_label_5" );
		pages.Add( BSStatsPage.BuildPie( "stats_heat_result_winsby_comparison_title", winsby_pie, _translate:true, _subscriptionLevel:2 ) );

		// rivals
		List<BSStatsDataHeatRival> rivals = _data.getRivalries(20, BSStatsDataHeatRival.Sort.highest_total );
    	pages.Add( BSStatsPage.BuildRivalry( "stats_heat_result_rivalry_title", rivals, _translate:true, _subscriptionLevel:0 ) );

		return pages;
	}

	//---------------------------------------------------------------------------------------------

	public static List<BSStatsPage> BuildMulti_heatResult( List<BSStatsData_heatResult> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		// radar
		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( "stats_heat_result_multi_summary_heat", "stats_heat_result_multi_summary_heat_wins", "stats_heat_result_multi_summary_victory_rate", "stats_heat_result_multi_summary_advanced", "stats_heat_result_multi_summary_advanced_wins", "stats_heat_result_multi_summary_advanced_rate" );
		for ( int i=0; i<_data.Count; ++i )
		{
			radar.addValues( _data[i].getUserId(), styles[i],
				_data[i].toFloat( "sum", 0 ), _data[i].toFloat( "sum_rank_1", 0 ), _data[i].toFloat( "victory_rate", 0 ), 
				_data[i].toFloat( "advance_total", 0 ), _data[i].toFloat( "advance_sum", 0 ), _data[i].toFloat( "advance_rate", 0 ) );
		}
		// The summary radar mixes counts and rates, and is normalized with normalizePerLabel
		// rather than normalize.
		radar.normalizePerLabel();
		pages.Add( BSStatsPage.BuildRadar( "stats_heat_result_multi_summary_title", radar, _translate:true, _subscriptionLevel:2 ) );

		// rank comparison
		BSStatsChartData_radar rank_pie = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		rank_pie.setLabels( "stats_heat_result_rank_comparison_pie_label_rank_1", "stats_heat_result_rank_comparison_pie_label_rank_2", "stats_heat_result_rank_comparison_pie_label_rank_3",
			"stats_heat_result_rank_comparison_pie_label_rank_4", "stats_heat_result_rank_comparison_pie_label_rank_5" );
		for ( int i=0; i<_data.Count; ++i )
		{
			rank_pie.addValues( _data[i].getUserId(), styles[i], _data[i].toInt( "sum_rank_1", 0 ), _data[i].toInt( "sum_rank_2", 0 ), 
				_data[i].toInt( "sum_rank_3", 0 ), _data[i].toInt( "sum_rank_4", 0 ), _data[i].toInt( "sum_rank_5", 0 ) );
		}
		rank_pie.normalize();
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_rank_comparison_title", rank_pie, _translate:true, _subscriptionLevel:2 ) );

		// rounds comparison 
		BSStatsChartData_radar round_pie = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		round_pie.setLabels( "stats_heat_result_round_comparison_o", "stats_heat_result_round_comparison_m4", "stats_heat_result_round_comparison_m3", "stats_heat_result_round_comparison_m2", "stats_heat_result_round_comparison_m1" );
		for ( int i=0; i<_data.Count; ++i )
		{
			round_pie.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "round_count_o", 0 ), _data[i].toFloat( "round_count_m4", 0 ), _data[i].toFloat( "round_count_m3", 0 ), _data[i].toFloat( "round_count_m2", 0 ), _data[i].toFloat( "round_count_m1", 0 ) );
		}
		round_pie.normalize();
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_round_comparison_title_appearance", round_pie, _translate:true, _subscriptionLevel:2 ) );

		// rounds comparison (win ratio)
		BSStatsChartData_radar round_pie_ratio = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		round_pie_ratio.setLabels( "stats_heat_result_round_comparison_o", "stats_heat_result_round_comparison_m4", "stats_heat_result_round_comparison_m3", "stats_heat_result_round_comparison_m2", "stats_heat_result_round_comparison_m1" );
		for ( int i=0; i<_data.Count; ++i )
		{
			round_pie_ratio.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "round_win_rate_o", 0 ), _data[i].toFloat( "round_win_rate_m4", 0 ), _data[i].toFloat( "round_win_rate_m3", 0 ), _data[i].toFloat( "round_win_rate_m2", 0 ), _data[i].toFloat( "round_win_rate_m1", 0 ) );
		}
		// The per-round win rates are normalized with 100 passed for each of the five axes.
		round_pie_ratio.normalize( new float[]{ 100, 100, 100, 100, 100 } );
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_round_comparison_title_rate", round_pie_ratio, _translate:true, _subscriptionLevel:2 ) );

		// points summary
		BSStatsChartData_radar summary_bar_2 = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		summary_bar_2.setLabels( "stats_heat_result_summary_pts_sum", "stats_heat_result_summary_pts_avg", "stats_heat_result_summary_pts_max" );
		for ( int i=0; i<_data.Count; ++i )
		{
			summary_bar_2.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "pts_count", 0 ), _data[i].toFloat( "pts_avg", 0 ), _data[i].toFloat( "pts_max", 0 ) );
		}
		// One entry per axis, in the order count, average, maximum.
		summary_bar_2.normalize( new float[]{ -1, 20, 20 } );
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_summary_pts_title", summary_bar_2, _translate:true, _subscriptionLevel:2 ) );

		// points comparison
		BSStatsChartData_radar points_pie = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		points_pie.setLabels( "stats_heat_result_pts_comparison_pie_label_1", "stats_heat_result_pts_comparison_pie_label_2", "stats_heat_result_pts_comparison_pie_label_3", 
			"stats_heat_result_pts_comparison_pie_label_4", "stats_heat_result_pts_comparison_pie_label_5", "stats_heat_result_pts_comparison_pie_label_6" );
		for ( int i=0; i<_data.Count; ++i )
		{
			points_pie.addValues( _data[i].getUserId(), styles[i], _data[i].toInt( "pts_sum_1", 0 ), _data[i].toInt( "pts_sum_2", 0 ), _data[i].toInt( "pts_sum_3", 0 ), 
				_data[i].toInt( "pts_sum_4", 0 ), _data[i].toInt( "pts_sum_5", 0 ), _data[i].toInt( "pts_sum_6", 0 ) );
		}
		points_pie.normalize();
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_pts_comparison_title", points_pie, _translate:true, _subscriptionLevel:2 ) );

		// runs summary
		BSStatsChartData_radar summary_bar_3 = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		summary_bar_3.setLabels( "stats_heat_result_summary_runs_avg", "stats_heat_result_summary_runs_max", "stats_heat_result_summary_runs_avg_inter" );
		for ( int i=0; i<_data.Count; ++i )
		{
			summary_bar_3.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "nb_runs_avg", 0 ), _data[i].toFloat( "nb_runs_max", 0 ), _data[i].toFloat( "nb_inter_avg", 0 ) );
		}
		summary_bar_3.normalizePerLabel();
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_summary_runs_title", summary_bar_3, _translate:true, _subscriptionLevel:2 ) );

		// best 1 comparison
		BSStatsChartData_radar best_1_vs = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		best_1_vs.setLabels( BSApp.GetObjectName( "user:"+_data[0].getUserId() ), "" ); // bar name will be overriden later 
		best_1_vs.addValues( "lbl:stats_heat_result_best12_comparison_avg", styles[0], _data[0].toFloat( "best_1_avg", 0 ) );
		best_1_vs.addValues( "lbl:stats_heat_result_best12_comparison_max", styles[1], _data[0].toFloat( "best_1_max", 0 ) );
		for ( int i=1; i<_data.Count; ++i )
		{
			best_1_vs.addLabel( BSApp.GetObjectName( "user:"+_data[i].getUserId() ) );
			best_1_vs.addValue( 0, _data[i].toFloat( "best_1_avg", 0 ) );
			best_1_vs.addValue( 1, _data[i].toFloat( "best_1_max", 0 ) );
		}
		// A single number is passed here, instead of a per-axis array.
		best_1_vs.normalize( 10 );
		pages.Add( BSStatsPage.BuildVSBar( "stats_heat_result_best12_comparison_best_1", best_1_vs, _translate:true, _subscriptionLevel:2 ) );

		// best 2 comparison
		BSStatsChartData_radar best_2_vs = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		best_2_vs.setLabels( BSApp.GetObjectName( "user:"+_data[0].getUserId() ), "" ); // bar name will be overriden later 
		best_2_vs.addValues( "lbl:stats_heat_result_best12_comparison_avg", styles[0], _data[0].toFloat( "best_2_avg", 0 ) );
		best_2_vs.addValues( "lbl:stats_heat_result_best12_comparison_max", styles[1], _data[0].toFloat( "best_2_max", 0 ) );
		for ( int i=1; i<_data.Count; ++i )
		{
			best_2_vs.addLabel( BSApp.GetObjectName( "user:"+_data[i].getUserId() ) );
			best_2_vs.addValue( 0, _data[i].toFloat( "best_2_avg", 0 ) );
			best_2_vs.addValue( 1, _data[i].toFloat( "best_2_max", 0 ) );
		}
		best_2_vs.normalize( 10 );
		pages.Add( BSStatsPage.BuildVSBar( "stats_heat_result_best12_comparison_best_2", best_2_vs, _translate:true, _subscriptionLevel:2 ) );

		// winloss comparison (win)
		BSStatsChartData_radar winloss_vs = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		winloss_vs.setLabels( "stats_heat_result_winloss_sum", "stats_heat_result_winloss_avg", "stats_heat_result_winloss_max", "stats_heat_result_winloss_best1", "stats_heat_result_winloss_best2", "stats_heat_result_winloss_runs" );
		for ( int i=0; i<_data.Count; ++i )
		{
			winloss_vs.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "w_pts_count", 0 ), _data[i].toFloat( "w_pts_avg", 0 ), _data[i].toFloat( "w_pts_max", 0 ), 
				_data[i].toFloat( "w_best_1_avg", 0 ), _data[i].toFloat( "w_best_2_avg", 0 ), _data[i].toFloat( "w_nb_runs_avg", 0 ) );
		}
		
		winloss_vs.normalize( new float[]{ -1, 20, 20, 10, 10, -1 } );
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_winloss_title_win", winloss_vs, _translate:true, _subscriptionLevel:2 ) );

		// winloss comparison (loss)
		BSStatsChartData_radar winloss_vs_loss = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		winloss_vs_loss.setLabels( "stats_heat_result_winloss_sum", "stats_heat_result_winloss_avg", "stats_heat_result_winloss_max", "stats_heat_result_winloss_best1", "stats_heat_result_winloss_best2", "stats_heat_result_winloss_runs" );
		for ( int i=0; i<_data.Count; ++i )
		{
			winloss_vs_loss.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "l_pts_count", 0 ), _data[i].toFloat( "l_pts_avg", 0 ), _data[i].toFloat( "l_pts_max", 0 ), 
				_data[i].toFloat( "l_best_1_avg", 0 ), _data[i].toFloat( "l_best_2_avg", 0 ), _data[i].toFloat( "l_nb_runs_avg", 0 ) );
		}
		winloss_vs_loss.normalize( new float[]{ -1, 20, 20, 10, 10, -1 } );
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_winloss_title_loss", winloss_vs_loss, _translate:true, _subscriptionLevel:2 ) );

		// wins by comparison
		BSStatsChartData_radar winsby_pie = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		winsby_pie.setLabels( "stats_heat_result_winsby_comparison_pie_label_1", "stats_heat_result_winsby_comparison_pie_label_2", "stats_heat_result_winsby_comparison_pie_label_3", 
			"stats_heat_result_winsby_comparison_pie_label_4", "stats_heat_result_winsby_comparison_pie_label_5" );
		for ( int i=0; i<_data.Count; ++i )
		{
			winsby_pie.addValues( _data[i].getUserId(), styles[i], _data[i].toInt( "wins_by_10", 0 ), _data[i].toInt( "wins_by_5", 0 ), _data[i].toInt( "wins_by_3", 0 ), _data[i].toInt( "wins_by_1", 0 ), _data[i].toInt( "wins_by_0", 0 ) );
		}
		winsby_pie.normalize();
		pages.Add( BSStatsPage.BuildBar( "stats_heat_result_winsby_comparison_title", winsby_pie, _translate:true, _subscriptionLevel:2 ) );


		return pages;
	}

	//---------------------------------------------------------------------------------------------

	public static List<BSStatsPage> Build_waveResult( BSStatsData_waveResult _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();

		// The wave count is read as an int; the total and average points are read as floats.
		BSStatsChartData summary_bar_0 = new BSStatsChartData_value( "stats_wave_result_summary_sum", _data.toInt( "sum", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		BSStatsChartData summary_bar_1 = new BSStatsChartData_value( "stats_wave_result_summary_total", _data.toFloat( "pts_sum", 0 ), BSStatUIChartMaterialConfiguration.Style.blue, true );
		BSStatsChartData summary_bar_2 = new BSStatsChartData_value( "stats_wave_result_summary_avg_score", _data.toFloat( "pts_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.orange, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_wave_result_summary_title", summary_bar_0, summary_bar_1, summary_bar_2,  true, 1) );
		
		// The centre value is pts_max, and the six pts_sum buckets map to labels 1 to 6 in order.
		BSStatsChartData_pie points_pie = new BSStatsChartData_pie( "stats_wave_result_pts_comparison_max", _data.toFloat( "pts_max", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		points_pie.setValues( _data.toInt( "pts_sum_1", 0 ), _data.toInt( "pts_sum_2", 0 ), _data.toInt( "pts_sum_3", 0 ), _data.toInt( "pts_sum_4", 0 ), _data.toInt( "pts_sum_5", 0 ), _data.toInt( "pts_sum_6", 0) );
		points_pie.setLabels( "stats_wave_result_pts_comparison_pie_label_1", "stats_wave_result_pts_comparison_pie_label_2", "stats_wave_result_pts_comparison_pie_label_3", 
			"stats_wave_result_pts_comparison_pie_label_4", "stats_wave_result_pts_comparison_pie_label_5", "stats_wave_result_pts_comparison_pie_label_6" );
		pages.Add( BSStatsPage.BuildPie( "stats_wave_result_pts_comparison_title", points_pie, _translate:true, _subscriptionLevel:1 ) );

		return pages;
	}


	/// <summary>
	/// Builds two radar pages per compared user. The summary is normalized with a four-entry
	/// per-axis array in label order, and the point buckets with normalizePerLabel.
	/// </summary>
	public static List<BSStatsPage> BuildMulti_waveResult( List<BSStatsData_waveResult> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		BSStatUIChartMaterialConfiguration.Style[] styles = GetStylesMulti();

		// radar
		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( "stats_wave_result_multi_summary_waves", "stats_wave_result_multi_summary_pts_total", "stats_wave_result_multi_summary_pts_max", "stats_wave_result_multi_summary_pts_avg" );
		for ( int i=0; i<_data.Count; ++i )
		{
			radar.addValues( _data[i].getUserId(), styles[i],
				_data[i].toFloat( "sum", 0 ), _data[i].toFloat( "pts_sum", 0 ), _data[i].toFloat( "pts_max", 0 ), _data[i].toFloat( "pts_avg", 0 ) );
		}
		radar.normalize( new float[]{ -1, -1, 10, 10 } );
		pages.Add( BSStatsPage.BuildRadar( "stats_wave_result_multi_summary_title", radar, _translate:true, _subscriptionLevel:2 ) );

		BSStatsChartData_radar points_pie = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		points_pie.setLabels( "stats_wave_result_multi_pts_comparison_label_1", "stats_wave_result_multi_pts_comparison_label_2", "stats_wave_result_multi_pts_comparison_label_3", 
			"stats_wave_result_multi_pts_comparison_label_4", "stats_wave_result_multi_pts_comparison_label_5", "stats_wave_result_multi_pts_comparison_label_6" );
		for ( int i=0; i<_data.Count; ++i )
		{
			points_pie.addValues( _data[i].getUserId(), styles[i], _data[i].toFloat( "pts_sum_1", 0 ), _data[i].toFloat( "pts_sum_2", 0 ), _data[i].toFloat( "pts_sum_3", 0 ), 
				_data[i].toFloat( "pts_sum_4", 0 ), _data[i].toFloat( "pts_sum_5", 0 ), _data[i].toFloat( "pts_sum_6", 0 ) );
		}
		points_pie.normalizePerLabel();
		pages.Add( BSStatsPage.BuildRadar( "stats_wave_result_multi_pts_comparison_title", points_pie, _translate:true, _subscriptionLevel:2 ) );

		return pages;
	}
	
	/// <summary>
	/// Returns a new eight-entry array on every call, and index i colours the i-th user in each
	/// multi builder that uses it. Green and blue come first, the same pair the two-series charts
	/// use.
	/// </summary>
	public static BSStatUIChartMaterialConfiguration.Style[] GetStylesMulti()
	{
		return new BSStatUIChartMaterialConfiguration.Style[]{
			BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style.red, 
			BSStatUIChartMaterialConfiguration.Style.yellow, BSStatUIChartMaterialConfiguration.Style.orange, BSStatUIChartMaterialConfiguration.Style.pink, 
			BSStatUIChartMaterialConfiguration.Style.teal, BSStatUIChartMaterialConfiguration.Style.gold };
	}
    /// <summary>
    /// Returns six jersey names in the same colour order as the first six styles above.
    /// </summary>
    public static string[] GetColorMulti()
    {
        return new string[]{"jersey_green", "jersey_blue", "jersey_red", "jersey_yellow", "jersey_orange", "jersey_pink"};
    }

	//---------------------------------------------------------------------------------------------

	public static List<BSStatsPage> Build_eventResult( BSStatsData_eventResult _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();

		// summary
		BSStatsChartData summary_bar_0 = new BSStatsChartData_value( "stats_event_result_summary_event_sum", _data.toInt( "sum", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		// Both cash tiles pass "$" as an extra argument that the other value tiles leave out.
		BSStatsChartData summary_bar_1 = new BSStatsChartData_value( "stats_event_result_summary_cash_sum", _data.toInt( "cash_sum", 0 ), BSStatUIChartMaterialConfiguration.Style.blue, true, "$" );
		BSStatsChartData summary_bar_2 = new BSStatsChartData_value( "stats_event_result_summary_cash_max", _data.toInt( "cash_max", 0 ), BSStatUIChartMaterialConfiguration.Style.orange, true, "$" );
		pages.Add( BSStatsPage.BuildSummary( "stats_event_result_summary_title", summary_bar_0, summary_bar_1, summary_bar_2,  true, 1) );

		// wins
		BSStatsChartData summary_bar_3 = new BSStatsChartData_pourcentageCircle( "stats_event_result_wins_victory_rate", _data.toInt( "sum_rank_1", 0 ), _data.toInt( "sum", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		// The flawless rate uses wins as its denominator, not events: 2 flawless results out of 5
		// wins give the circle 2 and 5.
		BSStatsChartData summary_bar_4 = new BSStatsChartData_pourcentageCircle( "stats_event_result_wins_flawless_rate", _data.toInt( "flawless_sum", 0 ), _data.toInt( "sum_rank_1", 0 ), BSStatUIChartMaterialConfiguration.Style.blue, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_event_result_wins_title", summary_bar_3, summary_bar_4, null, true, 1) );
		
		// rank comparison
		BSStatsChartData_pie rank_pie = new BSStatsChartData_pie( "stats_event_result_rank_comparison_average", _data.toFloat( "rank_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		// Has seven slices: ranks 1 to 4, then the keys for 10, 20 and 21, matched to the labels
		// in the same order.
		rank_pie.setValues( _data.toInt( "sum_rank_1", 0 ), _data.toInt( "sum_rank_2", 0 ), _data.toInt( "sum_rank_3", 0 ), _data.toInt( "sum_rank_4", 0 ), _data.toInt( "sum_rank_10", 0 ), _data.toInt( "sum_rank_20", 0 ), _data.toInt( "sum_rank_21", 0 ) );
		rank_pie.setLabels( "stats_event_result_rank_comparison_pie_label_rank_1", "stats_event_result_rank_comparison_pie_label_rank_2", "stats_event_result_rank_comparison_pie_label_rank_3", 
			"stats_event_result_rank_comparison_pie_label_rank_4", "stats_event_result_rank_comparison_pie_label_rank_10", "stats_event_result_rank_comparison_pie_label_rank_20", "stats_event_result_rank_comparison_pie_label_rank_21" );
		pages.Add( BSStatsPage.BuildPie( "stats_event_result_rank_comparison_title", rank_pie, _translate:true, _subscriptionLevel:1 ) );

		// rounds comparison 
		BSStatsChartData_pie round_pie = new BSStatsChartData_pie( "", -1, BSStatUIChartMaterialConfiguration.Style.green, true );
		round_pie.setValues( _data.toInt( "round_sum_m1", 0 ), _data.toInt( "round_sum_m2", 0 ), _data.toInt( "round_sum_m3", 0 ), _data.toInt( "round_sum_m4", 0 ), _data.toInt( "round_sum_o", 0 ) );
		round_pie.setLabels( "stats_event_result_round_comparison_pie_label_round_1", "stats_event_result_round_comparison_pie_label_round_2", 
			"stats_event_result_round_comparison_pie_label_round_3", "stats_event_result_round_comparison_pie_label_round_4", "stats_event_result_round_comparison_pie_label_round_0" );
		pages.Add( BSStatsPage.BuildPie( "stats_event_result_round_comparison_title", round_pie, _translate:true, _subscriptionLevel:2 ) );

		return pages;
	}

	//---------------------------------------------------------------------------------------------

	public static List<BSStatsPage> BuildMulti_eventResult( List<BSStatsData_eventResult> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		BSStatUIChartMaterialConfiguration.Style[] styles = { BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style.red, BSStatUIChartMaterialConfiguration.Style.yellow };

		// radar
		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( "stats_event_result_multi_summary_event", "stats_event_result_multi_summary_event_wins", "stats_event_result_multi_summary_victory_rate", 
			"stats_event_result_multi_summary_nb_riders", "stats_event_result_multi_summary_nb_riders_beat", "stats_event_result_multi_summary_strength" );
		for ( int i=0; i<_data.Count; ++i )
		{
			radar.addValues( _data[i].getUserId(), styles[i],
				_data[i].toFloat( "sum", 0 ), _data[i].toFloat( "sum_rank_1", 0 ), _data[i].toFloat( "victory_rate", 0 ), 
				_data[i].toFloat( "nb_riders_sum", 0 ), _data[i].toFloat( "nb_riders_beat_sum", 0 ), _data[i].toFloat( "strength_avg", 0 ) );
		}
		radar.normalizePerLabel();
		pages.Add( BSStatsPage.BuildRadar( "stats_event_result_multi_summary_title", radar, _translate:true, _subscriptionLevel:2 ) );

		return pages;
	}

	//---------------------------------------------------------------------------------------------

	public static List<BSStatsPage> Build_tourResult( BSStatsData_tourResult _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();

		/// summary
		BSStatsChartData summary_bar_0 = new BSStatsChartData_pourcentageCircle( "stats_tour_result_summary_victory_rate", _data.toInt( "sum_rank_1", 0 ), _data.toInt( "sum", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		pages.Add( BSStatsPage.BuildSummary( "stats_tour_result_summary_title", summary_bar_0, null, null, true, 1 ) );

		// rank comparison
		BSStatsChartData_pie rank_pie = new BSStatsChartData_pie( "stats_tour_result_rank_comparison_average", _data.toFloat( "rank_avg", 0 ), BSStatUIChartMaterialConfiguration.Style.green, true );
		rank_pie.setValues( _data.toInt( "sum_rank_1", 0 ), _data.toInt( "sum_rank_2", 0 ), _data.toInt( "sum_rank_3", 0 ), _data.toInt( "sum_rank_4", 0 ), _data.toInt( "sum_rank_10", 0 ), _data.toInt( "sum_rank_20", 0 ), _data.toInt( "sum_rank_21", 0 ) );
		rank_pie.setLabels( "stats_tour_result_rank_comparison_pie_label_rank_1", "stats_tour_result_rank_comparison_pie_label_rank_2", "stats_tour_result_rank_comparison_pie_label_rank_3", 
			"stats_tour_result_rank_comparison_pie_label_rank_4", "stats_tour_result_rank_comparison_pie_label_rank_10", "stats_tour_result_rank_comparison_pie_label_rank_20", "stats_tour_result_rank_comparison_pie_label_rank_21" );
		pages.Add( BSStatsPage.BuildPie( "stats_tour_result_rank_comparison_title", rank_pie, _translate:true, _subscriptionLevel:1 ) );

		return pages;
	}

	//---------------------------------------------------------------------------------------------

	public static List<BSStatsPage> BuildMulti_tourResult( List<BSStatsData_tourResult> _data ) 
	{
		List<BSStatsPage> pages = new List<BSStatsPage>();
		BSStatUIChartMaterialConfiguration.Style[] styles = { BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.blue, BSStatUIChartMaterialConfiguration.Style.red, BSStatUIChartMaterialConfiguration.Style.yellow };

		// radar
		BSStatsChartData_radar radar = new BSStatsChartData_radar( BSStatUIChartMaterialConfiguration.Style.green );
		radar.setLabels( "stats_tour_result_multi_summary_tour", "stats_tour_result_multi_summary_tour_wins", "stats_tour_result_multi_summary_victory_rate", 
			"stats_tour_result_multi_summary_nb_riders", "stats_tour_result_multi_summary_nb_riders_beat", "stats_tour_result_multi_summary_strength" );
		for ( int i=0; i<_data.Count; ++i )
		{
			radar.addValues( _data[i].getUserId(), styles[i],
				_data[i].toFloat( "sum", 0 ), _data[i].toFloat( "sum_rank_1", 0 ), _data[i].toFloat( "victory_rate", 0 ), 
				_data[i].toFloat( "nb_riders_sum", 0 ), _data[i].toFloat( "nb_riders_beat_sum", 0 ), _data[i].toFloat( "strength_avg", 0 ) );
		}
		radar.normalizePerLabel();
		pages.Add( BSStatsPage.BuildRadar( "stats_tour_result_multi_summary_title", radar, _translate:true, _subscriptionLevel:2 ) );

		return pages;
	}
	
	
}

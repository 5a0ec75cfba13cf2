/*
 * Renders a paginated draw sheet for every non-seeding round of a model into one vertical layout.
 * Pages are 1400 units tall. The layout's current size is the shared cursor: getCurrentYInPage
 * reads it, and every added widget advances it. Before a round or heat row that would not fit, a
 * filler separator pushes it to the next page. At the end the last page is padded and the page
 * count is passed to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSScreenshotScreen_heatDraw : BSScreenshotScreen {
	public const string ID = "heat_draw";

	protected const float PAGE_SIZE = 1400;

	protected const float HEIGHT_SEPARATOR = 20;
	protected const float HEIGHT_ROUND_HEADER = 80;
	protected const float HEIGHT_HEAT_HEADER = 40;
	protected const float HEIGHT_HEAT_PARTICIPANT = 40;
	protected const float HEIGHT_RANKING_PARTICIPANT = 40;
	
	protected const string PARAM_MODEL = "model";
	protected const string PARAM_DIVISION_NAME = "division_name";
	protected const string PARAM_EVENT_NAME = "event_name";

	public ISUIVerticalLayout m_layout;
	
	public override string getId () {
		return ID;
	}
	
	public override void renderContent (Dictionary<string, object> _params, Action<int> _callback) {
		// A missing key yields null for the model and an empty string for the names.
		BSEventMgrModel model = (_params.ContainsKey (PARAM_MODEL) ? _params [PARAM_MODEL] as BSEventMgrModel : null);
		string eventName = (_params.ContainsKey (PARAM_EVENT_NAME) ? _params [PARAM_EVENT_NAME] as string : "");
		string divisionName = (_params.ContainsKey (PARAM_DIVISION_NAME) ? _params [PARAM_DIVISION_NAME] as string : "");
		if (model == null) {
			// Without a model, the callback is queued with zero pages.
			ISEventProcessor.QueueEvent (_callback, 0);
			return;
		}
		// The layout is emptied first, so sizes measure only this render.
		m_layout.emptyLayout (true);
		List<BSEventMgtAction_round> rounds = model.getAllRounds (true);
		int roundCount = 0;
		for (int i = 0; i < rounds.Count; ++i) {
			// Only rounds that were actually added advance the counter, so the first drawn round
			// gets no leading separator even when skipped rounds come before it.
			if (addRoundContent (roundCount, rounds [i], model, eventName, divisionName)) {
				roundCount++;
			}
		}
		// Padding makes the total a whole number of pages. For example, a size of 2100 is 700 into
		// page 2, so 700 of filler makes 2800, which is 2 pages.
		float endSpace = getSpaceToEndOfPage ();
		if (endSpace > 0) {
			addSeparator (endSpace);
		}
		int nbPages = Mathf.CeilToInt (m_layout.getSize () / PAGE_SIZE);
		ISEventProcessor.QueueEvent (_callback, nbPages);
	}

	public override void scrollToPage (int _index) {
		// Page 2 scrolls to 2800.
		m_layout.setScrollValue (_index * PAGE_SIZE);
	}

	/// <summary>
	/// Gets the current Y in page.
	/// </summary>
	/// <returns>The current Y value in the current page.</returns>
	protected float getCurrentYInPage () {
		float currentY = m_layout.getSize ();
		// With a size of 3000, two full pages fit, so the result is 200.
		int nbPage = Mathf.FloorToInt (currentY / PAGE_SIZE);
		return currentY - nbPage * PAGE_SIZE;
	}

	/// <summary>
	/// Gets the space to end of a page.
	/// </summary>
	/// <returns>The free space to next page. 0 if we're in a new page and don't have to leave space in the current one.</returns>
	protected float getSpaceToEndOfPage () {
		float currentY = getCurrentYInPage ();
		// An exact page boundary means a fresh page, so no filler is needed.
		if (currentY == 0) {
			return 0;
		}
		return PAGE_SIZE - currentY;
	}

	protected bool addRoundContent (int _index, BSEventMgtAction_round _round, BSEventMgrModel _model, string _eventName, string _divisionName) {
		if (_round == null) {
			return false;
		}
		if (_round.isSeeding ()) {
			return false;
		}

		// Rounds after the first get a separator. If the round's minimum block (header, separator
		// and first row) cannot fit in what is left of the page, the filler moves it to the next
		// page.
		if (_index > 0) {
			addSeparator ();
			float endSpace = getSpaceToEndOfPage ();
			if (calculateRoundMinHeight (_round) > endSpace) {
				addSeparator (endSpace);
			}
		}

		addRoundContent_header (_round, _eventName, _divisionName);

		if (_round.isRoundWithSessions ()) {
			addSeparator ();
			List<BSEventMgtSessionParticipantResult> roundResults = _model.getRoundWithSessionsRanking (_round);
			const int NB_COLUMNS = 4;
			int nbLines = Mathf.CeilToInt (roundResults.Count / (float)NB_COLUMNS);
			for (int line = 0; line < nbLines; ++line) {
				List<BSEventMgtSessionParticipantResult> ranking = new List<BSEventMgtSessionParticipantResult> ();
				for (int i = 0; i < NB_COLUMNS; ++i) {
					BSEventMgtSessionParticipantResult item = null;
					int itemIndex = line + i * nbLines;
					if (itemIndex < roundResults.Count) {
						item = roundResults [itemIndex];
					}
					ranking.Add (item);
				}
				createRankingLineItem (ranking, true);
			}
		} else {
			List<BSEventMgtHeat> heats = _model.findAllHeatsForRound (_round.getId ());
			// Seeds are initialised for this round's heats before any heat rows are built.
			_round.initParticipantSeeds (heats);
			const int NB_COLUMNS = 2;
			// Heats are paired row-major (0 and 1, then 2 and 3); an odd count leaves the last
			// second column null.
			int nbLines = Mathf.CeilToInt (heats.Count / (float)NB_COLUMNS);
			for (int line = 0; line < nbLines; ++line) {
				addSeparator ();
				// Only later rows check the page break here; the first row is covered by the
				// round's minimum-height check.
				if (line > 0) {
					float endSpace = getSpaceToEndOfPage ();
					if (calculateHeatHeight (_round) > endSpace) {
						addSeparator (endSpace);
					}
				}
			
				List<BSEventMgtHeat> columns = new List<BSEventMgtHeat> ();
				for (int i = 0; i < NB_COLUMNS; ++i) {
					BSEventMgtHeat item = null;
					int itemIndex = line * NB_COLUMNS + i;
					if (itemIndex < heats.Count) {
						item = heats [itemIndex];
					}
					columns.Add (item);
				}
				addRoundContent_heatLine (columns);
			}

		}
		return true;
	}

	protected float calculateHeatHeight (BSEventMgtAction_round _round) {
		// With 4 participants per heat: 40 + 4 × 40 = 200.
		return HEIGHT_HEAT_HEADER + _round.getNbParticipantsPerHeat () * HEIGHT_HEAT_PARTICIPANT;
	}

	protected float calculateRankingHeight (BSEventMgtAction_round _round) {
		const int NB_COLUMNS = 4;
		// With 10 players: ceil(10 / 4) = 3 lines, times 40 = 120.
		return Mathf.CeilToInt (_round.getNbPlayers () / (float)NB_COLUMNS) * HEIGHT_RANKING_PARTICIPANT;
	}

	protected float calculateRoundMinHeight (BSEventMgtAction_round _round) {
		
		// This covers the header, one separator and the first heat row or the whole ranking, not
		// the full round.
		float height = HEIGHT_ROUND_HEADER + HEIGHT_SEPARATOR;
		if (_round.isRoundWithSessions ()) {
			height += calculateRankingHeight (_round);
		} else {
			height += calculateHeatHeight (_round);
		}
		return height;
	}

	protected void createRankingLineItem (List<BSEventMgtSessionParticipantResult> _riders, bool _showBottom) {
		GameObject item = createNewItem ("widget_screenshot_heatdraw_ranking");
		if (item != null) {
			BSScreenshotHeatDrawRankingLine scoreScript = item.GetComponent<BSScreenshotHeatDrawRankingLine> ();
			if (scoreScript != null) {
				scoreScript.setInfo (_riders, _showBottom);
			}
		}
	}

	protected void addRoundContent_header (BSEventMgtAction_round _round, string _eventName, string _divisionName) {
		GameObject item = createNewItem ("widget_screenshot_heatdraw_round_header");
		if (item != null) {
			BSScreenshotHeatDrawRoundHeader roundScript = item.GetComponent<BSScreenshotHeatDrawRoundHeader> ();
			if (roundScript != null) {
				roundScript.setInfo (_round, _eventName, _divisionName);
			}
		}
	}

	protected void addRoundContent_heatLine (List<BSEventMgtHeat> _heats) {
		// The row count comes from the first heat, which is never null because index line × 2 is
		// always within the list. Rows run from -1 (the header) up to that count minus one, so
		// participants beyond it in the second heat are not drawn.
		int nbRiders = _heats [0].getNbParticipants ();
		for (int rider = -1; rider < nbRiders; ++rider) {
			createHeatLineItem (rider, _heats);
		}
	}

	protected void createHeatLineItem (int _participantIndex, List<BSEventMgtHeat> _heats) {
		string prefabName = (_participantIndex == -1 ? "widget_screenshot_heatdraw_heat_header" : "widget_screenshot_heatdraw_heat_participant");
		GameObject item = createNewItem (prefabName);
		if (item != null) {
			BSScreenshotHeatDrawHeatLine scoreScript = item.GetComponent<BSScreenshotHeatDrawHeatLine> ();
			if (scoreScript != null) {
				scoreScript.setInfo(_participantIndex, _heats);
			}
		}
	}

	protected void addSeparator (float _height = -1) {
		// No separator is added at the very top of a page, so each page starts directly with
		// content.
		if (getCurrentYInPage () > 0) {
			createNewItem ("widget_screenshot_heatdraw_separator", _height);
		}
	}

	public static Dictionary<string, object> MakeParams (BSEventMgrModel _model, string _eventName, string _divisionName) {
		Dictionary<string, object> ret = new Dictionary<string, object> ();
		ret.Add (PARAM_MODEL, _model);
		ret.Add (PARAM_DIVISION_NAME, _divisionName);
		ret.Add (PARAM_EVENT_NAME, _eventName);
		return ret;
	}

	protected GameObject createNewItem (string _prefabName, float _forceHeight = -1) {
		// Each item is added to m_layout, growing its size, which is the cursor the page
		// arithmetic reads.
		GameObject item = ISUIController.Instance.createGameObject (_prefabName, ISUIController.PrefabType.Widget, m_layout.gameObject);
		if (item != null) {
			// The default -1 keeps the prefab's own height; only a positive value overrides it.
			if (_forceHeight > 0) {
				item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, _forceHeight);
			}
			m_layout.addItem (item);
		}
		return item;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Edits how a round seeds its heats: the seeding type, start order and swap, or seed by seed.
/// The heats show which seed goes in each slot; clicking one seed then another swaps them, which
/// makes the round's seeding custom (custom_full). With "links", saving goes on to the next
/// round (seedings and session parents skipped) until the last one, marking each as advanced.
/// </summary>
public class BSEventActionEditSeedingController : BSAdminAppScreenPageListCtrl
{
	protected BSEventMgtAction_round __round;
	protected bool __links = false;
	protected BSEventMgtActionSeed __selectedSeed = null;

	public BSEventActionEditSeedingController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	protected new BSEventActionEditSeedingView getView()
	{
		return __view as BSEventActionEditSeedingView;
	}

	public override string getScreenCode()
	{
		return "page_eventaction_editseeding";
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		__round = _params.ContainsKey(BSEventActionEditController.PARAM_ACTION) ? _params[BSEventActionEditController.PARAM_ACTION] as BSEventMgtAction_round : null;
		__links = _params.ContainsKey(BSEventActionEditController.PARAM_LINKS) ? (bool)_params[BSEventActionEditController.PARAM_LINKS] : false;
		__selectedSeed = null;

		initHeaders();
		getView().showScreen();

		if (__round == null)
		{
			Debug.LogError("[BSEventActionEditSeedingController] No round to seed");
			return;
		}

		getView().initLists(BSEventMgtAction_round.GetOptionsForSeedingType(), BSEventMgtAction_round.GetOptionsForSeedingOrder());
		refresh();
		getView().setSaveActive(true);

		__app.onScreenOpened(getScreenCode(), __round.getId());
	}

	/// <summary>
	/// Shows the round's settings and its heats with the seed of each slot. The start order
	/// applies to every type but custom_full; the swap only to the types built from top seeds.
	/// </summary>
	protected void refresh()
	{
		BSEventMgtAction_round.SeedingType type = __round.getSeedingType();
		bool orderActivated = type != BSEventMgtAction_round.SeedingType.custom_full;
		bool swapActivated = type == BSEventMgtAction_round.SeedingType.top_last
			|| type == BSEventMgtAction_round.SeedingType.top_first
			|| type == BSEventMgtAction_round.SeedingType.custom;
		getView().initSettings(type.ToString(), __round.getSeedingOrderValue().ToString(), __round.getSeedingSwap(), orderActivated, swapActivated);
		getView().setHeats(buildHeats());
	}

	protected List<BSEventMgtActionHeat> buildHeats()
	{
		int nbPerHeat = __round.getNbParticipantsPerHeat();
		BSEventDivision division = getApp().getDivision(__round.getEventId());
		string[] colors = (division != null) ? division.getJerseyColors(nbPerHeat) : null;

		List<BSEventMgtActionHeat> heats = __round.getHeats(colors);
		List<BSEventMgtActionSeed> seeds = __round.getSeeds();
		int[] order = __round.getSeedingOrder();
		for (int h = 0; h < heats.Count; h++)
		{
			for (int p = 0; p < nbPerHeat; p++)
			{
				int index = h * nbPerHeat + p;
				if (index < order.Length && order[index] >= 0 && order[index] < seeds.Count)
				{
					heats[h].setSeedAt(p, seeds[order[index]]);
				}
			}
		}
		return heats;
	}

	public void settingsChanged(string _type, string _order, bool _swap)
	{
		__round.setSeedingType(BSEventMgtAction_round.StringToSeedingType(_type));
		__round.setSeedingOrderValue(BSEventMgtAction_round.StringToSeedingOrder(_order));
		__round.setSeedingSwap(_swap);
		__round.resetSeedingArrays();
		__selectedSeed = null;
		refresh();
	}

	/// <summary>
	/// First click selects a seed, a click on the same seed drops it, a click on another one swaps
	/// the two slots.
	/// </summary>
	public void onSeedClicked(BSEventMgtActionSeed _seed)
	{
		if (__selectedSeed == null || __selectedSeed.getId() == _seed.getId())
		{
			__selectedSeed = (__selectedSeed == null) ? _seed : null;
			getView().setSelected(__selectedSeed, false);
			return;
		}

		List<BSEventMgtActionSeed> seeds = __round.getSeeds();
		int[] order = (int[])__round.getSeedingOrder().Clone();
		int a = System.Array.IndexOf(order, seeds.FindIndex(s => s.getId() == __selectedSeed.getId()));
		int b = System.Array.IndexOf(order, seeds.FindIndex(s => s.getId() == _seed.getId()));
		__selectedSeed = null;
		if (a >= 0 && b >= 0)
		{
			int tmp = order[a];
			order[a] = order[b];
			order[b] = tmp;
			__round.setSeedingCustomFull(order);
		}
		refresh();
	}

	public void onBtnSave()
	{
		string eventId = __round.getEventId();
		if (__links && __round.getCreationStatus() < BSEventMgtAction.CREATION_STATUS_ADVANCEMENT_OK)
		{
			__round.setCreationStatus(BSEventMgtAction.CREATION_STATUS_ADVANCEMENT_OK);
		}
		getApp().heatMgr_refreshLinks(eventId);

		BSEventMgtAction_round next = __links ? getApp().heatMgr_getActionAfterOrder(eventId, __round.getCreationOrder(), true, false, true) as BSEventMgtAction_round : null;
		if (BSEventActionEditController.ReopenOnNext(getUICtrl(), next))
		{
			return;
		}

		getUICtrl().gotoPreviousScreen();
	}
}

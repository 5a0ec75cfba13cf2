using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Something contained in a detail divider that's part of a heat
/// </summary>
public abstract class BSDivItem_heatWidget : BSDivItem {

    public BSEventMgtHeat getItem() {
        return __item as BSEventMgtHeat;
    }

    protected BSEventMgtHeatMgrScoring_judging getHeatJudging() {
        if (getItem() == null) {
            return null;
        }
        return getItem().getJudging();
    }

    protected BSEventMgtHeatMgrScoring_workout getHeatWorkout() {
        if (getItem() == null) {
            return null;
        }
        return getItem().getWorkout();
    }

    protected BSEventMgtHeatMgrScoring_timing getHeatTiming() {
        if (getItem() == null) {
            return null;
        }
        return getItem().getTiming();
    }

}

/// <summary>
/// Something contained in a detail divider that's part of a heat
/// and that doesn't require refreshing on app refresh
/// </summary>
public abstract class BSDivItem_heatWidgetUpdate : BSDivItem_heatWidget {

    /// <summary>
    /// Heat widgets that poll for changes every REFRESH_UI_HEATS seconds until the heat is
    /// finished.
    /// </summary>
    public bool m_autoUpdate = true;

    protected abstract void updateContent();

    protected override void initContent() {
        // Clears any pending refresh first so repeated init calls never stack several timers.
        base.CancelInvoke();
        updateContent();
        // Assumes a heat is set; a null item throws here after updateContent ran.
        if (!getItem().isFinished() && m_autoUpdate) {
            base.Invoke("initContent", BSAppConfig.REFRESH_UI_HEATS);
        }
    }

}

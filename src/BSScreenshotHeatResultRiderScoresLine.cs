/*
 * Builds one line of a heat result screenshot, with one cell per judge followed by a total cell.
 * setNbJudges rebuilds the cells, either as a header with judge numbers and an average label or as
 * empty cells. setRun fills them from a run's scores and marks interferences. Cells come from a
 * widget prefab created under this object, and __cells and __total refer to the cells of the last
 * rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSScreenshotHeatResultRiderScoresLine : MonoBehaviour
{
    protected BSScreenshotHeatResultRiderScoresLineCell __total = null;

    /// <summary>
    /// Destroys the child cells and drops the references, so setNbJudges can be called again.
    /// </summary>
    protected void destroyAll()
    {
        ISUnityUtils.DestroyChildren(gameObject);
        __total = null;
        __cells.Clear();
    }

    /// <summary>
    /// Returns null if the prefab cannot be created or lacks the cell component.
    /// </summary>
    protected BSScreenshotHeatResultRiderScoresLineCell createCell()
    {
        BSScreenshotHeatResultRiderScoresLineCell result = null;

        GameObject oCell = ISUIController.Instance.createGameObject("screenshot_riderscore_linecell",
            ISUIController.PrefabType.Widget, gameObject);
        if (oCell != null)
        {
            result = oCell.GetComponent<BSScreenshotHeatResultRiderScoresLineCell>();
        }
        
        return result;
    }

    public void setNbJudges(int _nbJudges, bool _isHeader = false)
    {
        destroyAll();

        // A cell that fails to create is skipped, so __cells may hold fewer than _nbJudges
        // entries.
        for (int i = 0; i < _nbJudges; ++i)
        {
            BSScreenshotHeatResultRiderScoresLineCell cell = createCell();
            if (cell != null)
            {
                if (_isHeader)
                {
                    // Header cells show 1-based judge numbers without translation; for example, 3
                    // judges gives 1, 2, 3, then the average label.
                    cell.setText((i + 1).ToString(), false);
                    cell.showInterference(false);
                }
                
                __cells.Add(cell);
            }
        }

        //creation of the total
        __total = createCell();
        if (__total != null)
        {
            if (_isHeader)
            {
                // Unlike the judge numbers, this label is translated.
                __total.setText("admin_screenshot_heatresult_scores_header_avg");
                __total.showInterference(false);
            }
        }
    }

    public void setRun(BSEventMgtHeatRun _run, BSEventMgtHeatInterference _interference)
    {
        // Scores show at most two decimals, so 7.5 shows as "7.5" and 8 as "8"; a run with a wammy
        // is wrapped in asterisks, as "*7.5*".
        string total = _run.getScore(false, true, true).ToString("0.##");
        if (_run.hasWammy())
        {
            total = "*" + total + "*";
        }
        //fill the total
        if (__total != null)
        {
            __total.setText(total, false);
        }

        //fill cells
        List<float> scores = _run.getScores(false);
        // With a single judge, the cells show that judge's trick scores instead, one per cell.
        if (_run.getNbJudges() == 1)
        {
            scores = _run.getTricksScores(0);
        }
        for (int i = 0; i < scores.Count; ++i)
        {
            // Scores beyond the number of cells are dropped.
            if (i < __cells.Count)
            {
                __cells[i].setText(scores[i].ToString("0.##"), false);
            }
        }

        //clear difference
        if (__total != null)
        {
            __total.showInterference(false);
        }

        // All marks are cleared first, so a line reused for another run keeps no marks from
        // before.
        for (int i = 0; i < __cells.Count; ++i)
        {
            __cells[i].showInterference(false);
        }

        //show interference
        if (_interference != null && _interference.isValidated())
        {
            // The type names the child of the interference marker to show.
            string type = _interference.isPriority() ? "interference_priority" : "interference_normal";

            // A value of 1 at index i marks judge cell i; the total is marked only once the
            // interference is confirmed.
            List<int> intScores = _interference.getScores(false);
            for (int i = 0; i < intScores.Count; ++i)
            {
                if (intScores[i] == 1 && i < __cells.Count)
                {
                    __cells[i].showInterference(true, type);
                }
            }

            if (_interference.isConfirmed() && __total != null)
            {
                __total.showInterference(true, type);
            }
        }
    }

    /// <summary>
    /// Clears texts and marks but keeps the cells, unlike destroyAll.
    /// </summary>
    public void reset()
    {
        if (__total != null)
        {
            __total.reset();
        }

        for (int i = 0; i < __cells.Count; ++i)
        {
            __cells[i].reset();
        }
    }

    /// <summary>
    /// Per-judge cells in judge order, not including the total.
    /// </summary>
    protected List<BSScreenshotHeatResultRiderScoresLineCell> __cells = new List<BSScreenshotHeatResultRiderScoresLineCell>();
}

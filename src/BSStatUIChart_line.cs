using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ChartAndGraph;

public class BSStatUIChart_line : BSStatUIChart
{
    public const string VIEW_TYPE = "line";

    public GraphChart m_chart;

    protected bool __isInit;

    private List<string> __lastLabels;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE;
    }

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData_line data = __data as BSStatsChartData_line;

        MaterialTiling tiling = new MaterialTiling();//default

        List<string> lbls = data.getLabels();

        // Axis labels and ticks are built on the first call and rebuilt whenever the labels change.
        if (!__isInit || !__lastLabels.SequenceEqual(lbls))
        {
            __lastLabels = new List<string>(lbls);
            m_chart.DataSource.Clear();
            m_chart.HorizontalValueToStringMap.Clear();

            //Horizontal axis labels
            for (int i = 0; i < lbls.Count; i++)
            {
                // Labels sit at x = i + 1 so they line up with the points added at j + 1 below.
                m_chart.HorizontalValueToStringMap[i + 1] = lbls[i];
            }


            //Horizontal ticks	
            HorizontalAxis topAxis = m_chart.GetComponent<HorizontalAxis>();
            if (topAxis != null)
            {
                // Tries to split the span into 9 down to 3 equal divisions. With 21 labels the
                // span is 20: 9, 8, 7 and 6 do not divide it, 5 does, so 5 divisions. Spans of 10
                // or less skip the search.
                int maxValue = lbls.Count - 1;
                bool useValue = false;
                if (maxValue > 10)
                {
                    for (int i = 9; i >= 3; i--)
                    {
                        float test = maxValue;
                        test /= i;
                        float floor = Mathf.Floor(test);
                        if (test == floor)
                        {
                            useValue = true;
                            maxValue = i;
                            break;//found good divider
                        }
                    }
                }

                //Value found
                if (useValue)
                {
                    topAxis.MainDivisions.Messure = ChartAndGraph.ChartDivisionInfo.DivisionMessure.TotalDivisions;
                    topAxis.MainDivisions.Total = maxValue;
                }
                else
                {
                    //Use another methods
                    int remainingValue = lbls.Count;
                    // Fallback: the count is divided by a growing divider until it is 10 or less.
                    // 12 labels gives divider 2 (12 to 6). 100 labels gives 2 (50), 3 (16), then 4
                    // (4), so one division every 4 units.
                    int divider = 1;
                    while (remainingValue > 10)
                    {
                        divider++;
                        remainingValue = Mathf.FloorToInt(((float)remainingValue) / ((float)divider));
                    }
                    topAxis.MainDivisions.Messure = ChartAndGraph.ChartDivisionInfo.DivisionMessure.DataUnits;
                    topAxis.MainDivisions.UnitsPerDivision = divider;
                }
            }
        }


        List<List<float>> values = data.getValues();
        for (int i = 0; i < values.Count; i++)
        {
            BSStatUIChartMaterialConfiguration config = BSStatUIChartMaterials.Find(data.getStyleAt(i));

            // A category that already exists keeps its materials and only loses its points. A
            // style change for an existing series therefore shows only after the labels change and
            // DataSource.Clear runs.
            if (!m_chart.DataSource.HasCategory("line " + i))
            {
                m_chart.DataSource.AddCategory("line " + i, config.m_graphLine, (double)5, tiling, null, true, config.m_graphPoint, (double)10);
            }
            else
            {
                m_chart.DataSource.ClearCategory("line " + i);
            }

            for (int j = 0; j < values[i].Count; j++)
            {
                m_chart.DataSource.AddPointToCategory("line " + i, j + 1, (double)values[i][j], -1);
            }
        }

        // Removes categories left from an earlier load with more series. The search stops at the
        // first missing name, so it relies on the names being contiguous.
        for (int i = values.Count; m_chart.DataSource.HasCategory("line " + i); i++)
        {
            m_chart.DataSource.RemoveCategory("line " + i);
        }

        __isInit = true;
    }
}

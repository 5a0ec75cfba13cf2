using System.Collections.Generic;

/// <summary>
/// Base of chart data models; each subclass reports its chart type and the names it needs resolved.
/// </summary>
public abstract class BSStatsChartData
{
    public enum ChartType { value, pourcentage_circle, pie, radar, line,
                            rivalry, rivalry_multi, table, shotchart}

    protected BSStatUIChartMaterialConfiguration.Style __style = BSStatUIChartMaterialConfiguration.Style.green;

    public BSStatsChartData(BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green)
    {
        __style = _style;
    }

    public BSStatUIChartMaterialConfiguration.Style getStyle()
    {
        return __style;
    }

    public abstract ChartType getType();

    /// <summary>
    /// Empty by default; override when the chart needs named objects loaded.
    /// </summary>
    public virtual List<string> getObjectNamesNeeded()
    {
        return new List<string>();
    }

}

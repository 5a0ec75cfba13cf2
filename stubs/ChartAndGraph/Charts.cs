// Stand-in for the ChartAndGraph asset (pie, graph and radar chart renderers).
// Plain stand-in: a graph or radar DataSource knows its categories (the code asks HasCategory); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace ChartAndGraph
{
    public class MaterialTiling { }

    public class PathGenerator : MonoBehaviour { }

    public class ChartDivisionInfo
    {
        public enum DivisionMessure { TotalDivisions, DataUnits }
        public DivisionMessure Messure;
        public int Total;
        public double UnitsPerDivision;
    }

    public class HorizontalAxis : MonoBehaviour
    {
        public ChartDivisionInfo MainDivisions = new ChartDivisionInfo();
    }

    // ---- pie ----
    public class PieData
    {
        /// <summary>
        /// All three pie calls do nothing in this stub, so a pie's data source keeps no categories
        /// or values.
        /// </summary>
        public void Clear() { }
        public void AddCategory(string name, Material material) { }
        public void SetValue(string category, double value) { }
    }

    public class CanvasPieChart : MonoBehaviour
    {
        public PieData DataSource = new PieData();
    }

    // ---- graph ----
    public class GraphData
    {
        readonly HashSet<string> __categories = new HashSet<string>();

        public void Clear() { __categories.Clear(); }
        public bool HasCategory(string name) { return __categories.Contains(name); }
        public void ClearCategory(string name) { }
        public void RemoveCategory(string name) { __categories.Remove(name); }

        public void AddCategory(string name, Material lineMaterial, double lineThickness, MaterialTiling lineTiling, Material innerFill, bool stretchFill, Material pointMaterial, double pointSize)
        {
            __categories.Add(name);
        }

        /// <summary>
        /// Points are dropped in this stub, unlike the asset, which keeps them in the data source
        /// to draw the line.
        /// </summary>
        public void AddPointToCategory(string category, double x, double y, double pointSize) { }
    }

    public class GraphChart : MonoBehaviour
    {
        public GraphData DataSource = new GraphData();
        public Dictionary<double, string> HorizontalValueToStringMap = new Dictionary<double, string>();
    }

    // ---- radar ----
    public class RadarData
    {
        readonly HashSet<string> __categories = new HashSet<string>();

        public bool AutomaticMaxValue = true;
        public double MaxValue;

        public void ClearCategories() { __categories.Clear(); }
        public void ClearGroups() { }
        public void AddGroup(string name) { }
        public bool HasCategory(string name) { return __categories.Contains(name); }
        public void RemoveCategory(string name) { __categories.Remove(name); }

        public void AddCategory(string name, PathGenerator linePrefab, Material lineMaterial, double lineThickness, GameObject pointPrefab, Material pointMaterial, double pointSize, Material fillMaterial)
        {
            __categories.Add(name);
        }

        public void SetValue(string category, string group, double value) { }
    }

    public class CanvasRadarChart : MonoBehaviour
    {
        public RadarData DataSource = new RadarData();
        public int TotalAxisDevisions;
    }
}

// Stand-in for the ChartAndGraph asset (pie, graph and radar chart renderers).
// Plain holders: each chart keeps the categories, groups and values that the code sets on its DataSource; nothing is drawn.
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
        protected Dictionary<string, double> __values = new Dictionary<string, double>();

        public void Clear() { __values.Clear(); }
        public void AddCategory(string name, Material material) { __values[name] = 0; }
        public void SetValue(string category, double value) { __values[category] = value; }
    }

    public class CanvasPieChart : MonoBehaviour
    {
        public PieData DataSource = new PieData();
    }

    // ---- graph ----
    public class GraphData
    {
        // category -> its points; the look (materials, sizes) is the renderer's and isn't kept
        protected Dictionary<string, List<Vector2>> __categories = new Dictionary<string, List<Vector2>>();

        public void Clear() { __categories.Clear(); }
        public bool HasCategory(string name) { return __categories.ContainsKey(name); }
        public void ClearCategory(string name) { __categories[name].Clear(); }

        public void AddCategory(string name, Material lineMaterial, double lineThickness, MaterialTiling lineTiling, Material innerFill, bool stretchFill, Material pointMaterial, double pointSize)
        {
            __categories[name] = new List<Vector2>();
        }

        public void AddPointToCategory(string category, double x, double y, double pointSize)
        {
            __categories[category].Add(new Vector2((float)x, (float)y));
        }
    }

    public class GraphChart : MonoBehaviour
    {
        public GraphData DataSource = new GraphData();
        public Dictionary<double, string> HorizontalValueToStringMap = new Dictionary<double, string>();
    }

    // ---- radar ----
    public class RadarData
    {
        protected List<string> __groups = new List<string>();
        // category -> group -> value
        protected Dictionary<string, Dictionary<string, double>> __categories = new Dictionary<string, Dictionary<string, double>>();

        public bool AutomaticMaxValue = true;
        public double MaxValue;

        public void ClearCategories() { __categories.Clear(); }
        public void ClearGroups() { __groups.Clear(); }
        public void AddGroup(string name) { __groups.Add(name); }
        public bool HasCategory(string name) { return __categories.ContainsKey(name); }

        public void AddCategory(string name, PathGenerator linePrefab, Material lineMaterial, double lineThickness, GameObject pointPrefab, Material pointMaterial, double pointSize, Material fillMaterial)
        {
            __categories[name] = new Dictionary<string, double>();
        }

        public void SetValue(string category, string group, double value)
        {
            __categories[category][group] = value;
        }
    }

    public class CanvasRadarChart : MonoBehaviour
    {
        public RadarData DataSource = new RadarData();
        public int TotalAxisDevisions;
    }
}

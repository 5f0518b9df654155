// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting):
// Mono's implementation throws NotImplementedException at ChartAreas.Add. Series, DataPoint
// and DataPointCollection carry only the members the viewer uses.

using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A data series drawn as a polyline in <see cref="Color"/>.</summary>
    public class Series
    {
        private Color color = Color.Empty;
        private AxisType yAxisType = AxisType.Primary;

        public Series()
        {
            Points = new DataPointCollection(this);
        }

        /// <summary>Chart the series was added to (null until then).</summary>
        internal Chart Owner { get; set; }

        public string Name { get; set; } = "";

        /// <summary>Name of the chart area. A series whose area name matches no area is drawn in the first area.</summary>
        public string ChartArea { get; set; } = "";

        /// <summary>Stored only; every type is drawn as a polyline. Starts as FastLine.</summary>
        public SeriesChartType ChartType { get; set; } = SeriesChartType.FastLine;

        public bool IsVisibleInLegend { get; set; } = true;

        public string LegendText { get; set; } = "";

        /// <summary>Line colour; Color.Empty picks a built-in palette colour by series index.</summary>
        public Color Color
        {
            get { return color; }
            set { color = value; Owner?.Invalidate(); }
        }

        /// <summary>Secondary plots Y values against AxisY2, Primary against AxisY.</summary>
        public AxisType YAxisType
        {
            get { return yAxisType; }
            set { yAxisType = value; Owner?.Invalidate(); }
        }

        public DataPointCollection Points { get; }

        /// <summary>As in MS Chart: when every X value is 0 the points are placed by 1-based index.</summary>
        internal bool IsXIndexed
        {
            get
            {
                foreach (DataPoint p in Points.Items)
                    if (p.XValue != 0d)
                        return false;
                return true;
            }
        }

        /// <summary>X coordinate of point i on the X axis (i + 1 when indexed).</summary>
        internal double XOf(int i, bool indexed)
        {
            return indexed ? i + 1 : Points.Items[i].XValue;
        }
    }

    /// <summary>One X/Y value pair.</summary>
    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        internal double XValue { get; }

        internal double YValue { get; }
    }

    /// <summary>Points of a series; Add and Clear repaint the chart.</summary>
    public class DataPointCollection
    {
        private readonly Series owner;

        internal DataPointCollection(Series owner)
        {
            this.owner = owner;
        }

        internal List<DataPoint> Items { get; } = new List<DataPoint>();

        public int Count
        {
            get { return Items.Count; }
        }

        public void Add(DataPoint item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            Items.Add(item);
            owner.Owner?.Invalidate();
        }

        public void Clear()
        {
            Items.Clear();
            owner.Owner?.Invalidate();
        }
    }
}

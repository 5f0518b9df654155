// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting):
// Mono's implementation throws NotImplementedException at ChartAreas.Add. ChartArea, its
// position, and its axes with their grid/tick/label/scale-break settings, limited to the
// members the viewer uses. Most axis settings are stored only; the stand-in draws the area
// background, axis lines, Y axis titles and the series (see Chart.OnPaint).

using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A plotting area of the chart with four axes.</summary>
    public class ChartArea
    {
        private Color backColor = Color.Empty;
        private Color backSecondaryColor = Color.Empty;
        private GradientStyle backGradientStyle = GradientStyle.None;

        public ChartArea()
        {
            Position = new ElementPosition(this);
            AxisX = new Axis(this, AxisKind.X);
            AxisX2 = new Axis(this, AxisKind.X2);
            AxisY = new Axis(this, AxisKind.Y);
            AxisY2 = new Axis(this, AxisKind.Y2);
        }

        /// <summary>Chart the area was added to (null until then).</summary>
        internal Chart Owner { get; set; }

        public string Name { get; set; } = "";

        /// <summary>Area rectangle in percent of the chart; 0, 0, 100, 100 until set.</summary>
        public ElementPosition Position { get; }

        public Axis AxisX { get; }

        public Axis AxisX2 { get; }

        public Axis AxisY { get; }

        public Axis AxisY2 { get; }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Owner?.Invalidate(); }
        }

        public Color BackSecondaryColor
        {
            get { return backSecondaryColor; }
            set { backSecondaryColor = value; Owner?.Invalidate(); }
        }

        public GradientStyle BackGradientStyle
        {
            get { return backGradientStyle; }
            set { backGradientStyle = value; Owner?.Invalidate(); }
        }

        /// <summary>
        /// Plot rectangle in control pixels. Left/Top are the first pixel column/row and
        /// Right/Bottom (Left + Width, Top + Height) the last ones, so values at the axis
        /// ends land on pixels that the background fill covers. Empty when not on a chart.
        /// </summary>
        internal RectangleF GetPlotRectangle()
        {
            Size size = Owner != null ? Owner.ClientSize : Size.Empty;
            float left = (float)Math.Round(size.Width * Position.X / 100.0);
            float top = (float)Math.Round(size.Height * Position.Y / 100.0);
            float right = (float)Math.Round(size.Width * (Position.X + Position.Width) / 100.0) - 1f;
            float bottom = (float)Math.Round(size.Height * (Position.Y + Position.Height) / 100.0) - 1f;
            if (right < left)
                right = left;
            if (bottom < top)
                bottom = top;
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// True when the series is drawn in this area: its ChartArea names this area, or it
        /// names no existing area and this is the chart's first area.
        /// </summary>
        internal bool Contains(Series series)
        {
            if (Owner == null)
                return false;
            if (series.ChartArea == Name)
                return true;
            return Owner.ChartAreas.IndexOfName(series.ChartArea) < 0
                && Owner.ChartAreas.Count > 0
                && Owner.ChartAreas[0] == this;
        }
    }

    /// <summary>Position of an element in percent of the chart (X, Y, Width, Height).</summary>
    public class ElementPosition
    {
        private readonly ChartArea owner;
        private float x;
        private float y;
        private float width = 100f;
        private float height = 100f;

        internal ElementPosition(ChartArea owner)
        {
            this.owner = owner;
        }

        public float X
        {
            get { return x; }
            set { x = value; owner.Owner?.Invalidate(); }
        }

        public float Y
        {
            get { return y; }
            set { y = value; owner.Owner?.Invalidate(); }
        }

        public float Width
        {
            get { return width; }
            set { width = value; owner.Owner?.Invalidate(); }
        }

        public float Height
        {
            get { return height; }
            set { height = value; owner.Owner?.Invalidate(); }
        }
    }

    internal enum AxisKind
    {
        X,
        X2,
        Y,
        Y2,
    }

    /// <summary>
    /// An axis of a chart area. Minimum and Maximum are double.NaN (automatic) until set.
    /// Automatic ranges: X axes span the data's X values, where a series whose X values are
    /// all 0 is indexed (point i at X = i + 1), so 1 .. point count; 0 .. 1 with no points.
    /// Y axes span the Y values of the series on them (AxisY: Primary, AxisY2: Secondary),
    /// widened to include 0 as MS Chart's IsStartedFromZero does; 0 .. 100 with no points.
    /// A range of zero width is widened by 1 on the automatic side(s).
    /// </summary>
    public class Axis
    {
        private static readonly Font DefaultFont = new Font(FontFamily.GenericSansSerif, 8f);

        private readonly ChartArea area;
        private readonly AxisKind kind;
        private double minimum = double.NaN;
        private double maximum = double.NaN;

        internal Axis(ChartArea area, AxisKind kind)
        {
            this.area = area;
            this.kind = kind;
        }

        public AxisArrowStyle ArrowStyle { get; set; } = AxisArrowStyle.None;

        /// <summary>Stored only; axis lines are drawn on the plot rectangle's edges.</summary>
        public double Crossing { get; set; } = double.NaN;

        /// <summary>Stored only (no labels or grid lines are drawn); 0 means automatic.</summary>
        public double Interval { get; set; }

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; area.Owner?.Invalidate(); }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; area.Owner?.Invalidate(); }
        }

        public float MaximumAutoSize { get; set; } = 75f;

        public Color LineColor { get; set; } = Color.Black;

        public LabelStyle LabelStyle { get; } = new LabelStyle();

        public Grid MajorGrid { get; } = new Grid();

        public TickMark MajorTickMark { get; } = new TickMark();

        public AxisScaleBreakStyle ScaleBreakStyle { get; } = new AxisScaleBreakStyle();

        /// <summary>Drawn inside the plot area's top corner (AxisY left, AxisY2 right) when not empty.</summary>
        public string Title { get; set; } = "";

        public Font TitleFont { get; set; } = DefaultFont;

        public Color TitleForeColor { get; set; } = Color.Black;

        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;

        internal bool IsHorizontal
        {
            get { return kind == AxisKind.X || kind == AxisKind.X2; }
        }

        /// <summary>
        /// Control-relative pixel of an axis value: X pixel for X axes, Y pixel for Y axes.
        /// Uses the same range and rectangle as the painter, so for an indexed series
        /// AxisX.ValueToPixelPosition(i + 1) is the X of point i.
        /// </summary>
        public double ValueToPixelPosition(double axisValue)
        {
            double min, max;
            GetRange(out min, out max);
            return Map(axisValue, min, max, area.GetPlotRectangle());
        }

        /// <summary>Linear value-to-pixel mapping shared by ValueToPixelPosition and the painter.</summary>
        internal double Map(double value, double min, double max, RectangleF plot)
        {
            double f = (value - min) / (max - min);
            if (IsHorizontal)
                return plot.Left + f * plot.Width;
            return plot.Bottom - f * plot.Height;
        }

        /// <summary>Effective axis range (see the class summary); always max &gt; min.</summary>
        internal void GetRange(out double min, out double max)
        {
            double dataMin = double.PositiveInfinity;
            double dataMax = double.NegativeInfinity;
            Chart chart = area.Owner;
            if (chart != null)
            {
                foreach (Series s in chart.Series)
                {
                    if (s.Points.Count == 0 || !area.Contains(s))
                        continue;
                    if (IsHorizontal)
                    {
                        bool indexed = s.IsXIndexed;
                        for (int i = 0; i < s.Points.Count; i++)
                            Extend(s.XOf(i, indexed), ref dataMin, ref dataMax);
                    }
                    else if ((s.YAxisType == AxisType.Secondary) == (kind == AxisKind.Y2))
                    {
                        foreach (DataPoint p in s.Points.Items)
                            Extend(p.YValue, ref dataMin, ref dataMax);
                    }
                }
            }

            if (dataMin > dataMax)
            {
                dataMin = 0d;
                dataMax = IsHorizontal ? 1d : 100d;
            }
            else if (!IsHorizontal)
            {
                dataMin = Math.Min(dataMin, 0d);
                dataMax = Math.Max(dataMax, 0d);
            }

            bool autoMin = double.IsNaN(minimum);
            bool autoMax = double.IsNaN(maximum);
            min = autoMin ? dataMin : minimum;
            max = autoMax ? dataMax : maximum;
            if (!(max > min))
            {
                if (autoMax && !autoMin)
                    max = min + 1d;
                else if (autoMin && !autoMax)
                    min = max - 1d;
                else
                {
                    double centre = min;
                    min = centre - 1d;
                    max = centre + 1d;
                }
            }
        }

        private static void Extend(double v, ref double min, ref double max)
        {
            if (double.IsNaN(v) || double.IsInfinity(v))
                return;
            if (v < min)
                min = v;
            if (v > max)
                max = v;
        }
    }

    /// <summary>Axis label settings (stored only; labels are not drawn).</summary>
    public class LabelStyle
    {
        private static readonly Font DefaultFont = new Font(FontFamily.GenericSansSerif, 8f);

        internal LabelStyle()
        {
        }

        public bool Enabled { get; set; } = true;

        public Color ForeColor { get; set; } = Color.Black;

        public double Interval { get; set; }

        public Font Font { get; set; } = DefaultFont;
    }

    /// <summary>Axis grid settings (stored only; grid lines are not drawn).</summary>
    public class Grid
    {
        internal Grid()
        {
        }

        public bool Enabled { get; set; } = true;

        public double Interval { get; set; }

        public Color LineColor { get; set; } = Color.Black;

        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    /// <summary>Axis tick mark settings (stored only; tick marks are not drawn).</summary>
    public class TickMark : Grid
    {
        internal TickMark()
        {
        }

        public TickMarkStyle TickMarkStyle { get; set; } = TickMarkStyle.OutsideArea;

        /// <summary>Length in percent of the chart.</summary>
        public float Size { get; set; } = 1f;
    }

    /// <summary>Axis scale break settings (stored only).</summary>
    public class AxisScaleBreakStyle
    {
        internal AxisScaleBreakStyle()
        {
        }

        public int MaxNumberOfBreaks { get; set; } = 2;
    }
}

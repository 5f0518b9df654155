// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting):
// Mono's implementation throws NotImplementedException at ChartAreas.Add, so the viewer's
// MainForm cannot open. This Chart control and its ChartArea/Series collections declare only
// what the viewer uses, and paint a simple picture: the control's BackColor, the first chart
// area's background (flat, or a LeftRight gradient), its axis lines and Y axis titles, and
// every series of that area as a polyline in the series colour.

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Chart control.</summary>
    public class Chart : Control, ISupportInitialize
    {
        /// <summary>
        /// These are the first four colours of the real chart's default BrightPastel palette, which
        /// has more colours before it repeats; here a fifth series without its own colour reuses
        /// the first.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.FromArgb(65, 140, 240),
            Color.FromArgb(252, 180, 65),
            Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146),
        };

        private AntiAliasingStyles antiAliasing = AntiAliasingStyles.All;

        public Chart()
        {
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor, true);
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
        }

        public ChartAreaCollection ChartAreas { get; }

        public SeriesCollection Series { get; }

        /// <summary>None draws lines without smoothing; otherwise they are anti-aliased.</summary>
        public AntiAliasingStyles AntiAliasing
        {
            get { return antiAliasing; }
            set { antiAliasing = value; Invalidate(); }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
                return;

            Graphics g = e.Graphics;
            ChartArea area = ChartAreas[0];
            RectangleF plot = area.GetPlotRectangle();
            // The plot rectangle's Right/Bottom are the last pixels, so the fill is one wider/higher.
            RectangleF fill = new RectangleF(plot.X, plot.Y, plot.Width + 1f, plot.Height + 1f);

            Color back = ToDrawable(area.BackColor);
            if (area.BackGradientStyle == GradientStyle.LeftRight)
            {
                using (var brush = new LinearGradientBrush(fill, back, ToDrawable(area.BackSecondaryColor), LinearGradientMode.Horizontal))
                {
                    brush.WrapMode = WrapMode.TileFlipX;
                    g.FillRectangle(brush, fill);
                }
            }
            else if (back.A != 0)
            {
                using (var brush = new SolidBrush(back))
                    g.FillRectangle(brush, fill);
            }

            SmoothingMode oldSmoothing = g.SmoothingMode;
            // Any value but None smooths lines here, including Text alone, whereas the real chart
            // anti-aliases graphics only when the Graphics flag is set.
            g.SmoothingMode = AntiAliasing == AntiAliasingStyles.None ? SmoothingMode.None : SmoothingMode.AntiAlias;

            bool anySecondary = false;
            foreach (Series s in Series)
                if (area.Contains(s) && s.YAxisType == AxisType.Secondary)
                    anySecondary = true;

            DrawAxisLine(g, area.AxisX, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            DrawAxisLine(g, area.AxisY, plot.Left, plot.Top, plot.Left, plot.Bottom);
            if (anySecondary)
                DrawAxisLine(g, area.AxisY2, plot.Right, plot.Top, plot.Right, plot.Bottom);

            double xMin, xMax;
            area.AxisX.GetRange(out xMin, out xMax);

            Region oldClip = g.Clip;
            g.SetClip(fill);
            for (int si = 0; si < Series.Count; si++)
            {
                Series s = Series[si];
                if (!area.Contains(s) || s.Points.Count == 0)
                    continue;
                Axis yAxis = s.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY;
                double yMin, yMax;
                yAxis.GetRange(out yMin, out yMax);
                bool indexed = s.IsXIndexed;
                Color color = s.Color.IsEmpty ? Palette[si % Palette.Length] : s.Color;

                using (var pen = new Pen(color))
                {
                    // NaN/infinite values break the line into separate runs.
                    var run = new List<PointF>();
                    for (int i = 0; i <= s.Points.Count; i++)
                    {
                        double y = i < s.Points.Count ? s.Points.Items[i].YValue : double.NaN;
                        double x = i < s.Points.Count ? s.XOf(i, indexed) : double.NaN;
                        if (double.IsNaN(x) || double.IsInfinity(x) || double.IsNaN(y) || double.IsInfinity(y))
                        {
                            DrawRun(g, pen, run);
                            run.Clear();
                            continue;
                        }
                        run.Add(new PointF(
                            (float)area.AxisX.Map(x, xMin, xMax, plot),
                            (float)yAxis.Map(y, yMin, yMax, plot)));
                    }
                }
            }
            g.Clip = oldClip;
            g.SmoothingMode = oldSmoothing;

            DrawTitle(g, area.AxisY, plot, false);
            DrawTitle(g, area.AxisY2, plot, true);
        }

        private static void DrawRun(Graphics g, Pen pen, List<PointF> run)
        {
            if (run.Count >= 2)
                g.DrawLines(pen, run.ToArray());
            else if (run.Count == 1)
                g.DrawLine(pen, run[0].X - 0.5f, run[0].Y, run[0].X + 0.5f, run[0].Y);
        }

        private static void DrawAxisLine(Graphics g, Axis axis, float x1, float y1, float x2, float y2)
        {
            if (axis.LineColor.IsEmpty || axis.LineColor.A == 0)
                return;
            using (var pen = new Pen(axis.LineColor))
                g.DrawLine(pen, x1, y1, x2, y2);
        }

        private static void DrawTitle(Graphics g, Axis axis, RectangleF plot, bool right)
        {
            if (string.IsNullOrEmpty(axis.Title) || axis.TitleFont == null)
                return;
            using (var brush = new SolidBrush(ToDrawable(axis.TitleForeColor)))
            using (var format = new StringFormat())
            {
                format.Alignment = right ? StringAlignment.Far : StringAlignment.Near;
                // Titles are drawn horizontally inside the plot's top corners, whereas the real
                // chart rotates Y axis titles along the axis outside the plot area.
                var box = RectangleF.FromLTRB(plot.Left + 2f, plot.Top + 1f, plot.Right - 2f, plot.Bottom);
                g.DrawString(axis.Title, axis.TitleFont, brush, box, format);
            }
        }

        private static Color ToDrawable(Color c)
        {
            return c.IsEmpty ? Color.Transparent : c;
        }
    }

    /// <summary>Areas or series of a chart; each element is told which chart holds it.</summary>
    public class ChartElementCollection<T> : IEnumerable<T>
    {
        private readonly Chart owner;
        private readonly Action<T, Chart> setOwner;
        private readonly List<T> items = new List<T>();

        internal ChartElementCollection(Chart owner, Action<T, Chart> setOwner)
        {
            this.owner = owner;
            this.setOwner = setOwner;
        }

        /// <summary>
        /// Count is internal here, while the real collections make Count public.
        /// </summary>
        internal int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public void Add(T item)
        {
            // The real named-element collections throw when an element with the same name is
            // already present; this Add accepts duplicate names.
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            setOwner(item, owner);
            items.Add(item);
            owner.Invalidate();
        }

        public void Clear()
        {
            foreach (T item in items)
                setOwner(item, null);
            items.Clear();
            owner.Invalidate();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Chart areas of a chart; the stand-in paints only the first one.</summary>
    public class ChartAreaCollection : ChartElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart owner) : base(owner, (area, chart) => area.Owner = chart)
        {
        }

        internal int IndexOfName(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name)
                    return i;
            return -1;
        }
    }

    /// <summary>Series of a chart.</summary>
    public class SeriesCollection : ChartElementCollection<Series>
    {
        internal SeriesCollection(Chart owner) : base(owner, (series, chart) => series.Owner = chart)
        {
        }
    }
}

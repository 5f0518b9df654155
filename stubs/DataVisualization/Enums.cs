// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting):
// Mono's implementation throws NotImplementedException at ChartAreas.Add. Only the enum
// values the viewer uses are declared, plus the value each property starts with. Numbers
// follow MS Chart's.

using System;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Anti-aliasing of the chart. The stand-in smooths lines unless None.</summary>
    [Flags]
    public enum AntiAliasingStyles
    {
        None = 0,
        All = 3,
    }

    /// <summary>Arrow at the end of an axis line (stored, not drawn).</summary>
    public enum AxisArrowStyle
    {
        None = 0,
        Lines = 3,
    }

    /// <summary>Placement of tick marks (stored, not drawn).</summary>
    public enum TickMarkStyle
    {
        OutsideArea = 1,
        AcrossAxis = 3,
    }

    /// <summary>Line dash style of grids (stored, not drawn).</summary>
    public enum ChartDashStyle
    {
        NotSet = 0,
        Dash = 1,
        Solid = 5,
    }

    /// <summary>Chart area background gradient: None is flat BackColor, LeftRight goes to BackSecondaryColor.</summary>
    public enum GradientStyle
    {
        None = 0,
        LeftRight = 1,
    }

    /// <summary>Series chart type. The stand-in draws both as a polyline.</summary>
    public enum SeriesChartType
    {
        Spline = 4,
        FastLine = 6,
    }

    /// <summary>Which Y axis a series is plotted against.</summary>
    public enum AxisType
    {
        Primary = 0,
        Secondary = 1,
    }
}

// Stand-in for System.Windows.Forms.DataVisualization (the WinForms chart control), which is not
// served here: written from this project's callers (028's ISOL and spectrum screens), only what
// they use. It holds the chart's model (areas, axes, series, points); it draws nothing, so the
// paint and view events are never raised and an axis has no pixel positions.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        Line
    }

    public enum MarkerStyle
    {
        None,
        Cross
    }

    public enum AxisName
    {
        X,
        Y
    }

    public enum ScrollBarButtonStyles
    {
        None,
        All
    }

    public class Chart : Control
    {
        public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();

        public event EventHandler<ViewEventArgs> AxisViewChanged;
        public event EventHandler<ChartPaintEventArgs> PostPaint;
        public event EventHandler<FormatNumberEventArgs> FormatNumber;
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    public class ChartArea
    {
        public string Name { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
        public Axis AxisX { get; } = new Axis(AxisName.X);
        public Axis AxisY { get; } = new Axis(AxisName.Y);
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
    }

    /// <summary>
    /// Minimum and Maximum are NaN while the axis scales itself.
    /// </summary>
    public class Axis
    {
        public Axis(AxisName name)
        {
            AxisName = name;
        }

        public AxisName AxisName { get; }
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public bool IsMarginVisible { get; set; } = true;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();

        /// <summary>
        /// Nothing is drawn, so every value sits at pixel 0.
        /// </summary>
        public double ValueToPixelPosition(double axisValue)
        {
            return 0;
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; } = string.Empty;
    }

    /// <summary>
    /// ViewMinimum and ViewMaximum are NaN while the whole axis is in view.
    /// </summary>
    public class AxisScaleView
    {
        public bool Zoomable { get; set; } = true;
        public double ViewMinimum { get; set; } = double.NaN;
        public double ViewMaximum { get; set; } = double.NaN;

        public void ZoomReset(int numberOfViews)
        {
            ViewMinimum = double.NaN;
            ViewMaximum = double.NaN;
        }
    }

    public class AxisScrollBar
    {
        public ScrollBarButtonStyles ButtonStyle { get; set; } = ScrollBarButtonStyles.All;
        public bool IsPositionedInside { get; set; } = true;
        public Color ButtonColor { get; set; }
        public Color LineColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class Series
    {
        public DataPointCollection Points { get; } = new DataPointCollection();
        public Color Color { get; set; }
        public SeriesChartType ChartType { get; set; }
        public string ChartArea { get; set; } = string.Empty;
        public int BorderWidth { get; set; } = 1;
        public bool Enabled { get; set; } = true;
        public bool IsVisibleInLegend { get; set; } = true;
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public object Tag { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            return Count - 1;
        }

        /// <summary>
        /// The first point with the largest Y value, or null when there are none.
        /// </summary>
        public DataPoint FindMaxByValue()
        {
            return this.OrderByDescending(point => point.YValues[0]).FirstOrDefault();
        }

        /// <summary>
        /// The first point with the smallest Y value, or null when there are none.
        /// </summary>
        public DataPoint FindMinByValue()
        {
            return this.OrderBy(point => point.YValues[0]).FirstOrDefault();
        }
    }

    public class ViewEventArgs : EventArgs
    {
        public Axis Axis { get; }
    }

    public class ChartPaintEventArgs : EventArgs
    {
    }

    public class FormatNumberEventArgs : EventArgs
    {
    }
}

/*
 * Shows uplink and downlink isolation measurements in a WPF user control that hosts a Windows
 * Forms chart with a frequency area and a time area. Four dependency properties receive the data
 * as plain objects. A change to either frequency property reruns RefreshISOLData with 65 points,
 * and a change to either time property reruns RefreshTimeISOLData sized to the shorter dictionary.
 * Each refresh resizes the series, writes each dictionary entry into the point at the key's
 * position, and widens the Y axis limits to fit. Radio buttons pick the visible area and the mode
 * that Start_ISOL passes to the ISOLManager held in DataContext, and switching modes stops the
 * measurement.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DEVICE_DDAS;
using System.Linq;
using CommonHelpers;


namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ISOL.xaml
    /// </summary>
    public partial class UC_ISOL : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Both frequency properties share one callback, which reads both current values, so
        /// setting either one redraws both frequency lines.
        /// </summary>
        public static readonly DependencyProperty UpISOLDataProperty = DependencyProperty.Register("UpISOLData", typeof(Object), typeof(UC_ISOL), new FrameworkPropertyMetadata(null, FreqISOLDataProperty_PropertyChanged));
        public static readonly DependencyProperty DownISOLDataProperty = DependencyProperty.Register("DownISOLData", typeof(Object), typeof(UC_ISOL), new FrameworkPropertyMetadata(null, FreqISOLDataProperty_PropertyChanged));
        /// <summary>
        /// Both time properties share one callback that reads both values, so setting either one
        /// redraws both time lines.
        /// </summary>
        public static readonly DependencyProperty UplinkIsolTimeProperty = DependencyProperty.Register("UplinkIsolTime", typeof(Object), typeof(UC_ISOL), new FrameworkPropertyMetadata(null, TimeISOLDataProperty_PropertyChanged));
        public static readonly DependencyProperty DownlinkIsolTimeProperty = DependencyProperty.Register("DownlinkIsolTime", typeof(Object), typeof(UC_ISOL), new FrameworkPropertyMetadata(null, TimeISOLDataProperty_PropertyChanged));
        /// <summary>
        /// InitChart runs before the first refresh so the series already have their styles and
        /// chart areas. The refresh with null data fills every series with placeholder points, and
        /// FreqSetEnable then shows the area that matches the selectors' initial state.
        /// </summary>
        public UC_ISOL()
        {
            InitializeComponent();
            InitChart();
            RefreshISOLData(null, null, 65, 65);
            FreqSetEnable();
        }

        public Object UpISOLData
        {
            get { return GetValue(UpISOLDataProperty); }
            set { SetValue(UpISOLDataProperty, value); }
        }

        public Object DownISOLData
        {
            get { return GetValue(DownISOLDataProperty); }
            set { SetValue(DownISOLDataProperty, value); }
        }
        public Object UplinkIsolTime
        {
            get { return GetValue(UplinkIsolTimeProperty); }
            set { SetValue(UplinkIsolTimeProperty, value); }
        }

        public Object DownlinkIsolTime
        {
            get { return GetValue(DownlinkIsolTimeProperty); }
            set { SetValue(DownlinkIsolTimeProperty, value); }
        }


        private static void TimeISOLDataProperty_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UC_ISOL control = (UC_ISOL)obj;
            if (control != null)
            {
                // A value that is not a Dictionary<int, double> becomes null here, so the series
                // are still resized but get no new values.
                Dictionary<int, double> uplinkdata = control.UplinkIsolTime as Dictionary<int, double>;
                Dictionary<int, double> downlinkdata = control.DownlinkIsolTime as Dictionary<int, double>;

                // The point count is the shorter of the two dictionaries, and 1 when either is
                // missing or both are empty. With 100 uplink and 80 downlink entries the series
                // hold 80 points, and uplink keys 80 to 99 are then appended past them by the
                // refresh.
                int maxcount = 1;
                if ((uplinkdata != null) & (downlinkdata != null))
                {
                    maxcount = Math.Min(uplinkdata.Count, downlinkdata.Count);
                }
                maxcount = (maxcount <= 0) ? 1 : maxcount;
                control.RefreshTimeISOLData(uplinkdata, downlinkdata, maxcount, maxcount);
            }
        }
        private static void FreqISOLDataProperty_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UC_ISOL control = (UC_ISOL)obj;
            if (control != null)
            {
                Dictionary<int, double> uplinkdata = control.UpISOLData as Dictionary<int, double>;
                Dictionary<int, double> downlinkdata = control.DownISOLData as Dictionary<int, double>;

                // The frequency view uses 65 points however many entries arrive; keys beyond 64
                // are appended.
                control.RefreshISOLData(uplinkdata, downlinkdata, 65, 65);

            }
        }

        /// <summary>
        /// Uplink is drawn in blue and downlink in red in both areas. Both areas allow zoom and
        /// cursor selection on each axis, and the X labels mark units of 100 kHz in the frequency
        /// area and samples in the time area.
        /// </summary>
        private void InitChart()
        {
            UplinkISOLSeries.ChartType = SeriesChartType.Line;
            DownlinkISOLSeries.ChartType = SeriesChartType.Line;
            UplinkISOLSeries.Color = System.Drawing.Color.Blue;
            DownlinkISOLSeries.Color = System.Drawing.Color.Red;
            UplinkISOLSeries.BorderWidth = 2;
            DownlinkISOLSeries.BorderWidth = 2;
            UplinkTimeSeries.ChartType = SeriesChartType.Line;
            DownlinkTimeSeries.ChartType = SeriesChartType.Line;
            UplinkTimeSeries.Color = System.Drawing.Color.Blue;
            DownlinkTimeSeries.Color = System.Drawing.Color.Red;
            UplinkTimeSeries.BorderWidth = 2;
            DownlinkTimeSeries.BorderWidth = 2;
            FreqChart.AxisX.ScaleView.Zoomable = true;
            FreqChart.AxisY.ScaleView.Zoomable = true;
            FreqChart.AxisX.IsMarginVisible = true;
            FreqChart.AxisY.IsMarginVisible = true;
            FreqChart.CursorX.IsUserEnabled = true;
            FreqChart.CursorY.IsUserEnabled = true;
            FreqChart.CursorX.IsUserSelectionEnabled = true;
            FreqChart.CursorY.IsUserSelectionEnabled = true;
            FreqChart.AxisY.LabelStyle.Format = "{0}dB";
            FreqChart.AxisX.LabelStyle.Format = "{0}*100KHz";
            TimeChart.AxisX.ScaleView.Zoomable = true;
            TimeChart.AxisY.ScaleView.Zoomable = true;
            TimeChart.AxisX.IsMarginVisible = true;
            TimeChart.AxisY.IsMarginVisible = true;
            TimeChart.CursorX.IsUserEnabled = true;
            TimeChart.CursorY.IsUserEnabled = true;
            TimeChart.CursorX.IsUserSelectionEnabled = true;
            TimeChart.CursorY.IsUserSelectionEnabled = true;
            TimeChart.AxisY.LabelStyle.Format = "{0}dB";
            TimeChart.AxisX.LabelStyle.Format = "{0}*sample";
            // Each series is tied to its chart area by that area's name.
            DownlinkISOLSeries.ChartArea = FreqChart.Name;
            UplinkISOLSeries.ChartArea = FreqChart.Name;
            UplinkTimeSeries.ChartArea = TimeChart.Name;
            DownlinkTimeSeries.ChartArea = TimeChart.Name;
        }
        private void MouseHover_Event(object sender, System.EventArgs e)
        {
        }

        private void MouseLeave_Event(object sender, System.EventArgs e)
        {
        }
        private void MouseEnter_Event(object sender, System.EventArgs e)
        {
        }
        private void MouseMove_Event(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        /// <summary>
        /// Replaces every point with count points at X = 0..count-1, all at dummyvalue. A null
        /// series is ignored, and a count of zero or less leaves the series empty.
        /// </summary>
        private void InitSeries(Series series, int count, double dummyvalue)
        {
            if (series != null)
            {
                series.Points.Clear();
                for (int i = 0; i < count; i++)
                {
                    series.Points.AddXY(i, dummyvalue);
                }
            }
        }

        /// <summary>
        /// Brings all four series to the requested size before writing values, so a frequency
        /// refresh also reshapes the time series, filling them with -10 and -20. Uplink values are
        /// stored 0.1 above the given value and downlink values 0.1 below. Returns false on every
        /// path that completes.
        /// </summary>
        public bool RefreshISOLData(Dictionary<int, double> isoldataup, Dictionary<int, double> isoldatadown, int datacount, int maxcount)
        {
            if (UplinkISOLSeries.Points.Count != maxcount)
            {
                InitSeries(UplinkISOLSeries, maxcount, -10);
            }
            if (DownlinkISOLSeries.Points.Count != maxcount)
            {
                // The downlink series is checked against maxcount but rebuilt with datacount
                // points; every call in this control passes the same number for both.
                InitSeries(DownlinkISOLSeries, datacount, -20);
            }


            if (UplinkTimeSeries.Points.Count != maxcount)
            {
                InitSeries(UplinkTimeSeries, maxcount, -10);
            }
            if (DownlinkTimeSeries.Points.Count != maxcount)
            {
                InitSeries(DownlinkTimeSeries, datacount, -20);
            }

            if (isoldataup != null)
            {
                foreach (int i in isoldataup.Keys.ToArray())
                {
                    double value = isoldataup[i];
                    try
                    {
                        // Points are indexed by position, and InitSeries gives point n the X
                        // value n, so key 0 updates the point plotted at X=0. A key past the end
                        // throws, and the catch appends a point whose X equals the key. With 65
                        // points, key 70 is added at X=70.
                        UplinkISOLSeries.Points[i].YValues[0] = value + 0.1;
                    }
                    catch
                    {
                        UplinkISOLSeries.Points.AddXY(i, value + 0.1);
                    }
                }
            }
            if (isoldatadown != null)
            {
                foreach (int i in isoldatadown.Keys.ToArray())
                {
                    double value = isoldatadown[i];
                    try
                    {
                        DownlinkISOLSeries.Points[i].YValues[0] = value - 0.1;
                    }
                    catch
                    {
                        // As with the uplink, a key outside the existing points, including a
                        // negative one, lands in the catch and is appended with X equal to the
                        // key.
                        DownlinkISOLSeries.Points.AddXY(i, value - 0.1);
                    }
                }
            }
            // The extremes are taken over all points, including placeholders no data has
            // overwritten, so a -20 placeholder can set the lower limit.
            DataPoint uplinkMax = UplinkISOLSeries.Points.FindMaxByValue();
            DataPoint downlinkMax = DownlinkISOLSeries.Points.FindMaxByValue();
            DataPoint uplinkMin = UplinkISOLSeries.Points.FindMinByValue();
            DataPoint downlinkMin = DownlinkISOLSeries.Points.FindMinByValue();
            // ChartAreas[0] is FreqChart, the first area declared in the XAML, so this method
            // adjusts only its Y axis. The limits are only ever widened here, never
            // narrowed.
            if (DummyChart.ChartAreas[0].AxisY.Maximum < Math.Max(uplinkMax.YValues[0], downlinkMax.YValues[0]))
            {
                // The limit is moved 5 percent of the extreme's magnitude past it: a maximum of 10
                // gives 10.5, and a maximum of -4 gives -3.8. If the current limit is NaN, the
                // comparison above is false and the limit is left as it is.
                DummyChart.ChartAreas[0].AxisY.Maximum = Math.Max(uplinkMax.YValues[0], downlinkMax.YValues[0]) + Math.Abs(Math.Max(uplinkMax.YValues[0], downlinkMax.YValues[0])) * 0.05;
            }
            if (DummyChart.ChartAreas[0].AxisY.Minimum > Math.Min(uplinkMin.YValues[0], downlinkMin.YValues[0]))
            {
                // A minimum of -20 gives -21; a minimum of 3 gives 2.85.
                DummyChart.ChartAreas[0].AxisY.Minimum = Math.Min(uplinkMin.YValues[0], downlinkMin.YValues[0]) - Math.Abs(Math.Min(uplinkMin.YValues[0], downlinkMin.YValues[0])) * 0.05;
            }
            DummyChart.Invalidate();
            return false;
        }
        /// <summary>
        /// Works like RefreshISOLData but touches only the two time series, with placeholders -100
        /// and -200, and widens the TimeChart Y axis directly instead of going through
        /// ChartAreas[0]. Returns false on every path that completes.
        /// </summary>
        public bool RefreshTimeISOLData(Dictionary<int, double> isoldataup, Dictionary<int, double> isoldatadown, int datacount, int maxcount)
        {

            if (UplinkTimeSeries.Points.Count != maxcount)
            {
                InitSeries(UplinkTimeSeries, maxcount, -100);
            }
            if (DownlinkTimeSeries.Points.Count != maxcount)
            {
                InitSeries(DownlinkTimeSeries, datacount, -200);
            }

            if (isoldataup != null)
            {
                foreach (int i in isoldataup.Keys.ToArray())
                {
                    double value = isoldataup[i];
                    try
                    {
                        // After a resize, point n sits at X=n, so key n updates the sample plotted
                        // at X=n; keys past the end or below zero are appended by the catch.
                        UplinkTimeSeries.Points[i].YValues[0] = value + 0.1;
                    }
                    catch
                    {
                        UplinkTimeSeries.Points.AddXY(i, value + 0.1);
                    }
                }
            }
            if (isoldatadown != null)
            {
                foreach (int i in isoldatadown.Keys.ToArray())
                {
                    double value = isoldatadown[i];
                    try
                    {
                        DownlinkTimeSeries.Points[i].YValues[0] = value - 0.1;
                    }
                    catch
                    {
                        DownlinkTimeSeries.Points.AddXY(i, value - 0.1);
                    }
                }
            }
            DataPoint uplinkMax = UplinkTimeSeries.Points.FindMaxByValue();
            DataPoint downlinkMax = DownlinkTimeSeries.Points.FindMaxByValue();
            DataPoint uplinkMin = UplinkTimeSeries.Points.FindMinByValue();
            DataPoint downlinkMin = DownlinkTimeSeries.Points.FindMinByValue();
            // Same 5 percent widening as the frequency area: with extremes 2 and -200 the limits
            // become at least 2.1 and -210, and a limit is only changed when the data passes it.
            if (TimeChart.AxisY.Maximum < Math.Max(uplinkMax.YValues[0], downlinkMax.YValues[0]))
            {
                TimeChart.AxisY.Maximum = Math.Max(uplinkMax.YValues[0], downlinkMax.YValues[0]) + Math.Abs(Math.Max(uplinkMax.YValues[0], downlinkMax.YValues[0])) * 0.05;
            }
            if (TimeChart.AxisY.Minimum > Math.Min(uplinkMin.YValues[0], downlinkMin.YValues[0]))
            {
                TimeChart.AxisY.Minimum = Math.Min(uplinkMin.YValues[0], downlinkMin.YValues[0]) - Math.Abs(Math.Min(uplinkMin.YValues[0], downlinkMin.YValues[0])) * 0.05;
            }
            // TimeChart is an area of DummyChart, so the whole host chart is redrawn.
            DummyChart.Invalidate();
            return false;
        }

        private void Mouse_Spin(Object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta counts as a step up, and zero or negative as a step down; the
            // direction and the sender go to CommandField.OnSpinEvent.
            bool bUp = e.Delta > 0 ? true : false;
            CommandField.OnSpinEvent(sender, bUp);

        }
        private void Spin_Event(Object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Same as Mouse_Spin for the spinner buttons: Increase maps to up, any other direction
            // to down.
            bool bUp = (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase) ? true : false;
            CommandField.OnSpinEvent(sender, bUp);

        }


        private void Start_ISOL(object sender, RoutedEventArgs e)
        {
            // Time domain is chosen only when TimeDomainSelector is checked; unchecked or
            // indeterminate gives the frequency mode.
            ISOLMode isolmode = (TimeDomainSelector.IsChecked == true) ? ISOLMode.IsolTimeDomain : ISOLMode.IsolFreqDomain;
            // If DataContext is not an ISOLManager, the cast yields null and the call throws; the
            // catch discards that and any error from StartISOL.
            try
            {
                (this.DataContext as ISOLManager).StartISOL(isolmode);
            }
            catch (Exception ex)
            {
            }
        }
        private void Stop_ISOL(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as ISOLManager).StopISOL();

            }
            catch (Exception ex)
            {
            }
        }

        private void TimeDomain_Click(object sender, RoutedEventArgs e)
        {
            // The controls and visible area are updated first, then the running measurement is
            // stopped, so a measurement started in the old mode does not keep running; the next
            // Start_ISOL reads the new selector state.
            FreqSetEnable();
            try
            {

                (this.DataContext as ISOLManager).StopISOL();
            }
            catch (Exception ex)
            {
            }

        }
        private void FreqDomain_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as TimeDomain_Click, run when the frequency selector is clicked.
            FreqSetEnable();
            try
            {

                (this.DataContext as ISOLManager).StopISOL();
            }
            catch (Exception ex)
            {
            }

        }


        private void FreqSetEnable()
        {
            // Frequency mode disables UpFreqControl and DownFreqControl and shows only FreqChart;
            // any other selector state enables them and shows only TimeChart.
            if (FreqDomainSelector.IsChecked == true)
            {
                UpFreqControl.IsEnabled = false;
                DownFreqControl.IsEnabled = false;
                TimeChart.Visible = false;
                FreqChart.Visible = true;
            }
            else
            {
                UpFreqControl.IsEnabled = true;
                DownFreqControl.IsEnabled = true;
                FreqChart.Visible = false;
                TimeChart.Visible = true;
            }
            // Area visibility changes inside the Windows Forms chart, so the host chart is
            // invalidated to redraw with the new area.
            DummyChart.Invalidate();
        }

        private void HSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
    }
}

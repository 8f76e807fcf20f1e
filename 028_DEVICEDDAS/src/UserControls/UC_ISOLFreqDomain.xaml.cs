/*
 * Displays uplink and downlink isolation readings as two line series in a Windows Forms chart
 * hosted in a WPF control, with a slider-positioned marker whose readout shows level, frequency
 * and channel. Assigning UpISOLData or DownISOLData runs a shared callback that writes both
 * dictionaries into the series, sized to SampleLimit points, and then refreshes the readout
 * labels. RefreshISOLData ends by invalidating the chart. The PostPaint that follows, like a user
 * zoom on the X axis, copies the visible X range into RangeMin and RangeMax and moves the marker
 * through HSlider_ValueChanged, which refreshes the labels again. Start and stop buttons pass
 * through to an ISOLManager taken from DataContext.
 */
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ISOLFreqDomain.xaml
    /// </summary>
    public partial class UC_ISOLFreqDomain : UserControl
    {
        /// <summary>
        /// SampleLimit sets the number of points per series. With the default 0 both series are
        /// cleared and no non-negative key is drawn. It has no change callback, so a new limit
        /// takes effect only on the next assignment of UpISOLData or DownISOLData.
        /// </summary>
        public static readonly DependencyProperty SampleLimitProperty = DependencyProperty.Register("SampleLimit", typeof(int), typeof(UC_ISOLFreqDomain), new PropertyMetadata(0));
        public static readonly DependencyProperty StartUpFreqProperty = DependencyProperty.Register("StartUpFreq", typeof(int), typeof(UC_ISOLFreqDomain), new PropertyMetadata(415000));
        public static readonly DependencyProperty StartDownFreqProperty = DependencyProperty.Register("StartDownFreq", typeof(int), typeof(UC_ISOLFreqDomain), new PropertyMetadata(425000));
        /// <summary>
        /// Filled from the X axis scale view in SetXRangeMinMax, truncated to whole numbers.
        /// </summary>
        public static readonly DependencyProperty RangeMinProperty = DependencyProperty.Register("RangeMin", typeof(int), typeof(UC_ISOLFreqDomain), new PropertyMetadata(0));
        public static readonly DependencyProperty RangeMaxProperty = DependencyProperty.Register("RangeMax", typeof(int), typeof(UC_ISOLFreqDomain), new PropertyMetadata(0));

        /// <summary>
        /// Both data properties share one callback, so setting either one redraws both series from
        /// the current values of the two.
        /// </summary>
        public static readonly DependencyProperty UpISOLDataProperty = DependencyProperty.Register(
        "UpISOLData", typeof(object), typeof(UC_ISOLFreqDomain), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(FreqISOLDataProperty_PropertyChanged)));

        public static readonly DependencyProperty DownISOLDataProperty = DependencyProperty.Register(
        "DownISOLData", typeof(object), typeof(UC_ISOLFreqDomain), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(FreqISOLDataProperty_PropertyChanged)));

        public int SampleLimit
        {
            get { return (int)GetValue(SampleLimitProperty); }
            set { SetValue(SampleLimitProperty, value); }
        }           

        public int StartUpFreq
        {
            get { return (int)GetValue(StartUpFreqProperty); }
            set { SetValue(StartUpFreqProperty, value); }
        }

        public int StartDownFreq
        {
            get { return (int)GetValue(StartDownFreqProperty); }
            set { SetValue(StartDownFreqProperty, value); }
        }
        public int RangeMin
        {
            get { return (int)GetValue(RangeMinProperty); }
            set { SetValue(RangeMinProperty, value); }
        }

        public int RangeMax
        {
            get { return (int)GetValue(RangeMaxProperty); }
            set { SetValue(RangeMaxProperty, value); }
        }

        public object UpISOLData
        {
            get { return GetValue(UpISOLDataProperty); }
            set { SetValue(UpISOLDataProperty, value); }
        }

        public object DownISOLData
        {
            get { return GetValue(DownISOLDataProperty); }
            set { SetValue(DownISOLDataProperty, value); }
        }

        /// <summary>
        /// A value that is not a Dictionary&lt;int, DataStruct&gt; becomes null through the
        /// as-cast, and RefreshISOLData then writes no new values into that series. SampleLimit is
        /// passed for both count arguments.
        /// </summary>
        private static void FreqISOLDataProperty_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UC_ISOLFreqDomain frqsdisp = (UC_ISOLFreqDomain)obj;
            if (frqsdisp != null)
            {
                Dictionary<int, DataStruct> upisoldata = frqsdisp.UpISOLData as Dictionary<int, DataStruct>;
                Dictionary<int, DataStruct> downisoldata = frqsdisp.DownISOLData as Dictionary<int, DataStruct>;
                frqsdisp.RefreshISOLData(upisoldata, downisoldata, frqsdisp.SampleLimit, frqsdisp.SampleLimit);
                frqsdisp.RefreshInfoLabels();

            }

        }

        /// <summary>
        /// Rebuilds a series as count placeholder points at X = 0..count-1, all at dummyvalue and
        /// tagged DataValueInvalid. Because of this, point index equals X value, and later updates
        /// can reach a point directly by its key. The tag matters because RefreshInfoLabels casts
        /// each matched point's Tag to DataMode.
        /// </summary>
        private void InitSeries(System.Windows.Forms.DataVisualization.Charting.Series series, int count, double dummyvalue)
        {
            if (series != null)
            {
                series.Points.Clear();
                for (int i = 0; i < count; i++)
                {
                    series.Points.AddXY(i, dummyvalue);
                    series.Points[i].Tag = DataMode.DataValueInvalid;
                }
            }
        }

        /// <summary>
        /// Writes each dictionary entry into the point whose index is its key, skips keys at or
        /// above maxcount, then widens the Y axis if needed and invalidates the chart. The series
        /// are rebuilt only when their point count differs from maxcount, so a point with no new
        /// entry keeps the value from the last update.
        /// </summary>
        public bool RefreshISOLData(Dictionary<int, DataStruct> isoldataup, Dictionary<int, DataStruct> isoldatadown, int datacount, int maxcount)
        {
            if (UplinkISOLSeries.Points.Count != maxcount)
            {
                // Placeholders sit at -10 for uplink and -20 for downlink until real values are
                // written over them.
                InitSeries(UplinkISOLSeries, maxcount, -10);
            }

            if (DownlinkISOLSeries.Points.Count != maxcount)
            {
                InitSeries(DownlinkISOLSeries, maxcount, -20);
            }

            if (isoldataup != null)
            {
                // Keys are copied to an array before the loop. Dictionary order does not matter,
                // since each key selects its own point.
                int[] upkeys = isoldataup.Keys.ToArray();
                foreach (int key in upkeys)
                {
                    {

                        if (isoldataup.ContainsKey(key) && key < maxcount)
                        {
                            DataStruct str = isoldataup[key];

                            try
                            {
                                // The stored uplink value is the reported value plus 0.1, and the
                                // downlink value is the reported value minus 0.1. The info labels
                                // take the shift off before rounding.
                                UplinkISOLSeries.Points[key].YValues[0] = str.Value + 0.1;
                                UplinkISOLSeries.Points[key].Tag = str.DataModifier;

                                // Overflow and underflow points get a size-10 cross marker. Any
                                // other mode clears the marker, so a point that returns to a valid
                                // reading loses its cross on the next update.
                                if (str.DataModifier == DataMode.DataValueOverflow|| str.DataModifier == DataMode.DataValueUnderflow)
                                {
                                    UplinkISOLSeries.Points[key].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Cross;
                                    UplinkISOLSeries.Points[key].MarkerSize = 10;
                                }
                                else
                                {
                                    UplinkISOLSeries.Points[key].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
                                    UplinkISOLSeries.Points[key].MarkerSize = 5;
                                }
                            }
                            catch
                            {
                                // If indexing the existing point throws, the value is appended as
                                // a new point with X set to the key instead.
                                UplinkISOLSeries.Points.AddXY(key, str.Value + 0.1);
                                UplinkISOLSeries.Points[key].Tag = str.DataModifier;
                            }
                        }
                    }
                }
            }

            if (isoldatadown != null)
            {
                int[] downkeys = isoldatadown.Keys.ToArray();
                foreach (int key in downkeys)
                {
                    {

                        DataStruct str = isoldatadown[key];

                        if (isoldatadown.ContainsKey(key) && key < maxcount)
                        {
                            try
                            {
                                // Downlink mirrors the uplink path, with the value shifted down by
                                // 0.1 instead of up.
                                DownlinkISOLSeries.Points[key].YValues[0] = str.Value - 0.1;
                                DownlinkISOLSeries.Points[key].Tag = str.DataModifier;

                                if (str.DataModifier == DataMode.DataValueOverflow || str.DataModifier == DataMode.DataValueUnderflow)
                                {
                                    DownlinkISOLSeries.Points[key].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Cross;
                                    DownlinkISOLSeries.Points[key].MarkerSize = 10;
                                }
                                else
                                {
                                    DownlinkISOLSeries.Points[key].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
                                    DownlinkISOLSeries.Points[key].MarkerSize = 5;
                                }
                            }
                            catch
                            {
                                DownlinkISOLSeries.Points.AddXY(key, str.Value - 0.1);
                                DownlinkISOLSeries.Points[key].Tag = str.DataModifier;
                            }
                        }
                    }
                }
            }

            // FindMaxByValue and FindMinByValue scan the Y values of all points, placeholders
            // included, so the -10 and -20 dummies count toward the axis range.
            var uplistvaluemax = UplinkISOLSeries?.Points?.Count > 0 ? UplinkISOLSeries?.Points?.FindMaxByValue() : null;
            var downlistvaluemax = DownlinkISOLSeries?.Points?.Count > 0 ? DownlinkISOLSeries?.Points?.FindMaxByValue() : null;

            var uplistvaluemin = UplinkISOLSeries?.Points?.Count > 0 ? UplinkISOLSeries?.Points?.FindMinByValue() : null;
            var downlistvaluemin = DownlinkISOLSeries?.Points?.Count > 0 ? DownlinkISOLSeries?.Points?.FindMinByValue() : null;

            if (uplistvaluemax != null && downlistvaluemax != null)
            {
                // The Y maximum only grows here. It is raised to the highest value plus 5% of its
                // magnitude: a peak of 40 gives 42, and a peak of -8 gives -7.6. It is never
                // lowered when values fall. If the axis Maximum is NaN, the comparison is false
                // and nothing is set.
                if (DummyChart.ChartAreas[0].AxisY.Maximum < Math.Max(uplistvaluemax.YValues[0], downlistvaluemax.YValues[0]))
                {
                    DummyChart.ChartAreas[0].AxisY.Maximum = Math.Max(uplistvaluemax.YValues[0], downlistvaluemax.YValues[0]) + Math.Abs(Math.Max(uplistvaluemax.YValues[0], downlistvaluemax.YValues[0])) * 0.05;
                }
            }

            if (uplistvaluemin != null && downlistvaluemin != null)
            {
                // Mirror of the maximum: the lowest value minus 5% of its magnitude, so -60
                // becomes -63. The minimum only moves downward.
                if (DummyChart.ChartAreas[0].AxisY.Minimum > Math.Min(uplistvaluemin.YValues[0], downlistvaluemin.YValues[0]))
                {
                    DummyChart.ChartAreas[0].AxisY.Minimum = Math.Min(uplistvaluemin.YValues[0], downlistvaluemin.YValues[0]) - Math.Abs(Math.Min(uplistvaluemin.YValues[0], downlistvaluemin.YValues[0])) * 0.05;
                }
            }

            // Invalidating schedules a repaint. Its PostPaint handler is what updates RangeMin,
            // RangeMax and the marker position.
            DummyChart.Invalidate();

            return false;
        }

        /// <summary>
        /// Runs after every paint, so the X range and marker follow any data or layout change.
        /// Passing nulls works because HSlider_ValueChanged does not read its arguments.
        /// </summary>
        private void DummyChart_PostPaint(object sender, System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs e)
        {
            SetXRangeMinMax();
            HSlider_ValueChanged(null, null);
        }

        /// <summary>
        /// Truncates the visible X range to int. A NaN bound leaves the previous value untouched,
        /// and any exception is discarded.
        /// </summary>
        private void SetXRangeMinMax()
        {
            try
            {
                double min = DummyChart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double max = DummyChart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;

                if (!double.IsNaN(min))
                {
                    RangeMin = (int)min;
                }

                if (!double.IsNaN(max))
                {
                    RangeMax = (int)max;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads the point at the slider position from each series and fills the readout. Uplink
        /// goes to the Act labels and L1, downlink to the Hold labels and L2.
        /// </summary>
        private void RefreshInfoLabels()
        {
            int hpos = (int)Hslide.Value;

            // Points sit at whole X values and the slider value is truncated, so the strict < 1
            // test matches the point at X = hpos. No match gives N/A labels.
            var uplist = UplinkISOLSeries.Points.Where(element => Math.Abs(element.XValue - hpos) < 1);

            if (uplist != null)
            {
                if (uplist.Count() > 0)
                {
                    // The cast relies on the DataMode tag that InitSeries and RefreshISOLData put
                    // on each point.
                    DataMode temptag = (DataMode)uplist.ElementAt(0).Tag;
                    switch (temptag)
                    {
                        // Overflow and underflow readings get a "> " or "< " prefix. Every other
                        // mode, including the placeholder DataValueInvalid, shows the bare rounded
                        // number.
                        case DataMode.DataValueValid: {SignalDisplay.ActdBLbl.Content = Math.Round(uplist.ElementAt(0).YValues[0] - 0.1, 0);} break;
                        case DataMode.DataValueOverflow: { SignalDisplay.ActdBLbl.Content = "> " + Math.Round(uplist.ElementAt(0).YValues[0] - 0.1, 0); } break;
                        case DataMode.DataValueUnderflow: {SignalDisplay.ActdBLbl.Content = "< "+Math.Round(uplist.ElementAt(0).YValues[0] - 0.1, 0);}break;
                        default: { SignalDisplay.ActdBLbl.Content = Math.Round(uplist.ElementAt(0).YValues[0] - 0.1, 0); } break;
                    }

                    // Frequency is the start value divided by 1000 plus 0.1 per X step, shown with
                    // three decimals. With StartUpFreq 415000 and X 25 it reads 415 + 2.5 =
                    // 417.500.
                    SignalDisplay.ActFreq.Content = (StartUpFreq / 1000.0 + uplist.ElementAt(0).XValue * 0.1).ToString("0.000");

                    // The same frequency is multiplied by 1,000,000 and cast to long before the
                    // channel lookup, so 417.5 becomes 417500000. The flag is true for this uplink
                    // lookup; the downlink call passes false.
                    SignalDisplay.L1.Content = HelperClass.ChannelNumberFromFreq((long)((StartUpFreq / 1000.0 + uplist.ElementAt(0).XValue * 0.1) * 1000 * 1000), true);
                }
                else
                {
                    SignalDisplay.ActdBLbl.Content = "N/A";
                    SignalDisplay.ActFreq.Content = "N/A";
                    SignalDisplay.L1.Content = "N/A";
                }
            }

            var downlist = DownlinkISOLSeries.Points.Where(element => Math.Abs(element.XValue - hpos) < 1);

            if (downlist != null)
            {
                if (downlist.Count() > 0)
                {
                    DataMode temptag = (DataMode)downlist.ElementAt(0).Tag;
                    switch (temptag)
                    {
                        case DataMode.DataValueValid: { SignalDisplay.HolddBLbl.Content = Math.Round(downlist.ElementAt(0).YValues[0] + 0.1, 0); } break;
                        case DataMode.DataValueOverflow: { SignalDisplay.HolddBLbl.Content = "> " + Math.Round(downlist.ElementAt(0).YValues[0] + 0.1, 0); } break;
                        case DataMode.DataValueUnderflow: { SignalDisplay.HolddBLbl.Content ="< "+ Math.Round(downlist.ElementAt(0).YValues[0] + 0.1, 0); } break;
                        default: { SignalDisplay.HolddBLbl.Content = Math.Round(downlist.ElementAt(0).YValues[0] + 0.1, 0); } break;
                    }

                    // Same formula from the downlink start. The default 425000 with X 10 reads 425
                    // + 1.0 = 426.000.
                    SignalDisplay.HoldFreq.Content = (StartDownFreq / 1000.0 + downlist.ElementAt(0).XValue * 0.1).ToString("0.000");

                    SignalDisplay.L2.Content = HelperClass.ChannelNumberFromFreq((long)((StartDownFreq / 1000.0 + downlist.ElementAt(0).XValue * 0.1) * 1000 * 1000), false);
                }
                else
                {
                    SignalDisplay.HolddBLbl.Content = "N/A";
                    SignalDisplay.HoldFreq.Content = "N/A";
                    SignalDisplay.L2.Content = "N/A";
                }
            }

        }

        /// <summary>
        /// InitChart must run after InitializeComponent because it configures the named series,
        /// chart and chart area that the markup creates.
        /// </summary>
        public UC_ISOLFreqDomain()
        {
            InitializeComponent();
            InitChart();
        }

        private void StopFreqMode_Click(object sender, EventArgs e)
        {
            try
            {
                // If DataContext is not an ISOLManager, manager is null and the call throws. The
                // catch discards the exception, so the click then does nothing.
                ISOLManager manager = this.DataContext as ISOLManager;

                manager.StopISOL();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Starts frequency-domain isolation through the ISOLManager in DataContext. A missing
        /// manager or any exception from StartISOL is discarded, as in StopFreqMode_Click.
        /// </summary>
        private void StartFreqMode_Click(object sender, EventArgs e)
        {
            ISOLMode ismode = ISOLMode.IsolFreqDomain;

            try
            {


                ISOLManager manager = this.DataContext as ISOLManager;

                manager.StartISOL(ismode);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Sets up both line series and hooks the chart events that keep the range and marker in
        /// sync. It also enables zoom and cursor selection on the FreqChart area, so the user can
        /// zoom the X axis, which raises AxisViewChanged.
        /// </summary>
        private void InitChart()
        {
            UplinkISOLSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            DownlinkISOLSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;


            UplinkISOLSeries.Color = System.Drawing.Color.Blue;
            DownlinkISOLSeries.Color = System.Drawing.Color.Red;

            UplinkISOLSeries.BorderWidth = 1;
            DownlinkISOLSeries.BorderWidth = 1;

            DummyChart.AxisViewChanged += DummyChart_AxisViewChanged;
            DummyChart.PostPaint += DummyChart_PostPaint;
            DummyChart.FormatNumber += DummyChart_FormatNumber;

            FreqChart.AxisX.ScaleView.Zoomable = true;
            FreqChart.AxisY.ScaleView.Zoomable = true;

            FreqChart.AxisX.IsMarginVisible = false;
            FreqChart.AxisY.IsMarginVisible = true;

            FreqChart.CursorX.IsUserEnabled = true;
            FreqChart.CursorY.IsUserEnabled = true;

            FreqChart.CursorX.IsUserSelectionEnabled = true;
            FreqChart.CursorY.IsUserSelectionEnabled = true;

            FreqChart.AxisY.LabelStyle.Format = "{0}dB";
            FreqChart.AxisX.LabelStyle.Format = "{0}*100 kHz";

            // Both series draw into the FreqChart area and share its axes and zoom state.
            UplinkISOLSeries.ChartArea = FreqChart.Name;
            DownlinkISOLSeries.ChartArea = FreqChart.Name;
        }

        private void DummyChart_FormatNumber(object sender, System.Windows.Forms.DataVisualization.Charting.FormatNumberEventArgs e)
        {
        }

        /// <summary>
        /// Only X-axis view changes update RangeMin, RangeMax and the marker. Y-axis zooms are
        /// ignored here.
        /// </summary>
        private void DummyChart_AxisViewChanged(object sender, System.Windows.Forms.DataVisualization.Charting.ViewEventArgs e)
        {
            if (e.Axis.AxisName == System.Windows.Forms.DataVisualization.Charting.AxisName.X)
            {
                SetXRangeMinMax();
                HSlider_ValueChanged(null, null);
            }
        }


        /// <summary>
        /// Moves the marker to the pixel position of the truncated slider value on the first chart
        /// area's X axis, then refreshes the labels. If anything throws, the marker is set to 0 and
        /// the labels are not refreshed.
        /// </summary>
        private void HSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                double pos = Hslide.Value;

                HMarker.Left = (int)DummyChart.ChartAreas[0].AxisX.ValueToPixelPosition((int)pos);

                RefreshInfoLabels();

            }
            catch
            {
                HMarker.Left = 0;
            }
        }

        /// <summary>
        /// A positive wheel delta counts as a step up. The sender is passed unchanged to
        /// CommandField.OnSpinEvent.
        /// </summary>
        private void Mouse_Spin(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            bool up = (e.Delta > 0);

            CommonHelpers.CommandField.OnSpinEvent(sender, up);
        }


        /// <summary>
        /// Same mapping for spinner buttons: Increase is up, any other direction is down.
        /// </summary>
        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool up = (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase);

            CommonHelpers.CommandField.OnSpinEvent(sender, up);
        }

        private void MouseHover_Event(object sender, EventArgs e)
        {

        }

        private void MouseLeave_Event(object sender, EventArgs e)
        {

        }

        private void MouseEnter_Event(object sender, EventArgs e)
        {

        }

        private void MouseMove_Event(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }
    }
}

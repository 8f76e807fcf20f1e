/*
 * A WPF user control that hosts a Windows Forms chart to plot a live spectrum trace and an
 * optional max-hold trace. Data arrives through the SpectrumActData dependency property. Its
 * change callback rebuilds the live series from an int-keyed dictionary, mapping keys to
 * frequencies from SpectrumStartFreq in steps of 25. When MaxHold is set it folds each point into
 * the hold series, then republishes the visible X range and refreshes the readout labels. A
 * context menu built in InitChart toggles zoom and hold-trace visibility, and checkbox handlers
 * drive AutoRefresh, MaxHold and auto-scaling. A horizontal slider moves a marker and picks the
 * point whose level, frequency and channel number fill the SignalDisplay labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using CommonHelpers;

namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_SpecAnal.xaml
    /// </summary>
    public partial class UC_SpecAnal : UserControl
    {
        #region Declaration

        #endregion

        #region Constructor

        /// <summary>
        /// InitChart configures the series, chart area and context menu by their named elements, so
        /// it has to run after InitializeComponent has built them from the markup.
        /// </summary>
        public UC_SpecAnal()
        {
            InitializeComponent();
            InitChart();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Base frequency added to every mapped live point. It has no change callback, so a new
        /// value only shows on the next SpectrumActData change.
        /// </summary>
        public static readonly DependencyProperty SpectrumStartFreqProperty = DependencyProperty.Register(
            "SpectrumStartFreq", typeof(double), typeof(UC_SpecAnal), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public double SpectrumStartFreq
        {
            get { return (double)GetValue(SpectrumStartFreqProperty); }
            set { SetValue(SpectrumStartFreqProperty, value); }
        }

        /// <summary>
        /// Typed as object, but the callback reads it as Dictionary&lt;int, DataStruct&gt;.
        /// Assigning the same dictionary instance again raises no change callback, so each update
        /// needs a new instance to redraw.
        /// </summary>
        public static readonly DependencyProperty SpectrumActDataProperty = DependencyProperty.Register(
            "SpectrumActData", typeof(object), typeof(UC_SpecAnal), new FrameworkPropertyMetadata(null, 
                new PropertyChangedCallback(SpectrumActDataProperty_PropertyChanged)));
        public object SpectrumActData
        {
            get { return GetValue(SpectrumActDataProperty); }
            set { SetValue(SpectrumActDataProperty, value); }
        }
        /// <summary>
        /// Clears the live series before reading the data. On a null value, another type or an
        /// empty dictionary (Max throws), the exception is swallowed and the trace stays empty,
        /// with range and labels not updated.
        /// </summary>
        private static void SpectrumActDataProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var unit = d as UC_SpecAnal;
                if (unit != null)
                {
                    unit.SpectrumSeries.Points.Clear();
                    var maxrangekey = (unit.SpectrumActData as Dictionary<int, DataStruct>).Keys.ToList().Max();
                    foreach (KeyValuePair<int, DataStruct> iterator in unit.SpectrumActData as Dictionary<int, DataStruct>)
                    {
                        // Keys map in reverse, x = start + (maxkey - key) * 25. With start 1000
                        // and keys 0..3, key 3 plots at 1000 and key 0 at 1075, so the highest key
                        // sits at the start frequency.
                        unit.SpectrumSeries.Points.AddXY((unit.SpectrumStartFreq + (maxrangekey - iterator.Key) *25) , iterator.Value.Value);
                    }
                    // Hold points are indexed by X value. Each live point either raises the stored
                    // level to the larger of the two or is appended at a new frequency. X values
                    // are compared exactly, so they only match while SpectrumStartFreq and the key
                    // range stay the same.
                    if (unit.MaxHold)
                    {
                        var dpdictionary = unit.HoldSeries.Points.ToDictionary(element => element.XValue);
                        foreach (var item in unit.SpectrumSeries.Points)
                        {
                            if (dpdictionary.ContainsKey(item.XValue))
                            {
                                // The dictionary holds the series' own DataPoint objects, so
                                // writing YValues here changes the hold series in place.
                                dpdictionary[item.XValue].YValues[0] = (item.YValues[0] > dpdictionary[item.XValue].YValues[0]) ? item.YValues[0] : dpdictionary[item.XValue].YValues[0];
                            }
                            else {
                                // New frequencies are appended at the end, so the hold series
                                // keeps the order in which frequencies first appeared.
                                unit.HoldSeries.Points.AddXY(item.XValue, item.YValues[0]);
                            }
                        }
                    }

                    // Redraw first, then read the X view back into SpectrumXMin/Max, then update
                    // the readouts from the new points.
                    unit.DummyChart.Invalidate();
                    unit.SetXRangeMinMax();
                    unit.RefreshInfoLabels();
                }
            }
            catch
            { }
        }

        public static readonly DependencyProperty SpectrumHoldDataProperty = DependencyProperty.Register(
            "SpectrumHoldData", typeof(object), typeof(UC_SpecAnal), new FrameworkPropertyMetadata(null, 
                new PropertyChangedCallback(SpectrumHoldDataProperty_PropertyChanged)));
        public object SpectrumHoldData
        {
            get { return GetValue(SpectrumHoldDataProperty); }
            set { SetValue(SpectrumHoldDataProperty, value); }
        }
        private static void SpectrumHoldDataProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { }

        public static readonly DependencyProperty SpectrumStateProperty = DependencyProperty.Register(
            "SpectrumState", typeof(object), typeof(UC_SpecAnal), new FrameworkPropertyMetadata("0"));
        public object SpectrumState
        {
            get { return GetValue(SpectrumStateProperty); }
            set { SetValue(SpectrumStateProperty, value); }
        }

        /// <summary>
        /// Mirrors the chart's X view minimum, written by SetXRangeMinMax and ResetZoom. Setting it
        /// from outside does not move the chart, because no callback is registered.
        /// </summary>
        public static readonly DependencyProperty SpectrumXMinProperty = DependencyProperty.Register(
            "SpectrumXMin", typeof(double), typeof(UC_SpecAnal), new FrameworkPropertyMetadata(0.0));
        public double SpectrumXMin
        {
            get { return (double)GetValue(SpectrumXMinProperty); }
            set { SetValue(SpectrumXMinProperty, value); }
        }

        /// <summary>
        /// Mirrors the chart's X view maximum in the same way as SpectrumXMin. Writing it does not
        /// change the chart.
        /// </summary>
        public static readonly DependencyProperty SpectrumXMaxProperty = DependencyProperty.Register(
            "SpectrumXMax", typeof(double), typeof(UC_SpecAnal), new FrameworkPropertyMetadata(0.0));
        public double SpectrumXMax
        {
            get { return (double)GetValue(SpectrumXMaxProperty); }
            set { SetValue(SpectrumXMaxProperty, value); }
        }

        /// <summary>
        /// Two-way by default, so the value set from the checkbox handler flows back to a bound
        /// source. Nothing in this control reacts to it besides the label refresh in that handler.
        /// </summary>
        public static readonly DependencyProperty AutoRefreshProperty = DependencyProperty.Register(
            "AutoRefresh", typeof(bool), typeof(UC_SpecAnal),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool AutoRefresh
        {
            get { return (bool)GetValue(AutoRefreshProperty); }
            set { SetValue(AutoRefreshProperty, value); }
        }

        /// <summary>
        /// Two-way by default. Gates hold accumulation in the data callback and the hold readouts
        /// in RefreshInfoLabels.
        /// </summary>
        public static readonly DependencyProperty MaxHoldProperty = DependencyProperty.Register(
            "MaxHold", typeof(bool), typeof(UC_SpecAnal),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool MaxHold
        {
            get { return (bool)GetValue(MaxHoldProperty); }
            set { SetValue(MaxHoldProperty, value); }
        }

        /// <summary>
        /// Passed to the channel-number lookup for both readouts, so it selects which link
        /// direction the frequency is converted for.
        /// </summary>
        public static readonly DependencyProperty IsUplinkProperty = DependencyProperty.Register(
            "IsUplink", typeof(bool), typeof(UC_SpecAnal), new PropertyMetadata(false));
        public bool IsUplink
        {
            get { return (bool)GetValue(IsUplinkProperty); }
            set { SetValue(IsUplinkProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The X axis gets a 500 interval with kHz labels and Y gets dB labels. The menu handlers
        /// address items by index 1 to 4, so inserting or reordering menu items breaks their
        /// enable/disable toggling. The initial flags match zoom off and the hold trace shown.
        /// </summary>
        private void InitChart()
        {
            SpectrumSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            SpectrumSeries.Color = Color.Blue;
            SpectrumSeries.BorderWidth = 2;

            HoldSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            HoldSeries.Color = Color.Red;
            HoldSeries.BorderWidth = 2;

            DummyChart.AxisViewChanged += DummyChart_AxisViewChanged;
            DummyChart.ChartAreas[0].AxisX.IsMarginVisible = false;
            DummyChart.ChartAreas[0].AxisY.IsMarginVisible = true;

            DummyChart.ChartAreas[0].AxisX.Interval = 500;
            DummyChart.ChartAreas[0].AxisY.LabelStyle.Format = "{0}dB";
            DummyChart.ChartAreas[0].AxisX.LabelStyle.Format = "{0}KHz";
            // Lookups in this control use ChartAreas[0] by index, so the rename does not affect
            // them.
            DummyChart.ChartAreas[0].Name = "ChartAreaDef";

            DummyChart.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = false;
            DummyChart.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.None;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.None;
            DummyChart.ChartAreas[0].AxisX.ScrollBar.ButtonColor = Color.White;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.ButtonColor = Color.White;
            DummyChart.ChartAreas[0].AxisX.ScrollBar.LineColor = Color.DarkGray;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.LineColor = Color.DarkGray;
            DummyChart.ChartAreas[0].AxisX.ScrollBar.BackColor = Color.LightGray;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.BackColor = Color.LightGray;


            //## Zooming
            System.Windows.Forms.ContextMenu cxtmenu = new System.Windows.Forms.ContextMenu();
            cxtmenu.MenuItems.Add("Fit to Screen", new EventHandler(FitToScrren_Click));
            cxtmenu.MenuItems.Add("Enable Zoom", new EventHandler(EnableZoom_Click));
            cxtmenu.MenuItems.Add("Disable Zoom", new EventHandler(DisableZoom_Click));
            cxtmenu.MenuItems.Add("Disable MaxHold", new EventHandler(Disable_Maxhold));
            cxtmenu.MenuItems.Add("Enable MaxHold", new EventHandler(Enable_Maxhold));
            cxtmenu.MenuItems[1].Enabled = true;
            cxtmenu.MenuItems[2].Enabled = false;
            cxtmenu.MenuItems[3].Enabled = true;
            cxtmenu.MenuItems[4].Enabled = false;
            DummyChart.ContextMenu = cxtmenu;
            //## Zooming
        }

        /// <summary>
        /// Reads the current X scale view. A NaN bound is skipped, so the property keeps its
        /// previous value, and any exception is swallowed.
        /// </summary>
        private void SetXRangeMinMax()
        {
            try
            {
                var xmin = DummyChart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                var xmax = DummyChart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                if (!Double.IsNaN(xmin))
                    SpectrumXMin = xmin;
                if (!Double.IsNaN(xmax))
                    SpectrumXMax = xmax;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Only X-axis view changes, such as user zoom or scroll, republish the range and move the
        /// marker. The nulls are fine because HorizontalSlide_Change never reads its arguments.
        /// </summary>
        private void DummyChart_AxisViewChanged(object sender, System.Windows.Forms.DataVisualization.Charting.ViewEventArgs e)
        {
            if (e.Axis.AxisName == System.Windows.Forms.DataVisualization.Charting.AxisName.X)
            {
                SetXRangeMinMax();
                HorizontalSlide_Change(null, null);
            }
        }

        #region Zooming
        private void FitToScrren_Click(object sender, EventArgs e)
        {
            ResetZoom();
        }

        /// <summary>
        /// The live point count is passed as the number of zoom steps to undo on both axes. Unlike
        /// SetXRangeMinMax, this copies the axis Minimum/Maximum rather than the view bounds, with
        /// no NaN check.
        /// </summary>
        private void ResetZoom()
        {
            try
            {
                var ycount = SpectrumSeries.Points.Count;
                DummyChart.ChartAreas[0].AxisY.ScaleView.ZoomReset(ycount);
                DummyChart.ChartAreas[0].AxisX.ScaleView.ZoomReset(ycount);
                SpectrumXMin = DummyChart.ChartAreas[0].AxisX.Minimum;
                SpectrumXMax = DummyChart.ChartAreas[0].AxisX.Maximum;
            }
            catch { }
        }

        /// <summary>
        /// Enables cursor selection and zooming on both axes, and swaps which of menu items 1 and 2
        /// can be clicked. AutoScale_Checked also calls it with null arguments.
        /// </summary>
        private void EnableZoom_Click(object sender, EventArgs e)
        {
            DummyChart.ContextMenu.MenuItems[1].Enabled = false;
            DummyChart.ContextMenu.MenuItems[2].Enabled = true;
            DummyChart.ChartAreas[0].CursorX.IsUserEnabled = true;
            DummyChart.ChartAreas[0].CursorY.IsUserEnabled = true;
            DummyChart.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            DummyChart.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
            DummyChart.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            DummyChart.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            DummyChart.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = false;
            DummyChart.Invalidate();
        }

        /// <summary>
        /// Mirror of EnableZoom_Click: turns off cursor selection and zooming and re-enables the
        /// Enable Zoom item.
        /// </summary>
        private void DisableZoom_Click(object sender, EventArgs e)
        {
            DummyChart.ContextMenu.MenuItems[1].Enabled = true;
            DummyChart.ContextMenu.MenuItems[2].Enabled = false;
            DummyChart.ChartAreas[0].CursorX.IsUserEnabled = false;
            DummyChart.ChartAreas[0].CursorY.IsUserEnabled = false;
            DummyChart.ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
            DummyChart.ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
            DummyChart.ChartAreas[0].AxisX.ScaleView.Zoomable = false;
            DummyChart.ChartAreas[0].AxisY.ScaleView.Zoomable = false;
            DummyChart.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;
            DummyChart.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = false;
            DummyChart.Invalidate();
        }

        /// <summary>
        /// Only hides the hold series. Points keep accumulating while MaxHold is true, so
        /// re-enabling shows the hold trace with all data gathered meanwhile.
        /// </summary>
        private void Disable_Maxhold(object sender, EventArgs e)
        {
            HoldSeries.Enabled = false;
            DummyChart.ContextMenu.MenuItems[3].Enabled = false;
            DummyChart.ContextMenu.MenuItems[4].Enabled = true;
            DummyChart.Invalidate();
        }

        /// <summary>
        /// Shows the hold series again and swaps the enabled state of menu items 3 and 4.
        /// </summary>
        private void Enable_Maxhold(object sender, EventArgs e)
        {
            HoldSeries.Enabled = true;
            DummyChart.ContextMenu.MenuItems[3].Enabled = true;
            DummyChart.ContextMenu.MenuItems[4].Enabled = false;
            DummyChart.Invalidate();
        }
        #endregion //## Zooming

        /// <summary>
        /// Writes both series by point index, separate from the SpectrumActData path. The live
        /// series is always written, and the hold series is cleared unless holdmode is true.
        /// </summary>
        public void RefreshSpectrumData(Dictionary<int, double> spectrumdata, Dictionary<int, double> holddata, bool holdmode)
        {
            RefreshSeries(SpectrumSeries, spectrumdata, true);
            RefreshSeries(HoldSeries, holddata, holdmode);
        }

        /// <summary>
        /// Each key is used as a point index. When the index is out of range, the indexer throws
        /// and the catch appends a point at X = key. Index and X therefore stay aligned only when
        /// keys fill 0, 1, 2… in order. The keys are copied to an array before the loop.
        /// </summary>
        private void RefreshSeries(System.Windows.Forms.DataVisualization.Charting.Series actseries, Dictionary<int, double> data, bool visible)
        {
            actseries.IsVisibleInLegend = visible;
            if (visible)
            {
                if (data != null)
                {
                    foreach (var key in data.Keys.ToArray())
                    {
                        var value = data[key];
                        try
                        {
                            actseries.Points[key].YValues[0] = value;
                        }
                        catch
                        {
                            actseries.Points.AddXY(key, value);
                        }
                    }
                }
            }
            else
            {
                // A hidden series is emptied as well as dropped from the legend, so turning it
                // back on rebuilds it from the next data only.
                actseries.Points.Clear();
            }
        }

        private void LinkSelection_Changed(object sender, RoutedEventArgs e)
        {
            var source = e.OriginalSource as RadioButton;
            if (source != null)
            {
                var ischecked = source.IsChecked;
                if (ischecked != null && ischecked.Value)
                {
                    var tag = source.Tag;
                    if (tag is int)
                    {
                        var selectedmode = (int)tag;
                    }
                }
            }
        }

        /// <summary>
        /// GetValueOrDefault turns an indeterminate checkbox into false. The labels are refreshed
        /// because the readout depends on current state.
        /// </summary>
        private void AutoRefresh_Checked(object sender, RoutedEventArgs e)
        {
            var source = e.OriginalSource as CheckBox;
            if (source != null)
                AutoRefresh = source.IsChecked.GetValueOrDefault();

            RefreshInfoLabels();
        }

        /// <summary>
        /// Checked resets the zoom before locking zoom off, so the chart is left at full range.
        /// Unchecked only re-enables zooming and keeps the current view.
        /// </summary>
        private void AutoScale_Checked(object sender, RoutedEventArgs e)
        {
            var source = e.OriginalSource as CheckBox;
            if (source != null)
            {
                if (source.IsChecked.GetValueOrDefault())
                {
                    ResetZoom();
                    DisableZoom_Click(null, null);
                }
                else
                {
                    EnableZoom_Click(null, null);
                }
            }
        }

        private void HandleAutoScale()
        { }

        /// <summary>
        /// Unchecking discards the accumulated hold points, so a later enable starts from the next
        /// frame. Checking adds nothing until the next data change.
        /// </summary>
        private void MaxHold_Checked(object sender, RoutedEventArgs e)
        {
            var source = e.OriginalSource as CheckBox;
            if (source != null)
            {
                MaxHold = source.IsChecked.GetValueOrDefault();
                if (!MaxHold)
                {
                    HoldSeries.Points.Clear();
                }
            }
        }

        public event EventHandler StartSpecAnal_Click;
        /// <summary>
        /// Forwards the button's sender and routed args unchanged to subscribers of
        /// StartSpecAnal_Click.
        /// </summary>
        private void Start_Click(object sender, RoutedEventArgs e)
        {
            if (StartSpecAnal_Click != null)
                StartSpecAnal_Click(sender, e);
        }

        public event EventHandler StopSpecAnal_Click;
        /// <summary>
        /// Forwards the button's sender and routed args unchanged to subscribers of
        /// StopSpecAnal_Click.
        /// </summary>
        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            if (StopSpecAnal_Click != null)
                StopSpecAnal_Click(sender, e);
        }

        public event EventHandler ClearData_Click;
        /// <summary>
        /// Raises ClearData_Click with the button's sender and args. No chart data is cleared here.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            if (ClearData_Click != null)
                ClearData_Click(sender, e);
        }

        private void VerticalSlide_Change(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// The slider value is treated as an X-axis value. The int cast binds before the
        /// subtraction, so 1500.7 becomes 1499 before pixel conversion. Any failure parks the
        /// marker at pixel 0 and skips the label refresh.
        /// </summary>
        private void HorizontalSlide_Change(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                var pos = Hslide.Value;
                HMarker.Left = (int)DummyChart.ChartAreas[0].AxisX.ValueToPixelPosition((int)pos-1);
                RefreshInfoLabels();
            }
            catch
            { HMarker.Left = 0; }
        }

        /// <summary>
        /// Picks the first point within 13 of the truncated slider value. With points 25 apart on
        /// whole frequencies, each whole value between the first and last point matches exactly one
        /// point. With points at 1000 and 1025, slider 1012 selects 1000 and 1013 selects 1025.
        /// </summary>
        private void RefreshInfoLabels()
        {
            var hpos = (int)Hslide.Value;
            var actpoint = from element in SpectrumSeries.Points where Math.Abs(element.XValue - hpos) < 13 select element;
            if (actpoint != null)
            {
                if (actpoint.Count() > 0)
                {
                    SignalDisplay.ActdBLbl.Content = actpoint.ElementAt(0).YValues[0];
                    // The kHz X value is divided by 1000 with three decimals, so 1025 displays as
                    // "1.025". The level above is shown as the raw double.
                    SignalDisplay.ActFreq.Content = (actpoint.ElementAt(0).XValue / 1000.0).ToString("0.000");
                    // The cast binds before the multiplication, so whole kHz are passed as Hz in long
                    // arithmetic, which holds frequencies above 2.147 GHz too.
                    SignalDisplay.L1.Content = HelperClass.ChannelNumberFromFreq((long)actpoint.ElementAt(0).XValue*1000, IsUplink);
                }
                else
                {
                    SignalDisplay.ActdBLbl.Content = "N/A";
                    SignalDisplay.ActFreq.Content = "N/A";
                    SignalDisplay.L1.Content = "N/A";
                }
            }

            // With MaxHold off, the hold level and frequency read "N/A", but L2 keeps its last
            // channel number.
            if (MaxHold)
            {
                var holdpoint = from element in HoldSeries.Points where Math.Abs(element.XValue - hpos) < 13 select element;
                if (holdpoint != null)
                {
                    if (holdpoint.Count() > 0)
                    {
                        SignalDisplay.HolddBLbl.Content = holdpoint.ElementAt(0).YValues[0];
                        SignalDisplay.HoldFreq.Content = (holdpoint.ElementAt(0).XValue / 1000.0).ToString("0.000");
                        // Same kHz-to-Hz conversion as the live readout, using the first hold
                        // point in the same ±13 window.
                        SignalDisplay.L2.Content = HelperClass.ChannelNumberFromFreq((long)holdpoint.ElementAt(0).XValue * 1000, IsUplink);
                    }
                    else
                    {
                        SignalDisplay.HolddBLbl.Content = "N/A";
                        SignalDisplay.HoldFreq.Content = "N/A";
                        SignalDisplay.L2.Content = "N/A";
                    }
                }
            }
            else
            {
                SignalDisplay.HolddBLbl.Content = "N/A";
                SignalDisplay.HoldFreq.Content = "N/A";
            }
        }
        #endregion

        /// <summary>
        /// Fills 2000 random points at X 0..1999 straight into the live series, bypassing
        /// SpectrumActData. Hold data, range properties and labels are not updated. With i = 450
        /// and Next(5) = 1, 450 &gt; 200 gives 450 / 9 * Next(2), which is 0 or 50.
        /// </summary>
        private void Test_Click(object sender, RoutedEventArgs e)
        {
            SpectrumSeries.Points.Clear();
            Random rg = new Random();
            for (int i = 0; i < 2000; i++)
            {
                SpectrumSeries.Points.AddXY(i, (i*rg.Next(5) > 200) ? (i/9*rg.Next(2)) : (i/5*rg.Next(3)));
            }
            DummyChart.Invalidate();
        }

        /// <summary>
        /// Shows a modal message box on each call and does nothing else.
        /// </summary>
        private void Size_Changed(object sender, SizeChangedEventArgs e)
        {
            System.Windows.MessageBox.Show("SizeChanged");
        }
    }
}

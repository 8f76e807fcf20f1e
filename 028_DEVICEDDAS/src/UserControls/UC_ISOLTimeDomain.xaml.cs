/*
 * Plots uplink and downlink ISOL samples from two bound dictionaries as line series on a zoomable
 * chart, with a slider-driven marker that reads out both values at one sample. Setting either data
 * property updates both series through RefreshTimeISOLData, which also widens the Y axis and
 * repaints. Each repaint and each X zoom then copies the visible X range into RangeMin/RangeMax
 * and re-places the marker. The start handler sets _supressupdate so the next refresh skips
 * writing data and repainting, and start/stop requests go to the ISOLManager found in DataContext.
 */
using CommonHelpers;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using Xceed.Wpf.Toolkit;

namespace DEVICE_DDAS.UserControls
{
	/// <summary>
	/// Interaction logic for UC_ISOLTimeDomain.xaml
	/// </summary>
	public partial class UC_ISOLTimeDomain : System.Windows.Controls.UserControl
	{

		/// <summary>
		/// Integer bounds of the visible X range, written by SetXRangeMinMax after repaints and X
		/// zooms; both default to 0.
		/// </summary>
		public static readonly DependencyProperty RangeMinProperty =
			DependencyProperty.Register("RangeMin", typeof(int), typeof(UC_ISOLTimeDomain), new PropertyMetadata(0));

		public static readonly DependencyProperty RangeMaxProperty =
		DependencyProperty.Register("RangeMax", typeof(int), typeof(UC_ISOLTimeDomain), new PropertyMetadata(0));

		/// <summary>
		/// Set by StartTimeMode_Click; the next RefreshTimeISOLData writes no data, skips the
		/// repaint and clears it.
		/// </summary>
		private bool _supressupdate = false;
		public UC_ISOLTimeDomain()
		{
			InitializeComponent();
			InitChart();

			// Both readouts show the literal "Sample", since the format string has no placeholder.
			SignalDisplay.ActFreq.ContentStringFormat = "Sample";
			SignalDisplay.HoldFreq.ContentStringFormat = "Sample";
			SignalDisplay.ActFreq.Content = "Sample";
			SignalDisplay.HoldFreq.Content = "Sample";



			SignalDisplay.L1.ContentStringFormat = "{0}";
			SignalDisplay.L2.ContentStringFormat = "{0}";
			// Only the two value/sample label pairs are used, so the channel labels are hidden.
			SignalDisplay.ChLbl1.Visibility = System.Windows.Visibility.Collapsed;
			SignalDisplay.ChLbl2.Visibility = System.Windows.Visibility.Collapsed;
		}


		#region Dependency Property Definations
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

		/// <summary>
		/// Typed as object; the change handler uses the value only when it is a Dictionary&lt;int,
		/// DataStruct&gt; and treats anything else as null.
		/// </summary>
		public static readonly DependencyProperty UplinkIsolTimeProperty =
		DependencyProperty.Register("UplinkIsolTime", typeof(object), typeof(UC_ISOLTimeDomain),
		new FrameworkPropertyMetadata(null, TimeISOLDataProperty_PropertyChanged));

		public object UplinkIsolTime
		{
			get { return (object)GetValue(UplinkIsolTimeProperty); }
			set { SetValue(UplinkIsolTimeProperty, value); }
		}



		public static readonly DependencyProperty DownlinkIsolTimeProperty =
		DependencyProperty.Register("DownlinkIsolTime", typeof(object), typeof(UC_ISOLTimeDomain),
		new FrameworkPropertyMetadata(null, TimeISOLDataProperty_PropertyChanged));



		public object DownlinkIsolTime
		{
			get { return (object)GetValue(DownlinkIsolTimeProperty); }
			set { SetValue(DownlinkIsolTimeProperty, value); }
		}

		/// <summary>
		/// Shared by both data properties, so a change to either one refreshes both series.
		/// </summary>
		private static void TimeISOLDataProperty_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			UC_ISOLTimeDomain uc = (UC_ISOLTimeDomain)obj;

			if (uc != null)
			{
				Dictionary<int, DataStruct> updata = uc.UplinkIsolTime as Dictionary<int, DataStruct>;
				Dictionary<int, DataStruct> downdata = uc.DownlinkIsolTime as Dictionary<int, DataStruct>;
				// With 100 uplink and 80 downlink entries, count becomes 80; if either dictionary
				// is null it stays 1.
				int count = 1;
				if ((updata != null) && (downdata != null))
				{
					count = System.Math.Min(updata.Count, downdata.Count);
				}
				// Keeps at least one point per series so max/min searches and axis mapping have
				// data.
				count = count <= 0 ? 1 : count;
				uc.RefreshTimeISOLData(updata, downdata, count, count);
				uc.SetXRangeMinMax();
			}
		}
		#endregion


		#region time mode chart

		/// <summary>
		/// Series and the TimeChart area are set up in code; the series are bound to the area by
		/// its name.
		/// </summary>
		private void InitChart()
		{

			UplinkTimeSeries.ChartType = SeriesChartType.Line;
			DownlinkTimeSeries.ChartType = SeriesChartType.Line;

			UplinkTimeSeries.Color = System.Drawing.Color.Blue;
			DownlinkTimeSeries.Color = System.Drawing.Color.Red;
			UplinkTimeSeries.BorderWidth = 1;
			DownlinkTimeSeries.BorderWidth = 1;

			// Both handlers re-read the X view and move the marker, so the marker follows zoom and
			// redraws.
			DummyChart.AxisViewChanged += DummyChart_AxisViewChanged;
			DummyChart.PostPaint += DummyChart_PostPaint;

			TimeChart.AxisX.ScaleView.Zoomable = true;
			TimeChart.AxisY.ScaleView.Zoomable = true;

			TimeChart.AxisX.IsMarginVisible = false;
			TimeChart.AxisY.IsMarginVisible = true;

			TimeChart.CursorX.IsUserEnabled = true;
			TimeChart.CursorY.IsUserEnabled = true;
			TimeChart.CursorX.IsUserSelectionEnabled = true;
			TimeChart.CursorY.IsUserSelectionEnabled = true;

			TimeChart.AxisY.LabelStyle.Format = "{0}dB";
			// Y labels get a "dB" suffix and X labels a "*sample" suffix.
			TimeChart.AxisX.LabelStyle.Format = "{0}*sample";

			UplinkTimeSeries.ChartArea = TimeChart.Name;
			DownlinkTimeSeries.ChartArea = TimeChart.Name;
		}

		private void DummyChart_PostPaint(object sender, ChartPaintEventArgs e)
		{
			SetXRangeMinMax();
			HSlider_ValueChanged(null, null);
		}

		/// <summary>
		/// Y-axis zooms are ignored; only X changes affect the range and the marker.
		/// </summary>
		private void DummyChart_AxisViewChanged(object sender, ViewEventArgs e)
		{
			if (e.Axis.AxisName == AxisName.X)
			{
				SetXRangeMinMax();
				HSlider_ValueChanged(null, null);
			}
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
		/// Fills the series with count placeholder points at X 0..count-1, each tagged invalid, so
		/// later updates can write by index.
		/// </summary>
		private void InitSeries(Series series, int count, double dummyvalue)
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
		/// Resizes each series to maxcount placeholders when its length differs, then writes up to
		/// datacount entries from each dictionary at the X index given by its key. The return value
		/// is always false.
		/// </summary>
		public bool RefreshTimeISOLData(Dictionary<int, DataStruct> isoldataup, Dictionary<int, DataStruct> isoldatadown, int datacount, int maxcount)
		{

			if (UplinkTimeSeries.Points.Count != maxcount)
			{
				InitSeries(UplinkTimeSeries, maxcount, 1);
			}


			if (DownlinkTimeSeries.Points.Count != maxcount)
			{
				// Downlink placeholders use 2 and uplink 1, so the two empty lines are drawn
				// apart.
				InitSeries(DownlinkTimeSeries, maxcount, 2);
			}

			int count = datacount;
			if (isoldataup != null)
			{
				// Keys are copied first so the loop runs on a snapshot of the dictionary.
				foreach (int sample in isoldataup.Keys.ToArray())
				{
					// While the flag is set, the loop stops before writing anything.
					if (_supressupdate || count <= 0) { break; }
					count--;
					var data = isoldataup[sample];
					try
					{
						// Uplink is plotted 0.15 above its value and downlink 0.15 below;
						// RefreshInfoLabels removes these offsets for display.
						UplinkTimeSeries.Points[sample].YValues[0] = data.Value + 0.15;
						UplinkTimeSeries.Points[sample].Tag = data.DataModifier;
						// Invalid and overflow samples get a size-10 cross marker; others show no
						// marker.
						if ((data.DataModifier == DataMode.DataValueInvalid) || (data.DataModifier == DataMode.DataValueOverflow))
						{
							UplinkTimeSeries.Points[sample].MarkerStyle = MarkerStyle.Cross;
							UplinkTimeSeries.Points[sample].MarkerSize = 10;
						}
						else
						{
							UplinkTimeSeries.Points[sample].MarkerStyle = MarkerStyle.None;
							UplinkTimeSeries.Points[sample].MarkerSize = 5;
						}

					}
					catch
					{
						// Reached when indexing by key fails, such as a key past the series
						// length; the point is then appended instead.
						UplinkTimeSeries.Points.AddXY(sample, data.Value + 0.15);
						UplinkTimeSeries.Points[sample].Tag = data.DataModifier;
					}
				}
			}

			if (isoldatadown != null)
			{
				count = datacount;
				foreach (int sample in isoldatadown.Keys.ToArray())
				{
					if (_supressupdate || count <= 0) { break; }
					count--;
					var data = isoldatadown[sample];
					try
					{
						DownlinkTimeSeries.Points[sample].YValues[0] = data.Value - 0.15;
						DownlinkTimeSeries.Points[sample].Tag = data.DataModifier;
						if ((data.DataModifier == DataMode.DataValueInvalid) || (data.DataModifier == DataMode.DataValueOverflow))
						{
							DownlinkTimeSeries.Points[sample].MarkerStyle = MarkerStyle.Cross;
							DownlinkTimeSeries.Points[sample].MarkerSize = 10;
						}
						else
						{
							DownlinkTimeSeries.Points[sample].MarkerStyle = MarkerStyle.None;
							DownlinkTimeSeries.Points[sample].MarkerSize = 5;
						}
					}
					catch
					{
						DownlinkTimeSeries.Points.AddXY(sample, data.Value - 0.15);
						DownlinkTimeSeries.Points[sample].Tag = data.DataModifier;
					}
				}
			}


			// Highest and lowest points of both series feed the Y-axis limits below.
			DataPoint uf = UplinkTimeSeries?.Points?.Count > 0 ? UplinkTimeSeries?.Points?.FindMaxByValue() : null;
			DataPoint df = DownlinkTimeSeries?.Points?.Count > 0 ? DownlinkTimeSeries?.Points?.FindMaxByValue() : null;
			DataPoint ul = UplinkTimeSeries?.Points?.Count > 0 ? UplinkTimeSeries?.Points?.FindMinByValue() : null;
			DataPoint dl = DownlinkTimeSeries?.Points?.Count > 0 ? DownlinkTimeSeries?.Points?.FindMinByValue() : null;

			// The maximum only grows: a peak of 20 sets it to 20 + 1 = 21, and a peak of -10 sets
			// it to -10 + 0.5 = -9.5.
			if ((uf != null) && (df != null) && (DummyChart.ChartAreas[0].AxisY.Maximum < System.Math.Max(uf.YValues[0], df.YValues[0])))
			{
				DummyChart.ChartAreas[0].AxisY.Maximum = System.Math.Max(uf.YValues[0], df.YValues[0]) + System.Math.Abs(System.Math.Max(uf.YValues[0], df.YValues[0])) * 0.05;
			}

			// The minimum only shrinks: a low of -30 sets it to -30 - 1.5 = -31.5.
			if ((ul != null) && (dl != null) && (DummyChart.ChartAreas[0].AxisY.Minimum > System.Math.Min(ul.YValues[0], dl.YValues[0])))
			{
				DummyChart.ChartAreas[0].AxisY.Minimum = System.Math.Min(ul.YValues[0], dl.YValues[0]) - System.Math.Abs(System.Math.Min(ul.YValues[0], dl.YValues[0])) * 0.05;
			}


			// A suppressed refresh clears the flag instead of repainting, so the next refresh
			// draws normally.
			if (_supressupdate)
			{
				_supressupdate = false;
			}
			else
			{
				DummyChart.Invalidate();
			}
			return false;
		}

		#endregion
		#region Live Update

		private void Mouse_Spin(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			// A positive wheel delta counts as spinning up.
			bool up = e.Delta > 0 ? true : false;
			CommandField.OnSpinEvent(sender, up);
		}

		private void Spin_Event(object sender, SpinEventArgs e)
		{
			bool up = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase ? true : false;
			CommandField.OnSpinEvent(sender, up);
		}




		/// <summary>
		/// Also called with null arguments from the chart handlers; the arguments are not read.
		/// </summary>
		private void HSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			try
			{
				double hpos = this.Hslide.Value;
				// Converts the slider value, truncated to a whole sample, to a pixel position on
				// the chart's X axis.
				HMarker.Left = (int)DummyChart?.ChartAreas[0]?.AxisX?.ValueToPixelPosition((int)hpos);
				RefreshInfoLabels();
			}
			catch
			{
				// Any failure in the mapping or the labels puts the marker at the left edge.
				this.HMarker.Left = 0;
			}

		}

		private void RefreshInfoLabels()
		{
			int hpos = (int)Hslide.Value;
			// Matches points whose X lies within 1.0 of the truncated slider value; only the first
			// match is shown.
			var UplinkPoints = this.UplinkTimeSeries.Points.Where(element => System.Math.Abs(element.XValue - hpos) < 1.0);
			if (UplinkPoints != null)
			{
				if (UplinkPoints.Count() > 0)
				{
					DataMode Uplinkadcmode = (DataMode)UplinkPoints.ElementAt(0).Tag;
					switch (Uplinkadcmode)
					{
						case DataMode.DataValueUnderflow:
							// Underflow is shown with "< " and overflow with "> "; the 0.15 plot
							// offset is removed and the value rounded to a whole number.
							SignalDisplay.ActdBLbl.Content = "< " + System.Math.Round(UplinkPoints.ElementAt(0).YValues[0] - 0.15, 0).ToString();
							break;
						case DataMode.DataValueOverflow:
							SignalDisplay.ActdBLbl.Content = "> " + System.Math.Round(UplinkPoints.ElementAt(0).YValues[0] - 0.15, 0).ToString();
							break;
						default:
							SignalDisplay.ActdBLbl.Content = System.Math.Round(UplinkPoints.ElementAt(0).YValues[0] - 0.15, 0);
							break;
					}
					// The sample index of the matched point, printed with no decimals.
					SignalDisplay.L1.Content = (UplinkPoints.ElementAt(0).XValue / 1).ToString("0");
				}
				else
				{
					// With no point near the slider, both uplink readouts show "N/A".
					SignalDisplay.ActdBLbl.Content = "N/A";
					SignalDisplay.L1.Content = "N/A";
				}
			}

			var DownlinkPoints = this.DownlinkTimeSeries.Points.Where(element => System.Math.Abs(element.XValue - hpos) < 1.0);
			if (DownlinkPoints != null)
			{
				if (DownlinkPoints.Count() > 0)
				{
					DataMode Downlinkadcmode = (DataMode)DownlinkPoints.ElementAt(0).Tag;
					switch (Downlinkadcmode)
					{
						case DataMode.DataValueUnderflow:
							SignalDisplay.HolddBLbl.Content = "< " + System.Math.Round(DownlinkPoints.ElementAt(0).YValues[0] + 0.15, 0).ToString();
							break;
						case DataMode.DataValueOverflow:
							SignalDisplay.HolddBLbl.Content = "> " + System.Math.Round(DownlinkPoints.ElementAt(0).YValues[0] + 0.15, 0).ToString();
							break;
						default:
							SignalDisplay.HolddBLbl.Content = System.Math.Round(DownlinkPoints.ElementAt(0).YValues[0] + 0.15, 0);
							break;
					}
					SignalDisplay.L2.Content = (DownlinkPoints.ElementAt(0).XValue / 1).ToString("0");
				}
				else
				{
					SignalDisplay.HolddBLbl.Content = "N/A";
					SignalDisplay.L2.Content = "N/A";
				}
			}
		}
		#endregion

		private void StartTimeMode_Click(object sender, System.EventArgs e)
		{
			// Set before starting so the first refresh after starting skips writing data and
			// repainting.
			_supressupdate = true;
			ISOLMode mode = ISOLMode.IsolTimeDomain;
			try
			{
				// If DataContext is not an ISOLManager, the call throws and the exception is
				// ignored.
				var man = this.DataContext as ISOLManager;
				man.StartISOL(mode);
			}
			catch (System.Exception)
			{
			}
		}

		private void StopTimeMode_Click(object sender, System.EventArgs e)
		{
			try
			{
				var man = this.DataContext as ISOLManager;
				man.StopISOL();
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Copies the chart's current X view bounds, truncated to int, into RangeMin and RangeMax;
		/// NaN bounds leave a property unchanged and any exception is ignored.
		/// </summary>
		private void SetXRangeMinMax()
		{
			try
			{
				double min = this.DummyChart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
				double max = this.DummyChart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;


				if (!double.IsNaN(min))
				{
					RangeMin = (int)min;
				}
				if (!double.IsNaN(max))
				{
					RangeMax = (int)max;
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
}

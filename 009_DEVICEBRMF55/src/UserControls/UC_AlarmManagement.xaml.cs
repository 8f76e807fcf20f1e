/*
 * Code-behind for an alarm management panel that passes button clicks and check box changes on to
 * the object bound as each control's DataContext. Each button handler checks whether that object
 * is a CenterAlarms or an RFCenterAlarms and calls the matching method; any other DataContext is
 * ignored. Check box changes write "1" or "0" into a bound CommandField. Only Apply_Click reports
 * errors to the user; the other handlers swallow every exception.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks;
using SmallUCLibrary;
using CommonHelpers;

using System.Windows.Controls.Primitives;

namespace DEVICE_BRMF55.UserControls
{
    public partial class UC_AlarmManagement : UserControl
	{
        public UC_AlarmManagement()
		{
            this.InitializeComponent();

		}

        /// <summary>
        /// If the sender is not a LabelLampTwoCheckBox or its DataContext is not a CommandField,
        /// the cast yields null and the resulting exception is swallowed, so the field keeps its
        /// old value.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
		{
			try
			{
				string newValue = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
				CommandField field = (sender as FrameworkElement).DataContext as CommandField;
				field.SetCommandValue(newValue);
				// The click set the box's own value; clearing it lets the box follow the field again.
				(sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
			}
			catch { }
		}

        /// <summary>
        /// The RF variant is called with true, while CenterAlarms' refresh takes no argument.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
		{
			try
			{
                if(sender is Button btn)
				{
					if(btn.DataContext is CenterAlarms centerAlarms)
					{
						centerAlarms.RefreshAlarmMask();
					}
                    else if (btn.DataContext is RFCenterAlarms rfcenterAlarms)
					{
                        rfcenterAlarms.RefreshAlarmMask(true);
					}
				}
			}
			catch { }
		}

        /// <summary>
        /// Here, unlike the other handlers, a failed write is shown in a message box rather than
        /// silently dropped.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (sender is Button btn)
				{
					if(btn.DataContext is CenterAlarms centerAlarms)
					{
                        centerAlarms.SetAlarmMask();
					}
                    else if (btn.DataContext is RFCenterAlarms rfcenterAlarms)
					{
                        rfcenterAlarms.SetAlarmMask();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Alarm mask could not be applied: " + ex.Message, "Alarm Management", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

        /// <summary>
        /// The Trap handlers pass (true, false), so the first flag selects the trap set.
        /// </summary>
        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (sender is Button btn)
				{
					if (btn.DataContext is CenterAlarms centerAlarms)
					{
                        centerAlarms.CheckAllAlarms(true, false);
					}
                    else if (btn.DataContext is RFCenterAlarms rfcenterAlarms)
					{
                        rfcenterAlarms.CheckAllAlarms(true, false);
					}
				}
			}
			catch { }
		}

        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (sender is Button btn)
				{
					if (btn.DataContext is CenterAlarms centerAlarms)
					{
						centerAlarms.ClearAllAlarms(true, false);
					}
					else if (btn.DataContext is RFCenterAlarms rfcenterAlarms)
					{
						rfcenterAlarms.ClearAllAlarms(true, false);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// The Dry handlers pass (false, true), so only the second flag is set and the trap set is
		/// left unchanged.
		/// </summary>
		private void UncheckAllDry_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (sender is Button btn)
				{
					if (btn.DataContext is CenterAlarms centerAlarms)
					{
						centerAlarms.ClearAllAlarms(false, true);
					}
					else if (btn.DataContext is RFCenterAlarms rfcenterAlarms)
					{
						rfcenterAlarms.ClearAllAlarms(false, true);
					}
				}
			}
			catch { }
		}

		private void CheckAllDry_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (sender is Button btn)
				{
					if (btn.DataContext is CenterAlarms centerAlarms)
					{
						centerAlarms.CheckAllAlarms(false, true);
					}
					else if (btn.DataContext is RFCenterAlarms rfcenterAlarms)
					{
						rfcenterAlarms.CheckAllAlarms(false, true);
					}
				}
			}
			catch { }
		}
	}
}

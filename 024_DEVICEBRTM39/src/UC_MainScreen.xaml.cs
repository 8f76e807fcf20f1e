using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using CommonDeviceModules.SDR;
using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// Interaction logic for UC_MainScreen.xaml
    /// </summary>
    public partial class UC_MainScreen : UserControl
    {
        public UC_MainScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The host sets the plug-in as DataContext; every handler talks to its Core.
        /// </summary>
        private CoreBRTM39 Device
        {
            get { return (DataContext as PluginBRTM39).Device; }
        }

        /// <summary>
        /// Return sends the typed text to the field the text box is bound to; the Core writes it in
        /// its next cycle.
        /// </summary>
        private void Field_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender);
            }
        }

        /// <summary>
        /// The spinner's buttons and the mouse wheel step the field it is bound to within its
        /// parameters' range; the Core writes the value in its next cycle.
        /// </summary>
        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            CommandField.OnSpinEvent(sender, e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase);
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            CommandField.OnSpinEvent(sender, e.Delta > 0);
        }

        private void SetAlarmMask_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.CenterAlarm.SetAlarmMask();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SetFeat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.FactorySettings.SetFeat();
            }
            catch (Exception ex)
            {
            }
        }

        private void SetSDRFeat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.FactorySettings.SetSDRFeat();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The frequencies are filled only after the user confirms, as 019's screen does.
        /// </summary>
        private void FillFreq_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure?", "Information", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                try
                {
                    Device.FactorySettings.FillAndSaveFreq();
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// The button's Tag is the ISOL mode; IsolStop stops the measurement.
        /// </summary>
        private void ISOL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ISOLMode mode = (ISOLMode)(sender as Button).Tag;
                if (mode == ISOLMode.IsolStop)
                    Device.ISOLHandler.StopISOL();
                else
                    Device.ISOLHandler.StartISOL(mode);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// For the three spectrum handlers the button's Tag is the link.
        /// </summary>
        private void SpecStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.SpecAnalHandler.StartSpecAnal((LinkID)(sender as Button).Tag);
            }
            catch (Exception ex)
            {
            }
        }

        private void SpecStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.SpecAnalHandler.StopSpecAnal((LinkID)(sender as Button).Tag);
            }
            catch (Exception ex)
            {
            }
        }

        private void SpecClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.SpecAnalHandler.ClearSpecAnal((LinkID)(sender as Button).Tag);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The box's Tag ("Channel" or "Band") names the limit; the chosen value goes to the uplink
        /// and the downlink field, as CoreBRTL44.ValdiateSelectDKFLimit does.
        /// </summary>
        private void Limit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox box = sender as ComboBox;
                string value = (box.SelectedItem as ICustomItem).SelectValue.ToString();
                FactoryData factory = Device.FactorySettings;
                bool channel = (string)box.Tag == "Channel";
                (channel ? factory.SDRUpLimitedChannels : factory.SDRUpLimitedBands).FieldObject.SetCommandValue(value);
                (channel ? factory.SDRDownLimitedChannels : factory.SDRDownLimitedBands).FieldObject.SetCommandValue(value);
            }
            catch (Exception ex)
            {
            }
        }
    }
}

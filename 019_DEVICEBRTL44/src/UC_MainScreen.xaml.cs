/*
 * Turns the main screen's button, radio, dialog and grid events into device actions. Most are
 * calls to Device.ParseCommand on the PluginBRTL44 held in DataContext, with a CommandCode and two
 * string arguments. Some handlers use the clicked button's own DataContext instead, an
 * SNMPCommandField or CenterAlarms, so one handler serves every row or block a template binds it
 * to. Each V3USER edit sends its command and then V3USER_REFRESH. Key and privilege answers are
 * checked before anything is sent. Most handlers catch and drop exceptions, including those from a
 * missing plugin; key changes, frequency saving, alarm apply and the manual show theirs in a
 * message box.
 */
using System;
using EllaNix;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonHelpers;

using DEVICE_BRTL44.BRTL44.ParameterBlocks;


using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;




using Microsoft.Win32;
using CommonDeviceModules.InputDialog;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Interaction logic for UC_MainScreen.xaml
    /// </summary>
    public partial class UC_MainScreen : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registered with default 1, so a control whose SelectedTabIndex is never set or bound
        /// reports tab index 1, not 0. The CLR wrapper below only forwards to GetValue and
        /// SetValue, so bindings and styles that set the dependency property go straight past it.
        /// </summary>
        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register("SelectedTabIndex", typeof(int), typeof(UC_MainScreen), new PropertyMetadata(1));

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        public UC_MainScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends CHANGEREFRESHMODE with "True" (bool.ToString), the counterpart of ManualRef_Click,
        /// which sends "False". If DataContext is not a PluginBRTL44, the as-cast yields null and
        /// the member access throws. The empty catch drops that exception, so the click does
        /// nothing.
        /// </summary>
        private void AutoRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, true.ToString(), "");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same command as AutoRef_Click, with "False" as the argument.
        /// </summary>
        private void ManualRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, false.ToString(), "");
            }
            catch (Exception ex)
            {
            }
        }

        private void Indep_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Uses the button's own DataContext, not this control's: a button templated onto an
        /// SNMPCommandField writes its Tag text as that field's command value. A button bound to
        /// anything else does nothing. A button with no Tag throws on ToString inside the try, and
        /// the exception is dropped.
        /// </summary>
        private void Menubutton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                    if (btn != null)
                    {
                        SNMPCommandField currCmdField = btn.DataContext as SNMPCommandField;
                        if (currCmdField != null)
                        {
                            currCmdField.FieldObject.SetCommandValue(btn.Tag.ToString());
                            
                        }
                    }
            }
            catch (Exception ex)
            {
                
            }
            


        }

        /// <summary>
        /// The three display radios send CHANGEDIPSLAY with a fixed string: MomRadio "0", IniRadio
        /// "1", FacRadio "2".
        /// </summary>
        private void MomRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "0", "");
            }
            catch (Exception ex)
            {
            }
        }

        private void IniRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "1", "");
            }
            catch (Exception ex)
            {
            }
        }

        private void FacRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "2", "");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends REFRESHNOW, then clears the radio's check so it acts as a one-shot button and is
        /// not left shown as selected. If the sender is not a RadioButton, the command has already
        /// gone out before the cast throws.
        /// </summary>
        private void RefreshNow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.REFRESHNOW, "1", "");
                (sender as RadioButton).IsChecked = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hands the window that hosts this control to the device's Capture_Click. Window.GetWindow
        /// yields null while the control is not in a window.
        /// </summary>
        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.Capture_Click(Window.GetWindow(this));

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows the clicked element's DataContext as text, like MDOWN in the detailed-information
        /// control.
        /// </summary>
        private void test_mousedown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show((sender as FrameworkElement).DataContext.ToString());
        }


        /// <summary>
        /// Marking the wheel event handled stops it bubbling to ancestor elements, so an outer
        /// ScrollViewer does not scroll as well.
        /// </summary>
        private void Mouse_Scroll(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// ScrollChanged is a routed event too; handling it here keeps an inner scroll from
        /// reaching handlers on containing elements.
        /// </summary>
        private void Scroll_Event(object sender, ScrollChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void PrevMouse_Event(object sender, MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Asks for a name in a modal dialog owned by the host window. ShowDialog returns bool?,
        /// and only an explicit true continues, so cancelling or closing sends nothing. The answer
        /// becomes the V3USER_CLONE argument, and V3USER_REFRESH follows. If the clone call throws,
        /// the refresh is skipped.
        /// </summary>
        private void Clone_Click(object sender, EventArgs e)
        {
            InputDialogSample inp = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
            {
                try
                {
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_CLONE, inp.Answer, "");
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "","");
                }
                catch (Exception ex)
                {
                }
            }
        }

 

        /// <summary>
        /// Sends V3USER_ENABLE with empty arguments, then V3USER_REFRESH. Because both calls share
        /// one try, a throw from the first skips the second.
        /// </summary>
        private void Enable_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_ENABLE, "", "");
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Collects old, new and confirm keys through a dialog that is given
        /// TetraDigitOffAirParameterBase.PasswordValidator. The method then requires at least 8
        /// characters for the old key (Answer) and the new key (Answer2). Example: a 7-character
        /// new key shows "New key is too Short" and returns before anything is sent, while an
        /// 8-character key passes.
        /// </summary>
        private void ChangeAuth_Click(object sender, EventArgs e)
        {
            InputDialogTriple inp = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", TetraDigitOffAirParameterBase.PasswordValidator);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
            {
                if (inp.Answer.Length < 8)
                {

                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (inp.Answer2.Length < 8)
                {

                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // V3USER_CHANGEAUTHPW carries the old key and the new key as its two arguments.
                // Unlike the enable and disable handlers, this one shows any failure to the user.
                try
                {
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, inp.Answer, inp.Answer2);
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Same flow as ChangeAuth_Click, with the same 8-character minimum on the old and new
        /// keys, but it sends V3USER_CHANGEPRIVPW.
        /// </summary>
        private void ChangePriv_Click(object sender, EventArgs e)
        {
            InputDialogTriple inp = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter privacy passwords:", "Old key", "New key", "Confirm new key", TetraDigitOffAirParameterBase.PasswordValidator);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
            {
                if (inp.Answer.Length < 8)
                {

                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (inp.Answer2.Length < 8)
                {

                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                try
                {
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, inp.Answer, inp.Answer2);
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// Disable and delete follow the enable pattern: the command with empty arguments, then
        /// V3USER_REFRESH, with errors dropped.
        /// </summary>
        private void Disable_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_DISABLE, "", "");
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception ex)
            {
            }

        }

        private void Delete_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_DELETE, "", "");
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends only V3USER_REFRESH, the same call the other user handlers make after each change.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {

            try
            {

                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Offers three privilege names and sends a number for the chosen one: readonly 1,
        /// readwrite 3, admin 4. For example, picking "readwrite" sends V3USER_CHANGEBHEPRIVILEGE
        /// with "3", followed by V3USER_REFRESH.
        /// </summary>
        private void IXVEFENPrivChange_Click(object sender, EventArgs e)
        {
            try
            {
                List<String> Privs = new List<string>();
                Privs.Add("readonly");
                Privs.Add("readwrite");
                Privs.Add("admin");
                InputDialogCombo inp = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", Privs);
                if (inp.ShowDialog() == true)
                {
                    int comboAnswer = 0;
                    switch (inp.Answer)
                    {
                        case "readonly":
                            comboAnswer = 1;
                            break;
                        case "readwrite":
                            comboAnswer = 3;
                            break;
                        case "admin":
                            comboAnswer = 4;
                            break;

                        // Any other answer, an empty one for instance, leaves without a command,
                        // so the initial 0 is never sent.
                        default:
                            return;

                    }

                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, comboAnswer.ToString(), "");
                    (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void ColumnGenerate_Event(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            switch (e.Column.Header.ToString())
            {
                case "AuthProtocol":
                    e.Column.Header = "Auth Protocol";
                    break;
                case "PrivProtocol":
                    e.Column.Header = "Priv Protocol";
                    break;
                case "UserName":
                    e.Column.Header = "User Name";
                    break;
                case "UserIXVEFENPriv":
                    e.Column.Header = "Privilege";
                    break;
                case "Status":
                    break;
                case "Storage":
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Each spectrum handler null-checks the plugin and passes its link, UPLINK or DOWNLINK, to
        /// SpecAnalHandler. Start, stop and clear each come as one handler per link.
        /// </summary>
        private void UplinkSpecStart_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.SpecAnalHandler.StartSpecAnal(LinkID.UPLINK);
                }
            }
            catch { }
        }

        private void DownlinkSpecStart_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.SpecAnalHandler.StartSpecAnal(LinkID.DOWNLINK);
                }
            }
            catch { }
        }

        private void UplinkSpecStop_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.SpecAnalHandler.StopSpecAnal(LinkID.UPLINK);
                }
            }
            catch { }
        }

        private void DownlinkSpecStop_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.SpecAnalHandler.StopSpecAnal(LinkID.DOWNLINK);
                }
            }
            catch { }
        }


        private void UplinkSpecClear_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.SpecAnalHandler.ClearSpecAnal(LinkID.UPLINK);
                }
            }
            catch { }
        }

        private void DownlinkSpecClear_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.SpecAnalHandler.ClearSpecAnal(LinkID.DOWNLINK);
                }
            }
            catch { }
        }


        /// <summary>
        /// The button's Tag is the ISOL mode; IsolStop stops the measurement, the other modes
        /// start it on the next cycle.
        /// </summary>
        private void ISOL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                // The unboxing cast needs the Tag to hold an ISOLMode value. Any other Tag, or a
                // missing plugin, throws and is dropped, so the button then does nothing.
                ISOLMode mode = (ISOLMode)(sender as Button).Tag;
                if (mode == ISOLMode.IsolStop)
                {
                    plugin.Device.ISOLHandler.StopISOL();
                }
                else
                {
                    plugin.Device.ISOLHandler.StartISOL(mode);
                }
            }
            catch { }
        }

        /// <summary>
        /// A button of the channel strip selects its channel as the channel tabs do: channel n is
        /// ActDKFChannelIndex n (0 is the band), whose change reads that channel's blocks.
        /// </summary>
        private void SelectChannel(int channel)
        {
            // The channel is written as text into MomText; for example, channel 12 sets "12".
            try
            {
                (DataContext as PluginBRTL44).Device.ModeView.ActDKFChannelIndex.MomText = channel.ToString();
            }
            catch { }
        }

        /// <summary>
        /// The sixteen strip buttons map in order to channels 1 to 16; none of them sets 0, the
        /// band.
        /// </summary>
        private void CHOne_Click(object sender, EventArgs e) { SelectChannel(1); }
        private void CHTwo_Click(object sender, EventArgs e) { SelectChannel(2); }
        private void CHThree_Click(object sender, EventArgs e) { SelectChannel(3); }
        private void CHFour_Click(object sender, EventArgs e) { SelectChannel(4); }
        private void CHFive_Click(object sender, EventArgs e) { SelectChannel(5); }
        private void CHSix_Click(object sender, EventArgs e) { SelectChannel(6); }
        private void CHSeven_Click(object sender, EventArgs e) { SelectChannel(7); }
        private void CHEight_Click(object sender, EventArgs e) { SelectChannel(8); }
        private void CHNine_Click(object sender, EventArgs e) { SelectChannel(9); }
        private void CHTen_Click(object sender, EventArgs e) { SelectChannel(10); }
        private void CHEleven_Click(object sender, EventArgs e) { SelectChannel(11); }
        private void CHTwelve_Click(object sender, EventArgs e) { SelectChannel(12); }
        private void CHThirteen_Click(object sender, EventArgs e) { SelectChannel(13); }
        private void CHFourteen_Click(object sender, EventArgs e) { SelectChannel(14); }
        private void CHFifteen_Click(object sender, EventArgs e) { SelectChannel(15); }
        private void CHSixteen_Click(object sender, EventArgs e) { SelectChannel(16); }

        /// <summary>
        /// Sends MAKEDOCUMENT with "False" after a null check on the plugin.
        /// </summary>
        private void FactoryDoc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRTL44 plugin = DataContext as PluginBRTL44;
                if (plugin != null)
                {
                    plugin.Device.ParseCommand(CommandCode.MAKEDOCUMENT, false.ToString(), "");
                }
            }
            catch { }
        }

        /// <summary>
        /// Same as Menubutton_Click, but only after the user answers Yes to a warning that RF will
        /// be interrupted; No sends nothing.
        /// </summary>
        private  void MenubuttonRestart_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(" RF transmission will be interrupted for a few seconds while the unit restarts." + Environment.NewLine + "Are you sure you want to proceed ?", "Information",
               System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                try
                {
                    Button btn = sender as Button;
                    if (btn != null)
                    {
                        SNMPCommandField currCmdField = btn.DataContext as SNMPCommandField;
                        if (currCmdField != null)
                        {
                            currCmdField.FieldObject.SetCommandValue(btn.Tag.ToString());
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }


        /// <summary>
        /// After a Yes confirmation, runs FactorySettings.FillAndSaveFreq and shows any exception's
        /// message rather than dropping it.
        /// </summary>
        private void SaveFreqButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure?", "Information",
               System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                try
                {
                    PluginBRTL44 plugin = DataContext as PluginBRTL44;
                    if (plugin != null)
                    {
                        plugin.Device.FactorySettings.FillAndSaveFreq();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Declared async void because it is an event handler. The awaited ViewManualAsync yields a
        /// (success, message) pair, and only a false result shows its message. Exceptions from the
        /// awaited call still land in this catch, because the try wraps the await.
        /// </summary>
        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Tuple<bool, string> answer = await (DataContext as PluginBRTL44).Device.ViewManualAsync();                
                if (answer.Item1 == false)
                    MessageBox.Show(answer.Item2, "Information");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Information");
            }
                       
        }

        /// <summary>
        /// The Alarms tab's buttons act on the CenterAlarms they sit on: Apply packs the rows'
        /// ticks into the mask fields, Refresh sets the ticks from the masks last read.
        /// </summary>
        private void AlarmApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The CenterAlarms comes from the button's DataContext, not this control's, so the
                // handler acts on whichever alarm block the tab template bound. Apply errors are
                // shown, while refresh errors are dropped.
                CenterAlarms centralData = (sender as Button).DataContext as CenterAlarms;
                if (centralData != null)
                {
                    centralData.SetAlarmMask();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void AlarmRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CenterAlarms centralData = (sender as Button).DataContext as CenterAlarms;
                if (centralData != null)
                {
                    centralData.RefreshAlarmMask();
                }
            }
            catch { }
        }

        /// <summary>
        /// Follows the RefreshNow_Click pattern: sends APPLYCHANGES with "False", then unchecks the
        /// radio so it works again as a one-shot.
        /// </summary>
        private void ApplyChanges_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.APPLYCHANGES, false.ToString(), "");
                (sender as RadioButton).IsChecked = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends REFRESHPAGE with "False", and the radio is unchecked after the send, as in
        /// ApplyChanges_Click.
        /// </summary>
        private void RefreshPage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTL44).Device.ParseCommand(CommandCode.REFRESHPAGE, false.ToString(), "");
                (sender as RadioButton).IsChecked = false;
            }
            catch (Exception ex)
            {
            }
        }
    }
}

/*
 * Code-behind for the main device screen: most handlers take the control's DataContext as a
 * PluginDDAS and turn a button, radio or menu click into a call on its Device. Those calls are
 * ParseCommand with a CommandCode, the spectrum-analysis or ISOL handler, screen capture, or the
 * manual view. Handlers that change an SNMPv3 user send the change first and then V3USER_REFRESH,
 * so the user list is reread after the edit. Name and key input comes from modal
 * CommonDeviceModules dialogs. Most device calls sit in a try block whose catch discards the
 * exception, so a missing DataContext or a failing command leaves the screen unchanged with no
 * message. Only GetManual_Click reports its errors.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DEVICE_DDAS.DDAS;
using InputDialog = CommonDeviceModules.InputDialog;
using EllaNix;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Interaction logic for UC_MainScreen.xaml
    /// </summary>
    public partial class UC_MainScreen : UserControl
    {
        /// <summary>
        /// Registered with default value 1, so a screen without a binding or explicit value starts
        /// on the tab at index 1, not the first tab.
        /// </summary>
        public static readonly DependencyProperty SelectedTabIndexProperty =
           DependencyProperty.Register("SelectedTabIndex", typeof(int), typeof(UC_MainScreen), new PropertyMetadata(1));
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
        /// Sends CHANGEREFRESHMODE with the text "True"; ManualRef_Click sends "False" through the
        /// same command. If DataContext is not a PluginDDAS, p is null and the
        /// NullReferenceException from p.Device is swallowed, so the click does nothing.
        /// </summary>
        private void AutoRef_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, true.ToString());
            }
            catch (Exception) { }
        }

        private void ManualRef_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, false.ToString());
            }
            catch (Exception) { }
        }

        private void Indep_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Each menu button carries its SNMPCommandField as DataContext and the value to write in
        /// Tag, whose text goes to the field's FieldObject. A sender that is not a Button or has no
        /// such field is ignored, and a null Tag throws inside the try and is discarded.
        /// </summary>
        private void Menubutton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button menutab = sender as Button;
                if (menutab != null)
                {
                    SNMPCommandField command = menutab.DataContext as SNMPCommandField;
                    if (command != null)
                    {
                        command.FieldObject.SetCommandValue(menutab.Tag.ToString());
                    }

                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The three display radios send CHANGEDIPSLAY with "0" (this one), "1" (IniRadio) and "2"
        /// (FacRadio); the digit is passed as text and its meaning rests with ParseCommand.
        /// </summary>
        private void MomRadio_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            }
            catch (Exception) { }
        }

        private void IniRadio_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            }
            catch (Exception) { }
        }

        private void FacRadio_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// After the immediate-refresh request the radio is unchecked so it does not stay shown as
        /// selected; if ParseCommand throws, the uncheck is skipped and the radio stays checked.
        /// </summary>
        private void RefreshNow_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.ParseCommand(CommandCode.REFRESHNOW, "1");
                (sender as RadioButton).IsChecked = false;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Passes the window hosting this control to the device's capture routine; Window.GetWindow
        /// returns null when the control is not inside a window.
        /// </summary>
        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            PluginDDAS p = (DataContext as PluginDDAS);
            try
            {
                p.Device.Capture_Click(Window.GetWindow(this));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Unlike the other handlers this has no try block: the sender must be a UC_Main with a
        /// non-null DataContext, or the cast or ToString throws out of the handler.
        /// </summary>
        private void test_mousedown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show((sender as UC_Main).DataContext.ToString());
        }
        /// <summary>
        /// Marking the wheel event handled stops it travelling further along its route, so outer
        /// elements' normal wheel handlers do not run.
        /// </summary>
        private void Mouse_Scroll(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Scroll-changed notifications are stopped here in the same way, so ancestors do not react
        /// to this inner scroll.
        /// </summary>
        private void Scroll_Event(object sender, ScrollChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void PrevMouse_Event(object sender, MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// ShowDialog returns bool?, so only an explicit true continues; a cancelled or closed
        /// dialog sends nothing. The clone request uses the typed name, then V3USER_REFRESH rereads
        /// the list; if the clone throws, the refresh is skipped too.
        /// </summary>
        private void Clone_Click(object sender, EventArgs e)
        {
            InputDialog.InputDialogSample ip = new InputDialog.InputDialogSample(InputDialog.IconTypes.Exclamation_Blue, "Enter new username:");
            ip.Owner = Window.GetWindow(this);
            if(ip.ShowDialog() == true)
            {
                try
                {
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_CLONE, ip.Answer);
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Enable, Disable and Delete pass only the command code, no user name; each is followed by
        /// V3USER_REFRESH, which does not run if the first call throws.
        /// </summary>
        private void Enable_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_ENABLE);
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The dialog applies DDASParameters.PasswordValidator, and after OK the old key (Answer)
        /// and new key (Answer2) must each be at least 8 characters. For example, a 7-character old
        /// key shows an error and returns without sending anything. Only when both pass are they
        /// sent with V3USER_CHANGEAUTHPW, followed by a refresh.
        /// </summary>
        private void ChangeAuth_Click(object sender, EventArgs e)
        {
            InputDialog.InputDialogTriple ip = new InputDialog.InputDialogTriple(InputDialog.IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", DDASParameters.PasswordValidator);
            ip.Owner = Window.GetWindow(this);
            if (ip.ShowDialog() == true)
            {
                if(ip.Answer.Length < 8)
                {
                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (ip.Answer2.Length < 8)
                {
                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                try
                {
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, ip.Answer, ip.Answer2);
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same flow as ChangeAuth_Click for the privacy keys: the same 8-character minimum on old
        /// and new key, then V3USER_CHANGEPRIVPW with both and a refresh.
        /// </summary>
        private void ChangePriv_Click(object sender, EventArgs e)
        {
            InputDialog.InputDialogTriple ip = new InputDialog.InputDialogTriple(InputDialog.IconTypes.Exclamation_Blue, "Enter privacy passwords:","Old key", "New key", "Confirm new key",DDASParameters.PasswordValidator);
            ip.Owner = Window.GetWindow(this);
            if (ip.ShowDialog() == true)
            {
                if (ip.Answer.Length < 8)
                {
                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (ip.Answer2.Length < 8)
                {
                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                try
                {
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, ip.Answer, ip.Answer2);
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
                }
                catch (Exception) { }
            }
        }

        private void Disable_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_DISABLE);
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
            }
            catch (Exception) { }
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_DELETE);
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Only rereads the user list, without changing anything on the device.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The chosen label maps to the privilege number sent: readonly to 1, readwrite to 3, admin
        /// to 4. Any other answer falls to default and returns before any command. For example,
        /// picking "readwrite" sends V3USER_CHANGEBHEPRIVILEGE with "3", then refreshes.
        /// </summary>
        private void BHEPrivChange_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> options = new List<string>();
                options.Add("readonly");
                options.Add("readwrite");
                options.Add("admin");
                InputDialog.InputDialogCombo ip = new InputDialog.InputDialogCombo(InputDialog.IconTypes.Cancel, "Select Privilege",options);

                if (ip.ShowDialog() == true)
                {
                    int priv;
                    switch(ip.Answer)
                    {
                        case "readonly":
                            priv = 1;
                            break;
                        case "readwrite":
                            priv = 3;
                            break;
                        case "admin":
                            priv = 4;
                            break;
                        default:
                            return;
                    }
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, priv.ToString());
                    (DataContext as PluginDDAS).Device.ParseCommand(CommandCode.V3USER_REFRESH);
                }
            }
            catch (Exception) { }
        }

        private void ColumnGenerate_Event(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            switch(e.Column.Header.ToString())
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
        /// Starts spectrum analysis on the uplink; the downlink handler differs only in LinkID. A
        /// null DataContext is skipped by the check, and exceptions from the handler are discarded.
        /// </summary>
        private void UplinkSpecStart_Click(object sender, EventArgs e)
        {
            try
            {
                PluginDDAS PD = DataContext as PluginDDAS;
                if(PD != null)
                {
                   PD.Device.SpecAnalHandler.StartSpecAnal(LinkID.UPLINK);  

                }
            }
            catch { }
        }
        private void DownlinkSpecStart_Click(object sender, EventArgs e)
        {
            try
            {
                PluginDDAS PD = DataContext as PluginDDAS;
                if (PD != null)
                {
                    PD.Device.SpecAnalHandler.StartSpecAnal(LinkID.DOWNLINK);

                }
            }
            catch { }
        }

        /// <summary>
        /// Stops analysis for the uplink only; the downlink stop below mirrors it.
        /// </summary>
        private void UplinkSpecStop_Click(object sender, EventArgs e)
        {
            try
            {
                PluginDDAS PD = DataContext as PluginDDAS;
                if (PD != null)
                    PD.Device.SpecAnalHandler.StopSpecAnal(LinkID.UPLINK);
            }
            catch { }
        }
        private void DownlinkSpecStop_Click(object sender, EventArgs e)
        {
            try
            {
                PluginDDAS PD = DataContext as PluginDDAS;
                if (PD != null)
                    PD.Device.SpecAnalHandler.StopSpecAnal(LinkID.DOWNLINK);
            }
            catch { }
        }

        private void UplinkSpecClear_Click(object sender, EventArgs e)
        {
            
        }
        private void DownlinkSpecClear_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// The ISOL control beside each chart starts its own domain; both stop the same way.
        /// </summary>
        private void ISOLFreqStart_Click(object sender, EventArgs e)
        {
            // A DataContext that is not a PluginDDAS makes this call throw, and the bare catch
            // discards it, so the button does nothing.
            try
            {
                (DataContext as PluginDDAS).Device.ISOLHandler.StartISOL(ISOLMode.IsolFreqDomain);
            }
            catch { }
        }
        private void ISOLTimeStart_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginDDAS).Device.ISOLHandler.StartISOL(ISOLMode.IsolTimeDomain);
            }
            catch { }
        }
        private void ISOLStop_Click(object sender, EventArgs e)
        {
            try
            {
                (DataContext as PluginDDAS).Device.ISOLHandler.StopISOL();
            }
            catch { }
        }

        /// <summary>
        /// As an async void handler, its try/catch covers the awaited call, so an exception from
        /// ViewManualAsync or a null DataContext is shown in a message box instead of escaping. The
        /// result is a pair: when Item1 is false, Item2 holds the text to show; when true nothing
        /// more happens here.
        /// </summary>
        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                PluginDDAS PD = DataContext as PluginDDAS;
                var ans = await PD.Device.ViewManualAsync();
                if (ans.Item1 == false)
                {
                    MessageBox.Show(ans.Item2, "Information");
                }
            }
            catch (Exception ex )
            {

                MessageBox.Show(ex.Message, "Information");
            }
        }


    }
}

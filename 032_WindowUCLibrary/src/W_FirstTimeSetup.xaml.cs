/*
 * A wizard-style first-time SNMP setup window. Its Next and Back handlers move between the tabs of
 * TControl, and the chosen protocol version decides whether the community tab is shown. OK_Click
 * checks the new authentication and privacy keys for length, for a match with their confirmation
 * boxes and for ASCII content. Only when all three checks pass does it set IsValid and a true
 * DialogResult. GetAllData and UserTemplateIndex expose the entered values and the chosen template
 * from the controls.
 */
using SmallUCLibrary;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WindowUCLibrary
{
    /// <summary>
    /// Interaction logic for W_FirstTimeSetup.xaml
    /// </summary>
    public partial class W_FirstTimeSetup : Window
    {
        /// <summary>
        /// The supplied collection becomes the template combo box's items; UserTemplateIndex later
        /// reports the selected position, or -1 if nothing is selected.
        /// </summary>
        public W_FirstTimeSetup(ObservableCollection<Object> usertemplate)
        {
            InitializeComponent();
            
            TempCB.ItemsSource = usertemplate;
        }

        public int UserTemplateIndex {
            get { return TempCB.SelectedIndex; }
        }
        /// <summary>
        /// Only OK_Click sets this, and only after every key check passes.
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// Builds a new snapshot from the current control contents on each call; the old keys are
        /// copied without any check.
        /// </summary>
        public FirstTimeSetupData GetAllData()
        {
            FirstTimeSetupData res = new FirstTimeSetupData();
            res.ReadCommunity = RCommunTB.Text;
            res.WriteCommunity = WCommunTB.Text;
            res.OldAuthenticationKey = OldAuthKey.Password;
            res.NewAuthenticationKey = NewAuthKey.Password;
            res.OldPrivacyKey = OldPrivKey.Password;
            res.NewPrivacyKey = NewPrivKey.Password;

            
            // Any state other than v1 or v2c being checked, including neither radio button
            // checked, falls through to v3.
            if (SNMPV1RBProt.IsChecked == true)
            {
                res.ProtocolVersion = SNMPVersion.v1;
            } else if (SNMPV2RBProt.IsChecked == true)
            {
                res.ProtocolVersion = SNMPVersion.v2c;
            }
            else {
                res.ProtocolVersion = SNMPVersion.v3;
            }

            // The trap version uses the same fallback to v3.
            if (SNMPV1RBTrap.IsChecked == true)
            {
                res.TrapVersion = SNMPVersion.v1;
            }
            else if (SNMPV2RBTrap.IsChecked == true)
            {
                res.TrapVersion = SNMPVersion.v2c;
            }
            else
            {
                res.TrapVersion = SNMPVersion.v3;
            }

            return res;
        }


        public static bool IsASCII(string toCheck)
        {
            // Accepts printable ASCII from space to tilde plus whitespace; in .NET, \s also
            // matches Unicode whitespace, and an empty string matches.
            Regex regx = new Regex(@"^[\x20-\x7E\s,]*$");
            return regx.IsMatch(toCheck);

        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in the order length, confirmation, ASCII, and only the first failure
            // is reported; Length > 7 means 8 or more, so a 7-character key fails.
            if (NewAuthKey.Password.Length > 7 && NewPrivKey.Password.Length > 7)
            {
                if (NewAuthKey.Password.Equals(NewAuthKey2.Password) && NewPrivKey.Password.Equals(NewPrivKey2.Password))
                {
                    if (IsASCII(NewAuthKey.Password) && IsASCII(NewPrivKey.Password))
                    {
                        this.IsValid = true;

                        // Setting DialogResult on a window opened with ShowDialog closes it, and
                        // ShowDialog then returns true.
                        DialogResult = true;

                        GetAllData();
                    }
                    else
                    {
                        MessageBox.Show("Key must be a combination of ASCII characters.");
                    }
                }
                else
                {
                    // If both confirmations fail, the authentication message is shown, because the
                    // privacy mismatch is reported only when the authentication pair matches.
                    if (NewAuthKey.Password.Equals(NewAuthKey2.Password))
                    {
                        MessageBox.Show("Privacy Key does not match the confirm key.");
                    }
                    else
                    {
                        MessageBox.Show("Authorization Key does not match the confirm key.");
                    }
                }
            }
            else {
                MessageBox.Show("Key length must be at least 8 characters.");
            }
            
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            
        }

        private void NextToCommunityOrTrap_Click(object sender, RoutedEventArgs e)
        {
            // Tab indices: 0 protocol, 1 community, 2 trap, 3 user setup. v1 and v2c show the
            // community tab. v3 skips to trap.
            if (SNMPV1RBProt.IsChecked == true || SNMPV2RBProt.IsChecked == true)
            {
                TControl.SelectedIndex = 1;
            }
            else {
                TControl.SelectedIndex = 2;
            }
        }

        private void NextToTrap_Click(object sender, RoutedEventArgs e)
        {
            TControl.SelectedIndex = 2;
        }

        private void BackToProtocolVersion_Click(object sender, RoutedEventArgs e)
        {
            TControl.SelectedIndex = 0;
        }

        private void BackToCommunityOrProtocol_Click(object sender, RoutedEventArgs e)
        {
            // Back follows the same rule, so v3 returns to the protocol tab.
            if (SNMPV1RBProt.IsChecked == true || SNMPV2RBProt.IsChecked == true)
            {
                TControl.SelectedIndex = 1;
            }
            else
            {
                TControl.SelectedIndex = 0;
            }
        }

        private void NextToUserSetup_Click(object sender, RoutedEventArgs e)
        {
            TControl.SelectedIndex = 3;
        }

        /// <summary>
        /// Returns from user setup to the trap tab regardless of protocol version, unlike the
        /// version-aware back step.
        /// </summary>
        private void BackToTrap_Click(object sender, RoutedEventArgs e)
        {
            TControl.SelectedIndex = 2;
        }


    }
}

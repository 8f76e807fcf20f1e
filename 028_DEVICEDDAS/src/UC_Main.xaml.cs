/*
 * Main view code-behind. Eight channel buttons switch the CTab tab control to indices 1 through 8,
 * and the mode radio buttons and two combo boxes send commands through ParseCommand on the
 * CoreDDAS found in DataContext. Every command handler does nothing when DataContext is not a
 * CoreDDAS.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EllaNix;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_Main.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Main : UserControl
    {
        /// <summary>
        /// The default is 1, not 0. This code never links the property to CTab.SelectedIndex.
        /// </summary>
        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register("SelectedTabIndex", typeof(int), typeof(UC_Main), new PropertyMetadata(1));

        public UC_Main()
        {
            InitializeComponent();
        }

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        /// <summary>
        /// Channel n maps to tab index n, so these buttons never select index 0.
        /// </summary>
        private void Ch1Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 1;
        }
        private void Ch2Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 2;
        }
        private void Ch3Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 3;
        }
        private void Ch4Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 4;
        }
        private void Ch5Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 5;
        }
        private void Ch6Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 6;
        }
        private void Ch7Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 7;
        }
        private void Ch8Select_Click(object sender, EventArgs e)
        {
            CTab.SelectedIndex = 8;
        }

        /// <summary>
        /// The radio button's Tag holds the mode number as text. For example, Tag "2" with tab 3
        /// selected sends CHANGE_DEVICEMODE with "2" and "3".
        /// </summary>
        private void DkfModeChange_Click(object sender, EventArgs e)
        {
            CoreDDAS ctx = this.DataContext as CoreDDAS;
            if (ctx != null)
            {
                RadioButton rb = sender as RadioButton;
                if (rb != null)
                {
                    int rt = -1;
                    // A Tag that does not parse as an integer sends no command.
                    if (int.TryParse(rb.Tag.ToString(), out rt))
                    {
                        ctx.ParseCommand(CommandCode.CHANGE_DEVICEMODE, rt.ToString(), CTab.SelectedIndex.ToString());
                    }
                }
            }
        }

        private void TetraDisplayMode_Changed(object sender, SelectionChangedEventArgs e)
        {
            CoreDDAS ctx = this.DataContext as CoreDDAS;
            if (ctx != null)
            {
                // The command is sent only when OriginalSource is a ComboBox. A SelectionChanged
                // event bubbling up from another kind of selector is ignored.
                ComboBox cmb = e.OriginalSource as ComboBox;
                if (cmb != null)
                {
                    // The index is sent as text with an empty second argument. With no selection
                    // the value sent is "-1".
                    ctx.ParseCommand(CommandCode.CHANGE_TETRADISPLAY, cmb.SelectedIndex.ToString(), "");
                }
            }
        }

        private void OffsetMode_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null && sender is ComboBox)
            {
                // With no selection SelectedIndex is -1, so "-1" reaches CHANGE_OFFSET.
                int nSelectedIndex = (sender as ComboBox).SelectedIndex;

                CoreDDAS Context = this.DataContext as CoreDDAS;
                Context?.ParseCommand(CommandCode.CHANGE_OFFSET, nSelectedIndex.ToString(), "");
            }
        }
    }
}

/*
 * User control in which one of four buttons is chosen. The chosen button's Tag is parsed into an
 * integer index and passed to SnmpFactoryTable.SetClick, together with a fixed mode code of 0 to 3
 * from each set button. Mouse-wheel and Xceed spinner events are reduced to an up/down bool and
 * forwarded to CommandField.OnSpinEvent. A selection should come first: before any click, the
 * index stays 0.
 */
using System.Collections.Generic;
using CommonDeviceModules;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace OPTICAL_SLAVE.UserControls.Factory
{
    /// <summary>
    /// UC_CompTable.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_CompTable : UserControl
    {
        private System.Collections.Generic.List<Button> _b;
        /// <summary>
        /// The index is 0 until a group button is clicked, and again 0 after a Tag that fails to
        /// parse.
        /// </summary>
        private int _selected = 0;

        public UC_CompTable()
        {
            InitializeComponent();

            // Only these four buttons take part in the highlight group; Click1_Click ignores
            // buttons outside this list when it resets backgrounds.
            _b = new List<Button>();
            _b.Add(_0);
            _b.Add(_4);
            _b.Add(_8);
            _b.Add(_12);
        }

        private void Click1_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;

            if (b == null)
                return;

            // Every other button goes white; the highlight and parse run on each pass but give the
            // same result four times.
            foreach (var i in _b)
            {
                if (i != b)
                    i.Background = Brushes.White;

                b.Background = Brushes.LightBlue;

                // A Tag such as "8" gives _selected = 8. A non-numeric Tag gives 0, and a null Tag
                // throws.
                int.TryParse(b.Tag.ToString(), out _selected);
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            bool bDir;
            // A positive delta (wheel forward, typically 120) means increase; zero or negative
            // means decrease.
            if (e.Delta > 0)
                bDir = true;
            else
                bDir = false;

            CommonHelpers.CommandField.OnSpinEvent(sender, bDir);
        }

        private void Param_Spin(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool bDir;
            if(e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
                bDir = true;
            else
                bDir = false;

            CommonHelpers.CommandField.OnSpinEvent(sender, bDir);
        }

        private void SetDummy_Click(object sender, RoutedEventArgs e)
        {
            // Mode code 1; the other set handlers pass 0, 2 and 3 with the same selected index.
            SnmpFactoryTable.SetClick(sender, _selected, 1);
        }

        private void SetReal_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 0);
        }

        private void Spin_Monitor(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Same mapping as Param_Spin, done in one expression.
            CommonHelpers.CommandField.OnSpinEvent(sender, e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase);
        }

        private void SetDummyDB_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 2);
        }

        private void SetReal2_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 3);
        }
    }
}

/*
 * A WPF panel where one of four buttons is picked and its Tag number becomes the current
 * selection. The three set buttons then pass that selection, with a mode number, to
 * SnmpFactoryTable.SetClick. Mouse-wheel and spinner events only turn into an up or down flag for
 * CommandField.OnSpinEvent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// UC_PowerTable.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_PowerTable : UserControl
    {
        /// <summary>
        /// The four selectable buttons, used by the click handler to reset every other button's
        /// highlight.
        /// </summary>
        private List<Button> _b;
        /// <summary>
        /// Stays 0 until a button is clicked.
        /// </summary>
        private int _selected = 0;

        public UC_PowerTable()
        {
            InitializeComponent();
            _b = new List<Button>();
            _b.Add(_0);
            _b.Add(_4);
            _b.Add(_8);
            _b.Add(_12);

        }

        /// <summary>
        /// Highlights the clicked button light blue and turns the others white. A Tag that does not
        /// parse as an int sets _selected to 0, because TryParse writes 0 when it fails.
        /// </summary>
        private void Click1_Click(object sender, RoutedEventArgs e)
        {
            var it = sender as Button;
            if (it == null) return;
            foreach (var i in _b)
            {
                if (i != it)
                {
                    i.Background = System.Windows.Media.Brushes.White;
                }
                it.Background = System.Windows.Media.Brushes.LightBlue;
                int.TryParse(it.Tag.ToString(), out _selected);
            }
        }
        #region [private function]

        #region spinner
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            bool _bUp;
            // Only a positive wheel delta counts as up, so zero counts as down.
            if (e.Delta > 0) _bUp = true;
            else _bUp = false;
            CommonHelpers.CommandField.OnSpinEvent(sender, _bUp);
        }

        private void Param_Spin(object sender, SpinEventArgs e)
        {
            bool _bUp = false;
            // Any direction other than Increase leaves the flag false.
            if (e.Direction == SpinDirection.Increase) _bUp = true;
            else if (e.Direction == SpinDirection.Decrease) _bUp = false;

            CommonHelpers.CommandField.OnSpinEvent(sender, _bUp);
        }
        #endregion
        #region button event
        /// <summary>
        /// All three set handlers send the same _selected value and differ only in the mode number.
        /// </summary>
        private void SetDummy_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 1);//1번이 dummy
        }

        private void SetReal_Click(object sender, RoutedEventArgs e)
        {

            SnmpFactoryTable.SetClick(sender, _selected, 0);//0번이 real
        }

 

        private void Spin_Monitor(object sender, SpinEventArgs e)
        {
            CommonHelpers.CommandField.OnSpinEvent(sender, e.Direction == SpinDirection.Increase);
        }

        private void SetDummyDB_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 2);//2번이 dummydb
        }
        #endregion
        #endregion
    }
}

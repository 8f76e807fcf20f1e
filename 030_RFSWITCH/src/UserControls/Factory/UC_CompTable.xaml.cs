/*
 * Hosts a factory panel with four selector buttons that work as a one-of-four choice: clicking one
 * highlights it and stores its Tag as the selected index. The four Set handlers pass that index,
 * together with a fixed mode code from 0 to 3, to SnmpFactoryTable.SetClick. Mouse-wheel and
 * spinner events are passed to CommandField.OnSpinEvent as an up/down flag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using CommonHelpers;
using CommonDeviceModules;

namespace RF_SWITCH.UserControls.Factory
{
    /// <summary>
    /// Interaction logic for UC_CompTable.xaml
    /// </summary>
    public partial class UC_CompTable : UserControl
    {
        /// <summary>
        /// Selector buttons in a fixed order; the click handler walks this list to turn every
        /// button other than the clicked one white.
        /// </summary>
        private List<Button> _buttons;
        private int _selected;

        public UC_CompTable()
        {
            // Index zero is used until a selector button is clicked, so a Set click made first
            // sends 0.
            _selected = 0;
            InitializeComponent();
            _buttons = new List<Button>();
            _buttons.Add(Click1);
            _buttons.Add(Click2);
            _buttons.Add(Click3);
            _buttons.Add(Click4);
        }

        #region User Click

        private void Click1_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as Button;
            if (item == null) return;

            foreach (var button in _buttons)
            {
                if (button != item)
                {
                    button.Background = Brushes.White;
                }
                item.Background = Brushes.LightBlue;
                // The clicked button's Tag is read as an integer; if it does not parse, TryParse
                // sets _selected to 0.
                int.TryParse(item.Tag.ToString(), out _selected);
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta (scroll up) means increase; a zero or negative delta means
            // decrease.
            bool direction=e.Delta > 0 ? true : false;
            CommandField.OnSpinEvent(sender, direction);
        }

        private void Param_Spin(object sender, SpinEventArgs e)
        {
            bool direction = e.Direction == SpinDirection.Increase ? true : false;
            CommandField.OnSpinEvent(sender, direction);
        }

        #endregion

        private void SetDummy_Click(object sender, RoutedEventArgs e)
        {
            // Mode codes per handler: dummy 1, real 0, dummy DB 2, second real 3.
            SnmpFactoryTable.SetClick(sender, _selected, 1);
        }

        private void SetReal_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 0);
        }

        private void Spin_Monitor(object sender, SpinEventArgs e)
        {
            bool direction = e.Direction == SpinDirection.Increase ? true : false;
            CommandField.OnSpinEvent(sender, direction);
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

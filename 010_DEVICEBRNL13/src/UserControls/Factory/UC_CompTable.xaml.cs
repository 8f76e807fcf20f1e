/*
 * User control with four selectable buttons and several set actions. Clicking a button highlights
 * it and stores its numeric Tag in _selected, and each set handler passes that value with its own
 * mode number to SnmpFactoryTable.SetClick. Spin and mouse-wheel events on numeric fields are
 * forwarded to CommandField.OnSpinEvent as forward or backward steps.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRNL13.UserControls.Factory
{
    public partial class UC_CompTable : UserControl
    {
        private List<Button> _b;
        /// <summary>
        /// Stays 0 until a button is clicked, so a set action taken before any selection uses 0.
        /// </summary>
        private int _selected = 0;

        public UC_CompTable()
        {
            InitializeComponent();
            _b = new List<Button>();
            _b.Add(_0);
            _b.Add(_4);
            _b.Add(_8);
            _b.Add(_12);
        }

        void Click1_Click(object sender, RoutedEventArgs e)
        {
            var clicked = sender as Button;
            if (clicked == null)
                return;
            // Every other button is reset to white so that only the clicked one stays light blue.
            foreach (var b in _b)
            {
                if (b != clicked)
                    b.Background = System.Windows.Media.Brushes.White;
                clicked.Background = System.Windows.Media.Brushes.LightBlue;
                // A Tag that does not parse as an integer sets _selected to 0.
                Int32.TryParse(clicked.Tag.ToString(), out _selected);
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta, from scrolling up, counts as a forward step.
            var forward = e.Delta > 0;
            CommonHelpers.CommandField.OnSpinEvent(sender, forward);
        }

        private void Param_Spin(object sender, SpinEventArgs e)
        {
            var forward = e.Direction == SpinDirection.Increase;
            CommonHelpers.CommandField.OnSpinEvent(sender, forward);
        }

        private void SetDummy_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 1);
        }

        private void SetReal_Click(object sender, RoutedEventArgs e)
        {
            SnmpFactoryTable.SetClick(sender, _selected, 0);
        }

        private void Spin_Monitor(object sender, SpinEventArgs e)
        {
            Boolean forward;
            forward = e.Direction == SpinDirection.Increase;
            CommonHelpers.CommandField.OnSpinEvent(sender, forward);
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

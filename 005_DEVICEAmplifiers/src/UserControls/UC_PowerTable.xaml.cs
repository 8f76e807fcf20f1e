/*
 * WPF user control code-behind; construction sets the selection index to zero, then builds the
 * XAML-defined content.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace DEVICE_Amplifiers.UserControls
{
    public partial class UC_PowerTable : UserControl
    {
        List<Button> _b;
        int _selected;

        public UC_PowerTable()
        {
            _selected = 0;
            InitializeComponent();
        }
    }
}

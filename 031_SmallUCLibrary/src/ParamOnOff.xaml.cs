using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary {
    /// <summary>
    /// Interaction logic for ParamOnOff.xaml
    /// </summary>
    public partial class ParamOnOff : UserControl {

        /// <summary>
        /// Its XAML is an empty grid, so it draws nothing and has no properties.
        /// </summary>
        public ParamOnOff() {
            InitializeComponent();
        }
    }
}

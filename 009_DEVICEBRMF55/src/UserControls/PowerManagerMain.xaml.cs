using System.Windows.Controls;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// UserControl for Managing the output power
    /// </summary>
    public partial class PowerManagerMain : UserControl
    {
        /// <summary>
        /// Container for the output power views; it holds no logic of its own.
        /// </summary>
        public PowerManagerMain()
        {
            InitializeComponent();
        }
    }
}

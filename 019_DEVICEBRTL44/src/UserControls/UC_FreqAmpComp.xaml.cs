/*
 * Code-behind that only loads the XAML-defined layout and holds no logic.
 */
namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_FreqAmpComp
    {
        public UC_FreqAmpComp()
        {
            InitializeComponent();
        }
    }
}

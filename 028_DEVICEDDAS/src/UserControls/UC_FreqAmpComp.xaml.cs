namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_FreqAmpComp.xaml
    /// </summary>
    public partial class UC_FreqAmpComp
    {
        /// <summary>
        /// Code-behind only loads the XAML; this control has no handlers.
        /// </summary>
        public UC_FreqAmpComp()
        {
            InitializeComponent();
        }
    }
}

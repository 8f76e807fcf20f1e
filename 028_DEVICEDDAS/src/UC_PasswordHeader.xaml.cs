namespace DEVICE_DDAS
{
    /// <summary>
    /// Interaction logic for UC_ParamHeader.xaml
    /// </summary>
    public partial class UC_ParamHeader
    {
        /// <summary>
        /// Code-behind only loads the XAML; this header has no handlers.
        /// </summary>
        public UC_ParamHeader()
        {
            InitializeComponent();
        }
    }
}

/*
 * Window whose code-behind only loads its XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRPL38.UserControls
{
	public partial class NetworkSettingsWindow : Window
	{
		public NetworkSettingsWindow()
		{
			this.InitializeComponent();
		}
	}
}

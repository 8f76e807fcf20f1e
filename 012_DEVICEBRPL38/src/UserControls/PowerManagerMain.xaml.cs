/*
 * UserControl whose code-behind only loads its XAML layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRPL38.UserControls
{
	public partial class PowerManagerMain : UserControl
	{
		public PowerManagerMain()
		{
			this.InitializeComponent();
		}
	}
}

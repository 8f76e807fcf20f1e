/*
 * Holds a user control and an enabled flag as bindable properties. Each setter raises a
 * property-change notification every time, even when the value is unchanged.
 */
namespace CommonHelpers.ViewHelpers
{
	using System.Windows.Controls;

	public class SubModuleView : NormalNotify
	{
		private UserControl _subControl;
		private bool _isEnabled;

		public UserControl SubControl
		{
			set
			{
				_subControl = value;
				OnPropertyChanged(nameof(SubControl));
			}
			get
			{
				return _subControl;
			}
		}

		public bool IsEnabled
		{
			set
			{
				_isEnabled = value;
				OnPropertyChanged(nameof(IsEnabled));
			}
			get
			{
				return _isEnabled;
			}
		}

		public SubModuleView()
		{

		}
	}
}

using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;

namespace CommonDeviceModules.Views
{
	/// <summary>
	/// One combo box entry: the value sent for it and the text shown.
	/// </summary>
	public class ComboBoxItems : ICustomItem
	{
		public string DisplayValue
		{
			get;
			set;
		}

		public int SelectValue
		{
			get;
			set;
		}

		public ComboBoxItems(int selectValue, string displayValue)
		{
			this.SelectValue = selectValue;
			this.DisplayValue = displayValue;
		}
	}
}

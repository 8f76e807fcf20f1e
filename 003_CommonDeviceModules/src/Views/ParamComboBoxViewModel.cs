/*
 * Keeps a combo box of minimum SNMP versions in step with two command fields. A change to the
 * minimum field's MomText updates DisplayValue, and a change to its MomDisplayText updates
 * SelectedIndex. A change to the maximum field's MomText rebuilds the list without the versions
 * above it and selects the minimum again. MinSNMPCommand writes the value of the selected item
 * back to the minimum field.
 */
using CommonHelpers;
using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace CommonDeviceModules.Views
{
	public class ParamComboBoxViewModel : NormalNotify
	{
		private CommandField _minSnmpVersion;

		private CommandField _maxSnmpVersion;

		private ObservableCollection<ICustomItem> _minSNMPVerComboBox;

		private int _selectedIndex;

		private string _displayValue;

		/// <summary>
		/// Names of the CommandField properties whose change notifications the handlers react to.
		/// </summary>
		private readonly string _momPropertyName = "MomText";

		private readonly string _momDisplayTextPropertyName = "MomDisplayText";

		public CommandField MinSnmpVersion
		{
			get
			{
				return this._minSnmpVersion;
			}
		}

		public ObservableCollection<ICustomItem> MinSNMPVerComboBox
		{
			get
			{
				return this._minSNMPVerComboBox;
			}
		}

		public ICommand MinSNMPCommand
		{
			get;
			protected set;
		}

		public int SelectedIndex
		{
			get
			{
				return this._selectedIndex;
			}
			set
			{
				this._selectedIndex = value;
				base.OnPropertyChanged("SelectedIndex");
			}
		}

		public string DisplayValue
		{
			get
			{
				return this._displayValue;
			}
			set
			{
				this._displayValue = value;
				base.OnPropertyChanged("DisplayValue");
			}
		}

		/// <summary>
		/// Either field being null throws NullReferenceException. DisplayValue and SelectedIndex
		/// stay at their defaults until one of the fields raises a change.
		/// </summary>
		public ParamComboBoxViewModel(CommandField minSnmpVersion, CommandField maxSnmpVersion)
		{
			this._minSnmpVersion = minSnmpVersion;
			this._maxSnmpVersion = maxSnmpVersion;
			this._minSnmpVersion.PropertyChanged += new PropertyChangedEventHandler(this._minSnmpVersion_PropertyChanged);
			this._maxSnmpVersion.PropertyChanged += new PropertyChangedEventHandler(this._maxSnmpVersion_PropertyChanged);
			this.InitMinSNMPComboBox();
			this.MinSNMPCommand = new RelayCommand(new System.Action<object>(this.SetSelectedValue), null);
		}

		/// <summary>
		/// A MomText of "3" gives "V3". Text that does not parse becomes 0 and shows "V1", while a
		/// number with no item, such as 2, shows an empty string.
		/// </summary>
		private void _minSnmpVersion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(this._momPropertyName))
			{
				int version;
				int.TryParse(this._minSnmpVersion.MomText, out version);
				ObservableCollection<ICustomItem> items = this._minSNMPVerComboBox;
				string label;
				if (items == null)
				{
					label = null;
				}
				else
				{
					IEnumerable<string> customItems = 
						from y in items
						where y.SelectValue.Equals(version)
						select y.DisplayValue;
					if (customItems == null)
					{
						label = null;
					}
					else
					{
						label = customItems.FirstOrDefault<string>();
					}
				}
				if (label == null)
				{
					label = string.Empty;
				}
				this.DisplayValue = label;
			}
			else if (e.PropertyName.Equals(this._momDisplayTextPropertyName))
			{
				// FindIndex gives -1 when no item matches, which is clamped to 0. With the full
				// list, "3" selects index 2, and "2" falls back to index 0.
				int version;
				int.TryParse(this._minSnmpVersion.MomDisplayText, out version);
				ObservableCollection<ICustomItem> items = this._minSNMPVerComboBox;
				int index;
				if (items == null)
				{
					index = 0;
				}
				else
				{
					index = items.ToList<ICustomItem>().FindIndex((ICustomItem x) => x.SelectValue.Equals(version));
				}
				if (index <= 0)
				{
					index = 0;
				}
				this.SelectedIndex = index;
			}
		}

		private void _maxSnmpVersion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(this._momPropertyName))
			{
				int num = 0;
				if (int.TryParse(this._maxSnmpVersion.MomText, out num))
				{
					// Rebuilding starts from all three items, so raising the maximum brings
					// removed versions back; a MomText that does not parse leaves the list as it
					// is.
					this.InitMinSNMPComboBox();
					foreach (ICustomItem customItem in (
						from x in this._minSNMPVerComboBox
						where x.SelectValue > num
						select x).ToList<ICustomItem>())
					{
						this._minSNMPVerComboBox.Remove(customItem);
					}
					// The collection is a new instance after InitMinSNMPComboBox, so bindings need
					// this notification to pick it up. For a maximum of "1", V3 (3 > 1) is
					// removed, leaving V1 and V2c.
					base.OnPropertyChanged("MinSNMPVerComboBox");
					// The box drops its selection with the old list, so the minimum version is
					// selected again in the new one.
					this._minSnmpVersion_PropertyChanged(this._minSnmpVersion, new PropertyChangedEventArgs(this._momDisplayTextPropertyName));
				}
			}
		}

		/// <summary>
		/// Item values are the version codes 0, 1 and 3 and carry no entry for 2.
		/// </summary>
		private void InitMinSNMPComboBox()
		{
			this._minSNMPVerComboBox = new ObservableCollection<ICustomItem>();
			this._minSNMPVerComboBox.Add(new ComboBoxItems(0, "V1"));
			this._minSNMPVerComboBox.Add(new ComboBoxItems(1, "V2c"));
			this._minSNMPVerComboBox.Add(new ComboBoxItems(3, "V3"));
		}

		/// <summary>
		/// The command parameter is not read. A SelectedIndex of 2 gives value 3, and the field is
		/// written only when "3" differs from its MomText, which avoids a change event that would
		/// change nothing.
		/// </summary>
		private void SetSelectedValue(object obj)
		{
			if (this._selectedIndex < 0)
			{
				return;
			}
			ObservableCollection<ICustomItem> observableCollections = this._minSNMPVerComboBox;
			int value;
			int? nullable;

			if (observableCollections == null)
			{
				nullable = null;
			}
			else
			{
				List<ICustomItem> customItems = observableCollections.ToList<ICustomItem>();
				if (customItems == null)
				{
					nullable = null;
				}
				else
				{
					IEnumerable<int> nums = 
						from x in customItems
						select x.SelectValue;
					if (nums == null)
					{
						nullable = null;
					}
					else
					{
						// SelectedIndex must lie inside the current list; ElementAt throws
						// ArgumentOutOfRangeException otherwise.
						nullable = new int?(nums.ElementAt<int>(this.SelectedIndex));
					}
				}
			}
			value = nullable.GetValueOrDefault();
			if (this._minSnmpVersion.MomText != value.ToString())
			{
				this._minSnmpVersion.SetCommandValue(value.ToString());
			}
		}
	}
}

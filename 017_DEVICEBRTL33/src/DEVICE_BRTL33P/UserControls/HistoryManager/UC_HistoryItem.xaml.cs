/*
 * A WPF control for one history entry that holds four string dependency properties, a variable's
 * ID, name and value plus a user name, which callers can set or bind; each reads back as an empty
 * string until set.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTL33P.UserControls.HistoryManager
{
    /// <summary>
    /// Логика взаимодействия для UC_HistoryItem.xaml
    /// </summary>
    public partial class UC_HistoryItem : UserControl
    {
        /// <summary>
        /// The registered name must match the wrapper property's name for XAML binding to find it.
        /// </summary>
        public static readonly DependencyProperty VariableIDProperty = DependencyProperty.Register("VariableID", typeof(string), typeof(UC_HistoryItem), new PropertyMetadata(""));
        public static readonly DependencyProperty VariableNameProperty = DependencyProperty.Register("VariableName", typeof(string), typeof(UC_HistoryItem), new PropertyMetadata(""));
        public static readonly DependencyProperty VariableValueProperty = DependencyProperty.Register("VariableValue", typeof(string), typeof(UC_HistoryItem), new PropertyMetadata(""));
        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register("UserName", typeof(string), typeof(UC_HistoryItem), new PropertyMetadata(""));

        /// <summary>
        /// InitializeComponent loads the control's markup and must run before its named elements
        /// are used.
        /// </summary>
        public UC_HistoryItem()
        {
            InitializeComponent();
        }

        public string VariableID
        {
            // Bindings and styles call GetValue and SetValue directly, so logic added to these
            // wrappers would be bypassed.
            get { return (string)GetValue(VariableIDProperty); }
            set { SetValue(VariableIDProperty, value); }
        }

        public string VariableName
        {
            get { return (string)GetValue(VariableNameProperty); }
            set { SetValue(VariableNameProperty, value); }
        }
        public string VariableValue
        {
            get { return (string)GetValue(VariableValueProperty); }
            set { SetValue(VariableValueProperty, value); }
        }
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }
    }
}

/*
 * A modal WPF question dialog whose question text, labels and icon value are dependency
 * properties, with the window itself as the binding source. A caller sets those properties, opens
 * the window with ShowDialog, and after it returns reads DoFullScreenshot and DoScreenshot to
 * learn whether Yes or No was pressed. Setting DialogResult in a click handler is what closes the
 * window and ends ShowDialog.
 */
using System.Windows;

namespace SmallUCLibrary
{
    // Defines the types of icons that can be shown on the dialog
    public enum IconTypes { Check_Green, Check_Blue, Exclamation_Blue }

    public partial class MessageBoxYesNoCancel : Window
    {
        // Define dependency properties for the dialog
        public static readonly DependencyProperty DCProperty =
            DependencyProperty.Register
                ("DC", typeof(IconTypes), typeof(MessageBoxYesNoCancel), new PropertyMetadata(IconTypes.Exclamation_Blue));

        /// <summary>
        /// An unset dialog shows an empty question, the Exclamation_Blue icon value registered
        /// above, and the labels Yes, No and Cancel.
        /// </summary>
        public static readonly DependencyProperty QuestionProperty =
            DependencyProperty.Register
                ("Question", typeof(string), typeof(MessageBoxYesNoCancel), new PropertyMetadata(""));

        public static readonly DependencyProperty YesLabelProperty =
            DependencyProperty.Register
                ("YesLabel", typeof(string), typeof(MessageBoxYesNoCancel), new PropertyMetadata("Yes"));

        public static readonly DependencyProperty NoLabelProperty =
            DependencyProperty.Register
                ("NoLabel", typeof(string), typeof(MessageBoxYesNoCancel), new PropertyMetadata("No"));

        public static readonly DependencyProperty CancelLabelProperty =
            DependencyProperty.Register
                ("CancelLabel", typeof(string), typeof(MessageBoxYesNoCancel), new PropertyMetadata("Cancel"));

        /// <summary>
        /// Both result flags start false, so if neither is true after ShowDialog, the window closed
        /// without running the Yes or No handler.
        /// </summary>
        public static readonly DependencyProperty DoFullScreenshotProperty =
            DependencyProperty.Register
                ("DoFullScreenshot", typeof(bool), typeof(MessageBoxYesNoCancel), new PropertyMetadata(false));

        public static readonly DependencyProperty DoScreenshotProperty =
            DependencyProperty.Register
                ("DoScreenshot", typeof(bool), typeof(MessageBoxYesNoCancel), new PropertyMetadata(false));

        // Constructor for the dialog
        public MessageBoxYesNoCancel()
        {
            InitializeComponent();

            // Set the DataContext of the dialog to itself so the bindings can find the dependency properties
            this.DataContext = this;
        }

        // Handles the Yes button click event
        private void btnDialogYES_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return this value. The window object stays alive, so the flag set next
            // can still be read afterwards.
            this.DialogResult = true;
            this.DoFullScreenshot = true;
        }

        // Handles the No button click event
        private void btnDialogNO_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true here as well, so ShowDialog returns true for both Yes and No.
            // Only DoFullScreenshot versus DoScreenshot tells the caller which one was chosen.
            this.DialogResult = true;
            this.DoScreenshot = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {

        }

        // Properties for the dependency properties
        public IconTypes DC
        {
            // Each wrapper only forwards to GetValue and SetValue, so code, bindings and styles
            // all read and write the same dependency property store.
            get { return (IconTypes)GetValue(DCProperty); }
            set { SetValue(DCProperty, value); }
        }

        public string Question
        {
            get { return (string)GetValue(QuestionProperty); }
            set { SetValue(QuestionProperty, value); }
        }

        public string YesLabel
        {
            get { return (string)GetValue(YesLabelProperty); }
            set { SetValue(YesLabelProperty, value); }
        }

        public string NoLabel
        {
            get { return (string)GetValue(NoLabelProperty); }
            set { SetValue(NoLabelProperty, value); }
        }

        public string CancelLabel
        {
            get { return (string)GetValue(CancelLabelProperty); }
            set { SetValue(CancelLabelProperty, value); }
        }

        public bool DoFullScreenshot
        {
            get { return (bool)GetValue(DoFullScreenshotProperty); }
            set { SetValue(DoFullScreenshotProperty, value); }
        }
        public bool DoScreenshot
        {
            get { return (bool)GetValue(DoScreenshotProperty); }
            set { SetValue(DoScreenshotProperty, value); }
        }
    }
}

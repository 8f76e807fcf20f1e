/*
 * Shows a setup form where the user picks a template entry and a privilege level, enters a user
 * name and three auth and three priv secrets, and raises an event with these values when Apply is
 * clicked. Values come in through dependency properties, most of them two-way by default, and
 * through PasswordBox and TextBox controls declared in the XAML. On Loaded the control walks its
 * visual tree and re-applies any validation errors already recorded. A checkbox handler and a
 * lost-focus handler copy secrets between the password boxes and the text boxes; SetupWizzardArgs
 * holds the values read at click time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace WindowUCLibrary
{
    public partial class UC_FirstTimeSetupWizzard : UserControl
    {
        public UC_FirstTimeSetupWizzard()
        {
            InitializeComponent();
            // The handler is attached to Loaded rather than run here because the visual children
            // that ReMarkInvalid walks do not exist yet while the constructor runs.
            Loaded += UC_FirstTimeSetupWizzard_Loaded;
        }

        private void UC_FirstTimeSetupWizzard_Loaded(object sender, RoutedEventArgs e)
        {
            // Starting at this control covers the whole visual subtree, so errors recorded before
            // the form was shown are applied again once it is on screen.
            ReMarkInvalid(this);
        }



        /// <summary>
        /// Walks the tree depth-first. For each element that has errors, it clears every error and
        /// marks the same error again on its binding, then it handles each visual child the same
        /// way. For example, a TextBox with one error gets one ClearInvalid/MarkInvalid pair before
        /// its children are visited. Being static, it can be called on any subtree.
        /// </summary>
        public static void ReMarkInvalid(DependencyObject obj)
        {
            if (Validation.GetHasError(obj))
            {
                // The errors are copied into a list because ClearInvalid changes the live
                // collection that GetErrors returns; looping over that collection directly would
                // modify it during the loop.
                List<ValidationError> errors = new List<ValidationError>(Validation.GetErrors(obj));

                //clear and mark invalid once again
                foreach (ValidationError error in errors)
                {
                    // The cast requires BindingInError to be a BindingExpressionBase; any other
                    // object throws InvalidCastException here.
                    Validation.ClearInvalid((System.Windows.Data.BindingExpressionBase)error.BindingInError);
                    Validation.MarkInvalid((System.Windows.Data.BindingExpressionBase)error.BindingInError, error);
                }
            }

            //Recursive
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                ReMarkInvalid(VisualTreeHelper.GetChild(obj, i));
            }
        }


        /// <summary>
        /// Null by default and not two-way, so the list of template entries flows only from the
        /// binding source into the control.
        /// </summary>
        public static readonly DependencyProperty TemplateUserCollectionProperty =
                  DependencyProperty.Register("TemplateUserCollection", typeof(IList), typeof(UC_FirstTimeSetupWizzard),
                                              new FrameworkPropertyMetadata(null));

        public IList TemplateUserCollection
        {
            get { return (IList)GetValue(TemplateUserCollectionProperty); }
            set { SetValue(TemplateUserCollectionProperty, value); }
        }

        /// <summary>
        /// BindsTwoWayByDefault lets a selection made in the view flow back to the bound source
        /// without setting Mode on the binding; the same holds for the index and privilege
        /// properties below.
        /// </summary>
        public static readonly DependencyProperty SelectedTemplateUserProperty =
                  DependencyProperty.Register("SelectedTemplateUser", typeof(Object), typeof(UC_FirstTimeSetupWizzard),
                                              new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Object SelectedTemplateUser
        {
            get { return (Object)GetValue(SelectedTemplateUserProperty); }
            set { SetValue(SelectedTemplateUserProperty, value); }
        }


        public static readonly DependencyProperty SelectedTemplateIndexProperty =
                  DependencyProperty.Register("SelectedTemplateIndex", typeof(int), typeof(UC_FirstTimeSetupWizzard),
                                              new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int SelectedTemplateIndex
        {
            get { return (int)GetValue(SelectedTemplateIndexProperty); }
            set { SetValue(SelectedTemplateIndexProperty, value); }
        }


        /// <summary>
        /// The string "XXX" is the default until a binding supplies a value; the six key properties
        /// below use the same default.
        /// </summary>
        public static readonly DependencyProperty NewUserNameProperty =
                  DependencyProperty.Register("NewUserName", typeof(String), typeof(UC_FirstTimeSetupWizzard),
                    new FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        public String NewUserName
        {
            get { return (String)GetValue(NewUserNameProperty); }
            set { SetValue(NewUserNameProperty, value); }
        }


        /// <summary>
        /// ApplyButton_Click reads the PasswordBoxes, not this property or the other five key
        /// properties, so values set here reach the event only if the XAML links them to those
        /// boxes.
        /// </summary>
        public static readonly DependencyProperty OldAuthKeyProperty =
                  DependencyProperty.Register("OldAuthKey", typeof(String), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public String OldAuthKey
        {
            get { return (String)GetValue(OldAuthKeyProperty); }
            set { SetValue(OldAuthKeyProperty, value); }
        }



        public static readonly DependencyProperty AuthKeyProperty =
                  DependencyProperty.Register("AuthKey", typeof(String), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public String AuthKey
        {
            get { return (String)GetValue(AuthKeyProperty); }
            set { SetValue(AuthKeyProperty, value); }
        }


        public static readonly DependencyProperty ConfAuthKeyProperty =
                  DependencyProperty.Register("ConfAuthKey", typeof(String), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public String ConfAuthKey
        {
            get { return (String)GetValue(ConfAuthKeyProperty); }
            set { SetValue(ConfAuthKeyProperty, value); }
        }


        public static readonly DependencyProperty OldPrivKeyProperty =
                  DependencyProperty.Register("OldPrivKey", typeof(String), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public String OldPrivKey
        {
            get { return (String)GetValue(OldPrivKeyProperty); }
            set { SetValue(OldPrivKeyProperty, value); }
        }


        public static readonly DependencyProperty PrivKeyProperty =
                  DependencyProperty.Register("PrivKey", typeof(String), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public String PrivKey
        {
            get { return (String)GetValue(PrivKeyProperty); }
            set { SetValue(PrivKeyProperty, value); }
        }


        public static readonly DependencyProperty ConfPrivKeyProperty =
                  DependencyProperty.Register("ConfPrivKey", typeof(String), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public String ConfPrivKey
        {
            get { return (String)GetValue(ConfPrivKeyProperty); }
            set { SetValue(ConfPrivKeyProperty, value); }
        }




        /// <summary>
        /// Plain PropertyMetadata means one-way binding by default and null until set.
        /// </summary>
        public static readonly DependencyProperty PrivLevelCollectionProperty =
                  DependencyProperty.Register("PrivLevelCollection", typeof(IList), typeof(UC_FirstTimeSetupWizzard), new
                    PropertyMetadata(null));

        public IList PrivLevelCollection
        {
            get { return (IList)GetValue(PrivLevelCollectionProperty); }
            set { SetValue(PrivLevelCollectionProperty, value); }
        }


        public static readonly DependencyProperty SelectedPrivLevelIndexProperty =
                  DependencyProperty.Register("SelectedPrivLevelIndex", typeof(int), typeof(UC_FirstTimeSetupWizzard), new
                    FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int SelectedPrivLevelIndex
        {
            get { return (int)GetValue(SelectedPrivLevelIndexProperty); }
            set { SetValue(SelectedPrivLevelIndexProperty, value); }
        }



        public static readonly DependencyProperty SelectedPrivLevelProperty =
                  DependencyProperty.Register("SelectedPrivLevel", typeof(Object), typeof(UC_FirstTimeSetupWizzard),
                                              new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Object SelectedPrivLevel
        {
            get { return (Object)GetValue(SelectedPrivLevelProperty); }
            set { SetValue(SelectedPrivLevelProperty, value); }
        }




        /// <summary>
        /// Copies each PasswordBox into its matching text box so the secrets can be shown as plain
        /// text. This runs only on Checked, so later edits stay in the text boxes until
        /// TB_LostFocus copies them back.
        /// </summary>
        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            authTB.Text = authAnswer.Password;
            authTB2.Text = authAnswer2.Password;
            authTB3.Text = authAnswer3.Password;

            privTB.Text = privAnswer.Password;
            privTB2.Text = privAnswer2.Password;
            privTB3.Text = privAnswer3.Password;
        }


        /// <summary>
        /// Copies in the reverse direction and writes all six password boxes whenever this handler
        /// fires, using the current text box contents even when they are empty. This keeps the
        /// PasswordBoxes in line with the text boxes, because Apply reads the PasswordBoxes.
        /// </summary>
        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
            authAnswer.Password = authTB.Text;
            authAnswer2.Password = authTB2.Text;
            authAnswer3.Password = authTB3.Text;

            privAnswer.Password = privTB.Text;
            privAnswer2.Password = privTB2.Text;
            privAnswer3.Password = privTB3.Text;
        }



        /// <summary>
        /// Raised with the clicked button as sender, not this control.
        /// </summary>
        public event EventHandler<SetupWizzardArgs> OnApplyButtonClick;

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // The argument order maps authAnswer, authAnswer2 and authAnswer3 to oldAuthKey,
            // authKey and confAuthKey, and the priv boxes the same way. Every value is read at the
            // moment of the click, and nothing is raised when no handler is subscribed.
            OnApplyButtonClick?.Invoke(sender, new SetupWizzardArgs(SelectedTemplateUser, SelectedTemplateIndex, NewUserName, authAnswer.Password, authAnswer2.Password, authAnswer3.Password,
                                                privAnswer.Password, privAnswer2.Password, privAnswer3.Password, SelectedPrivLevel, SelectedPrivLevelIndex));
        }


    }




    /// <summary>
    /// Holds the values read at click time in settable properties, in the same order as the
    /// constructor parameters.
    /// </summary>
    public class SetupWizzardArgs : EventArgs
    {
        public SetupWizzardArgs(Object selectedTemplate, int selectedTemplateIndex, String userName, String oldAuthKey, String authKey,
            String confAuthKey, String oldPrivKey, String privKey, String confPrivKey, Object selectedPrivLevel, int selectedPrivLevelIndex)
        {
            SelectedTemplate = selectedTemplate;
            SelectedTemplateIndex = selectedTemplateIndex;
            UserName = userName;
            OldAuthKey = oldAuthKey;
            AuthKey = authKey;
            ConfAuthKey = confAuthKey;
            OldPrivKey = oldPrivKey;
            PrivKey = privKey;
            ConfPrivKey = confPrivKey;
            SelectedPrivLevel = selectedPrivLevel;
            SelectedPrivLevelIndex = selectedPrivLevelIndex;
        }

        public Object SelectedTemplate { get; set; }
        public int SelectedTemplateIndex { get; set; }
        public String UserName { get; set; }
        public String OldAuthKey { get; set; }
        public String AuthKey { get; set; }
        public String ConfAuthKey { get; set; }
        public String OldPrivKey { get; set; }
        public String PrivKey { get; set; }
        public String ConfPrivKey { get; set; }
        public Object SelectedPrivLevel { get; set; }
        public int SelectedPrivLevelIndex { get; set; }
    }



    /// <summary>
    /// Ignores value, parameter and culture, so every input, including false or null, yields
    /// Visible. ConvertBack throws, which limits this converter to one-way bindings.
    /// </summary>
    public class BoolToVis : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Visibility.Visible;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

}

/*
 * Defines a WPF user control with sixteen channel selectors and a band area, and turns a channel
 * choice into one of sixteen public events. Each channel has four dependency properties (content,
 * visibility, checked flag, background) that a host or the markup can set or bind; each starts
 * from the default registered below. When a host changes SelectedChannel, its change callback runs
 * OnChannelSelect. OnChannelSelect checks the matching radio button and then calls that channel's
 * private click handler. Each click handler copies its event delegate and invokes it only if it
 * has subscribers. The class keeps no ordinary fields: every value lives in the dependency
 * property system.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Interaction logic for UC_Channels.xaml
    /// </summary>
    public partial class UC_Channels : UserControl
    {
        /// <summary>
        /// Loads the control's markup; the named radio buttons that OnChannelSelect uses, such as
        /// FirstChannelRB, exist only after this runs.
        /// </summary>
        public UC_Channels()
        {
            // Without this call the radio button fields stay null, and the first change of
            // SelectedChannel would fail inside OnChannelSelect when it sets IsChecked.
            InitializeComponent();
        }

        #region SelectedChannel
        //*****************************************************************
        // Dependency property for selected channel
        //*****************************************************************
        public static readonly DependencyProperty SelectedChannelProperty = DependencyProperty.Register("SelectedChannel",
                typeof(int), typeof(UC_Channels), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback((o, e) => ((UC_Channels)o).OnChannelSelect())));

        /// <summary>
        /// Channel numbers start at 1, and the registered default is 1. WPF runs the change
        /// callback only when the stored value actually changes. Neither the initial default nor
        /// assigning the current value again (for example 5 when it is already 5) calls
        /// OnChannelSelect or raises an event. Because the metadata is marked AffectsRender, each
        /// real change also invalidates the control's rendering.
        /// </summary>
        public int SelectedChannel
        {
            // GetValue returns object. The property is registered as int with an int default, so
            // the unboxing cast reads an int.
            get { return (int)GetValue(SelectedChannelProperty); }
            // XAML and bindings call SetValue on the property system directly and bypass this
            // wrapper. Code added to this setter would not run for them, so put reactions to a
            // change in OnChannelSelect instead.
            set { SetValue(SelectedChannelProperty, value); }
        }

        /// <summary>
        /// Runs from the SelectedChannel callback after the new value is stored, so SelectedChannel
        /// already returns the new number here. It is public, so a host can also call it directly
        /// to repeat the selection and raise the event again when the value has not changed.
        /// </summary>
        public void OnChannelSelect()
        {
            // Maps the channel number to a radio button and a handler. Values outside 1 to 16,
            // such as 0, -3 or 17, fall to the default case: no button is checked and no event is
            // raised.
            switch (SelectedChannel)
            {
                // Channel 1 is also the registered default, so this case runs only when the value
                // changes back to 1 from another number, or when OnChannelSelect is called
                // directly.
                case 1:
                    // Setting IsChecked in code checks the button and, in WPF, clears other radio
                    // buttons in the same group. It does not raise the button's Click event, which
                    // is why the next line calls the handler by hand. The button is checked first,
                    // so subscribers already see it checked.
                    FirstChannelRB.IsChecked = true;
                    // The sender passed here is this control rather than the radio button, and the
                    // RoutedEventArgs is a new, empty instance. Subscribers receive these two
                    // objects as they are.
                    ChannelOne_Click(this, new RoutedEventArgs());
                    break;
                // Channel 2 follows the same order: check SecondChannelRB, then raise CHTwoClick
                // through ChannelTwo_Click.
                case 2:
                    SecondChannelRB.IsChecked = true;
                    ChannelTwo_Click(this, new RoutedEventArgs());
                    break;
                // Channel 3: checks ThirdChannelRB, then ChannelThree_Click raises CHThreeClick.
                case 3:
                    ThirdChannelRB.IsChecked = true;
                    ChannelThree_Click(this, new RoutedEventArgs());
                    break;
                // Channel 4: checks FourthChannelRB, then ChannelFour_Click raises CHFourClick.
                case 4:
                    FourthChannelRB.IsChecked = true;
                    ChannelFour_Click(this, new RoutedEventArgs());
                    break;
                // Channel 5: checks FifthChannelRB, then ChannelFive_Click raises CHFiveClick.
                case 5:
                    FifthChannelRB.IsChecked = true;
                    ChannelFive_Click(this, new RoutedEventArgs());
                    break;
                // Channel 6: checks SixthChannelRB, then ChannelSix_Click raises CHSixClick.
                case 6:
                    SixthChannelRB.IsChecked = true;
                    ChannelSix_Click(this, new RoutedEventArgs());
                    break;
                // Channel 7: checks SeventhChannelRB, then ChannelSeven_Click raises CHSevenClick.
                case 7:
                    SeventhChannelRB.IsChecked = true;
                    ChannelSeven_Click(this, new RoutedEventArgs());
                    break;
                // Channel 8: checks EighthChannelRB, then ChannelEight_Click raises CHEightClick.
                case 8:
                    EighthChannelRB.IsChecked = true;
                    ChannelEight_Click(this, new RoutedEventArgs());
                    break;
                // Channel 9: checks NinthChannelRB, then ChannelNine_Click raises CHNineClick.
                case 9:
                    NinthChannelRB.IsChecked = true;
                    ChannelNine_Click(this, new RoutedEventArgs());
                    break;
                // Channel 10: checks TenthChannelRB, then ChannelTen_Click raises CHTenClick.
                case 10:
                    TenthChannelRB.IsChecked = true;
                    ChannelTen_Click(this, new RoutedEventArgs());
                    break;
                // Channel 11: checks EleventhChannelRB, then ChannelEleven_Click raises
                // CHElevenClick.
                case 11:
                    EleventhChannelRB.IsChecked = true;
                    ChannelEleven_Click(this, new RoutedEventArgs());
                    break;
                // Channel 12: checks TwelfthChannelRB, then the handler spelled ChannelTwelf_Click
                // raises the event named CHTwelveClick. The three names differ, so search for each
                // spelling when changing this channel.
                case 12:
                    TwelfthChannelRB.IsChecked = true;
                    ChannelTwelf_Click(this, new RoutedEventArgs());
                    break;
                // Channel 13: checks ThirteenthChannelRB, then ChannelThirteen_Click raises
                // CHThirteenClick.
                case 13:
                    ThirteenthChannelRB.IsChecked = true;
                    ChannelThirteen_Click(this, new RoutedEventArgs());
                    break;
                // Channel 14: checks FourteenthChannelRB, then ChannelFourteen_Click raises
                // CHFourteenClick.
                case 14:
                    FourteenthChannelRB.IsChecked = true;
                    ChannelFourteen_Click(this, new RoutedEventArgs());
                    break;
                // Channel 15: checks FifteenthChannelRB, then ChannelFifteen_Click raises
                // CHFifteenClick.
                case 15:
                    FifteenthChannelRB.IsChecked = true;
                    ChannelFifteen_Click(this, new RoutedEventArgs());
                    break;
                // Channel 16 is the highest number handled. Adding a seventeenth channel would
                // need a new case, a radio button, a handler, an event and its four properties.
                case 16:
                    SixteenthChannelRB.IsChecked = true;
                    ChannelSixteen_Click(this, new RoutedEventArgs());
                    break;
                // Out-of-range numbers end here silently. SelectedChannel still holds the value,
                // so reading it back gives the number even though nothing was selected.
                default:
                    break;
            }
        }
        #endregion

        #region Band Visibility
        //*****************************************************************
        // Dependency property for Band Visibility
        //*****************************************************************
        public static readonly DependencyProperty BandVisibilityProperty = DependencyProperty.Register("BandVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// Defaults to Hidden, not Collapsed. If this is used as an element's Visibility, Hidden
        /// keeps the element's layout space while Collapsed would give it up. This class never
        /// reads or changes the value; a host sets it.
        /// </summary>
        public Visibility BandVisibility
        {
            // The cast to Visibility matches the registered type, so the stored value is always
            // one of the enum's values.
            get { return (Visibility)GetValue(BandVisibilityProperty); }
            set { SetValue(BandVisibilityProperty, value); }
        }
        #endregion

        #region Band Background
        //*****************************************************************
        // Dependency property for Band Background Color
        //*****************************************************************
        public static readonly DependencyProperty BandBackgroundProperty = DependencyProperty.Register("BandBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// Typed Object with a Brushes.Gray default, so it accepts a Brush or any other value
        /// without checking or conversion in this class. The per-channel backgrounds below default
        /// to the string "LightGray" rather than to a Brush object.
        /// </summary>
        public Object BandBackground
        {
            // Returns the stored object as is; callers that need a Brush must cast it themselves
            // and handle other types.
            get { return GetValue(BandBackgroundProperty); }
            set { SetValue(BandBackgroundProperty, value); }
        }
        #endregion

        #region First Channel
        //*****************************************************************
        // Dependency property for First Channel Content
        //*****************************************************************
        public static readonly DependencyProperty FirstChannelContentProperty = DependencyProperty.Register("FirstChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("1"));

        /// <summary>
        /// Label content for channel 1, defaulting to the string "1". Typed Object, so a host may
        /// supply text, a number or any other content; this class never reads it.
        /// </summary>
        public Object FirstChannelContent
        {
            // Returns whatever was last set, or "1" when nothing was set.
            get { return GetValue(FirstChannelContentProperty); }
            set { SetValue(FirstChannelContentProperty, value); }
        }
        //*****************************************************************
        // Dependency property for First Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty FirstChannelVisibilityProperty = DependencyProperty.Register("FirstChannelVisibility", typeof(Visibility), typeof(UC_Channels),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Defaults to Visible. Hiding a channel through this property does not stop
        /// OnChannelSelect from checking its radio button or raising CHOneClick, because the switch
        /// never looks at visibility.
        /// </summary>
        public Visibility FirstChannelVisibility
        {
            // Reads the value through the property system, so a value set by a binding, a style or
            // a local assignment is all read the same way.
            get { return (Visibility)GetValue(FirstChannelVisibilityProperty); }
            set { SetValue(FirstChannelVisibilityProperty, value); }
        }
        //*****************************************************************
        // Dependency property for First Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty FirstChannelIsCheckedProperty = DependencyProperty.Register("FirstChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(true));

        /// <summary>
        /// This is the only IsChecked property that defaults to true, which matches
        /// SelectedChannel's default of 1. OnChannelSelect sets FirstChannelRB.IsChecked directly
        /// and never writes this property, so this class does not keep the two in step.
        /// </summary>
        public bool FirstChannelIsChecked
        {
            // The cast to bool matches the registered type and default, so a stored value is never
            // null.
            get { return (bool)GetValue(FirstChannelIsCheckedProperty); }
            set { SetValue(FirstChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for First Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty FirstChannelBackgroundProperty = DependencyProperty.Register("FirstChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Defaults to the string "LightGray", not a Brush. Because the type is Object, either form
        /// is stored unchanged, and this class neither converts nor validates it.
        /// </summary>
        public Object FirstChannelBackground
        {
            // Any object is accepted here, including null; no callback runs when it changes.
            get { return GetValue(FirstChannelBackgroundProperty); }
            set { SetValue(FirstChannelBackgroundProperty, value); }
        }
        #endregion

        #region Second Channel
        //*****************************************************************
        // Dependency property for Second Channel Value
        //*****************************************************************
        public static readonly DependencyProperty SecondChannelContentProperty = DependencyProperty.Register("SecondChannelContent", typeof(Object), typeof(UC_Channels),
             new PropertyMetadata("2"));

        /// <summary>
        /// Label content for channel 2, defaulting to "2". Like the other content properties,
        /// OnChannelSelect never reads it.
        /// </summary>
        public Object SecondChannelContent
        {
            get { return GetValue(SecondChannelContentProperty); }
            set { SetValue(SecondChannelContentProperty, value); }
        }
        //*****************************************************************
        // Dependency property for Second Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty SecondChannelVisibilityProperty = DependencyProperty.Register("SecondChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; changing it has no effect on whether SelectedChannel = 2 raises
        /// CHTwoClick.
        /// </summary>
        public Visibility SecondChannelVisibility
        {
            get { return (Visibility)GetValue(SecondChannelVisibilityProperty); }
            set { SetValue(SecondChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Second Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty SecondChannelIsCheckedProperty = DependencyProperty.Register("SecondChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false, as do channels 2 through 16. Only channel 1 starts as true.
        /// </summary>
        public bool SecondChannelIsChecked
        {
            get { return (bool)GetValue(SecondChannelIsCheckedProperty); }
            set { SetValue(SecondChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Second Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty SecondChannelBackgroundProperty = DependencyProperty.Register("SecondChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// String default "LightGray", stored as Object without conversion.
        /// </summary>
        public Object SecondChannelBackground
        {
            get { return GetValue(SecondChannelBackgroundProperty); }
            set { SetValue(SecondChannelBackgroundProperty, value); }
        }
        #endregion

        #region Third Channel
        //*****************************************************************
        // Dependency property for Third Channel Content
        //*****************************************************************
        public static readonly DependencyProperty ThirdChannelContentProperty = DependencyProperty.Register("ThirdChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("3"));

        /// <summary>
        /// Label content for channel 3, defaulting to "3".
        /// </summary>
        public Object ThirdChannelContent
        {
            get { return GetValue(ThirdChannelContentProperty); }
            set { SetValue(ThirdChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Third Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty ThirdChannelVisibilityProperty = DependencyProperty.Register("ThirdChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; independent of whether channel 3 can be selected.
        /// </summary>
        public Visibility ThirdChannelVisibility
        {
            get { return (Visibility)GetValue(ThirdChannelVisibilityProperty); }
            set { SetValue(ThirdChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Third Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty ThirdChannelIsCheckedProperty = DependencyProperty.Register("ThirdChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false. OnChannelSelect sets ThirdChannelRB.IsChecked instead of this
        /// property.
        /// </summary>
        public bool ThirdChannelIsChecked
        {
            get { return (bool)GetValue(ThirdChannelIsCheckedProperty); }
            set { SetValue(ThirdChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Third Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty ThirdChannelBackgroundProperty = DependencyProperty.Register("ThirdChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 3, default "LightGray", typed Object.
        /// </summary>
        public Object ThirdChannelBackground
        {
            get { return GetValue(ThirdChannelBackgroundProperty); }
            set { SetValue(ThirdChannelBackgroundProperty, value); }
        }
        #endregion

        #region Fourth Channel
        //*****************************************************************
        // Dependency property for Fourth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty FourthChannelContentProperty = DependencyProperty.Register("FourthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("4"));

        /// <summary>
        /// Label content for channel 4, defaulting to "4".
        /// </summary>
        public Object FourthChannelContent
        {
            get { return GetValue(FourthChannelContentProperty); }
            set { SetValue(FourthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fourth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty FourthChannelVisibilityProperty = DependencyProperty.Register("FourthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; OnChannelSelect ignores it when channel 4 is chosen.
        /// </summary>
        public Visibility FourthChannelVisibility
        {
            get { return (Visibility)GetValue(FourthChannelVisibilityProperty); }
            set { SetValue(FourthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fourth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty FourthChannelIsCheckedProperty = DependencyProperty.Register("FourthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false, and this class does not update it when FourthChannelRB is checked.
        /// </summary>
        public bool FourthChannelIsChecked
        {
            get { return (bool)GetValue(FourthChannelIsCheckedProperty); }
            set { SetValue(FourthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fourth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty FourthChannelBackgroundProperty = DependencyProperty.Register("FourthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 4, default "LightGray", accepted as any object.
        /// </summary>
        public Object FourthChannelBackground
        {
            get { return GetValue(FourthChannelBackgroundProperty); }
            set { SetValue(FourthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Fifth Channel
        //*****************************************************************
        // Dependency property for Fifth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty FifthChannelContentProperty = DependencyProperty.Register("FifthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("5"));

        /// <summary>
        /// Label content for channel 5, defaulting to "5".
        /// </summary>
        public Object FifthChannelContent
        {
            get { return GetValue(FifthChannelContentProperty); }
            set { SetValue(FifthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fifth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty FifthChannelVisibilityProperty = DependencyProperty.Register("FifthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; a hidden channel 5 can still be selected through SelectedChannel.
        /// </summary>
        public Visibility FifthChannelVisibility
        {
            get { return (Visibility)GetValue(FifthChannelVisibilityProperty); }
            set { SetValue(FifthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fifth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty FifthChannelIsCheckedProperty = DependencyProperty.Register("FifthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false and stays independent of FifthChannelRB.IsChecked in this class.
        /// </summary>
        public bool FifthChannelIsChecked
        {
            get { return (bool)GetValue(FifthChannelIsCheckedProperty); }
            set { SetValue(FifthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fifth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty FifthChannelBackgroundProperty = DependencyProperty.Register("FifthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 5, default "LightGray", typed Object.
        /// </summary>
        public Object FifthChannelBackground
        {
            get { return GetValue(FifthChannelBackgroundProperty); }
            set { SetValue(FifthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Sixth Channel
        //*****************************************************************
        // Dependency property for Sixth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty SixthChannelContentProperty = DependencyProperty.Register("SixthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("6"));

        /// <summary>
        /// Label content for channel 6, defaulting to "6".
        /// </summary>
        public Object SixthChannelContent
        {
            get { return GetValue(SixthChannelContentProperty); }
            set { SetValue(SixthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Sixth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty SixthChannelVisibilityProperty = DependencyProperty.Register("SixthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; has no effect on the switch in OnChannelSelect.
        /// </summary>
        public Visibility SixthChannelVisibility
        {
            get { return (Visibility)GetValue(SixthChannelVisibilityProperty); }
            set { SetValue(SixthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Sixth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty SixthChannelIsCheckedProperty = DependencyProperty.Register("SixthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; only a host or the markup changes it.
        /// </summary>
        public bool SixthChannelIsChecked
        {
            get { return (bool)GetValue(SixthChannelIsCheckedProperty); }
            set { SetValue(SixthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Sixth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty SixthChannelBackgroundProperty = DependencyProperty.Register("SixthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 6, default "LightGray", stored as given.
        /// </summary>
        public Object SixthChannelBackground
        {
            get { return GetValue(SixthChannelBackgroundProperty); }
            set { SetValue(SixthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Seventh Channel
        //*****************************************************************
        // Dependency property for Seventh Channel Content
        //*****************************************************************
        public static readonly DependencyProperty SeventhChannelContentProperty = DependencyProperty.Register("SeventhChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("7"));

        /// <summary>
        /// Label content for channel 7, defaulting to "7".
        /// </summary>
        public Object SeventhChannelContent
        {
            get { return GetValue(SeventhChannelContentProperty); }
            set { SetValue(SeventhChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Seventh Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty SeventhChannelVisibilityProperty = DependencyProperty.Register("SeventhChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; selection of channel 7 does not depend on it.
        /// </summary>
        public Visibility SeventhChannelVisibility
        {
            get { return (Visibility)GetValue(SeventhChannelVisibilityProperty); }
            set { SetValue(SeventhChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Seventh Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty SeventhChannelIsCheckedProperty = DependencyProperty.Register("SeventhChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; OnChannelSelect writes SeventhChannelRB.IsChecked instead.
        /// </summary>
        public bool SeventhChannelIsChecked
        {
            get { return (bool)GetValue(SeventhChannelIsCheckedProperty); }
            set { SetValue(SeventhChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Seventh Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty SeventhChannelBackgroundProperty = DependencyProperty.Register("SeventhChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 7, default "LightGray", typed Object.
        /// </summary>
        public Object SeventhChannelBackground
        {
            get { return GetValue(SeventhChannelBackgroundProperty); }
            set { SetValue(SeventhChannelBackgroundProperty, value); }
        }
        #endregion

        #region Eighth Channel
        //*****************************************************************
        // Dependency property for Eighth Channel Value
        //*****************************************************************
        public static readonly DependencyProperty EighthChannelContentProperty = DependencyProperty.Register("EighthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("8"));

        /// <summary>
        /// Label content for channel 8, defaulting to "8".
        /// </summary>
        public Object EighthChannelContent
        {
            get { return GetValue(EighthChannelContentProperty); }
            set { SetValue(EighthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Eighth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty EighthChannelVisibilityProperty = DependencyProperty.Register("EighthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; independent of SelectedChannel = 8.
        /// </summary>
        public Visibility EighthChannelVisibility
        {
            get { return (Visibility)GetValue(EighthChannelVisibilityProperty); }
            set { SetValue(EighthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Eighth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty EighthChannelIsCheckedProperty = DependencyProperty.Register("EighthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false and is never written by this class.
        /// </summary>
        public bool EighthChannelIsChecked
        {
            get { return (bool)GetValue(EighthChannelIsCheckedProperty); }
            set { SetValue(EighthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Eighth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty EighthChannelBackgroundProperty = DependencyProperty.Register("EighthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 8, default "LightGray", accepted without conversion.
        /// </summary>
        public Object EighthChannelBackground
        {
            get { return GetValue(EighthChannelBackgroundProperty); }
            set { SetValue(EighthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Ninth Channel
        //*****************************************************************
        // Dependency property for Ninth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty NinthChannelContentProperty = DependencyProperty.Register("NinthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("9"));

        /// <summary>
        /// Label content for channel 9, defaulting to "9".
        /// </summary>
        public Object NinthChannelContent
        {
            get { return GetValue(NinthChannelContentProperty); }
            set { SetValue(NinthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Ninth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty NinthChannelVisibilityProperty = DependencyProperty.Register("NinthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; OnChannelSelect still raises CHNineClick while it is hidden.
        /// </summary>
        public Visibility NinthChannelVisibility
        {
            get { return (Visibility)GetValue(NinthChannelVisibilityProperty); }
            set { SetValue(NinthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Ninth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty NinthChannelIsCheckedProperty = DependencyProperty.Register("NinthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; separate from NinthChannelRB.IsChecked here.
        /// </summary>
        public bool NinthChannelIsChecked
        {
            get { return (bool)GetValue(NinthChannelIsCheckedProperty); }
            set { SetValue(NinthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Ninth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty NinthChannelBackgroundProperty = DependencyProperty.Register("NinthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 9, default "LightGray", typed Object.
        /// </summary>
        public Object NinthChannelBackground
        {
            get { return GetValue(NinthChannelBackgroundProperty); }
            set { SetValue(NinthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Tenth Channel
        //*****************************************************************
        // Dependency property for Tenth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty TenthChannelContentProperty = DependencyProperty.Register("TenthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("10"));

        /// <summary>
        /// Label content for channel 10, defaulting to the two-character string "10".
        /// </summary>
        public Object TenthChannelContent
        {
            get { return GetValue(TenthChannelContentProperty); }
            set { SetValue(TenthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Tenth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty TenthChannelVisibilityProperty = DependencyProperty.Register("TenthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; does not gate selection of channel 10.
        /// </summary>
        public Visibility TenthChannelVisibility
        {
            get { return (Visibility)GetValue(TenthChannelVisibilityProperty); }
            set { SetValue(TenthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Tenth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty TenthChannelIsCheckedProperty = DependencyProperty.Register("TenthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; this class leaves it unchanged when channel 10 is selected.
        /// </summary>
        public bool TenthChannelIsChecked
        {
            get { return (bool)GetValue(TenthChannelIsCheckedProperty); }
            set { SetValue(TenthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Tenth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty TenthChannelBackgroundProperty = DependencyProperty.Register("TenthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 10, default "LightGray", stored as given.
        /// </summary>
        public Object TenthChannelBackground
        {
            get { return GetValue(TenthChannelBackgroundProperty); }
            set { SetValue(TenthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Eleventh Channel
        //*****************************************************************
        // Dependency property for Eleventh Channel Value
        //*****************************************************************
        public static readonly DependencyProperty EleventhChannelContentProperty = DependencyProperty.Register("EleventhChannelContent", typeof(Object), typeof(UC_Channels),
             new PropertyMetadata("11"));

        /// <summary>
        /// Label content for channel 11, defaulting to "11".
        /// </summary>
        public Object EleventhChannelContent
        {
            get { return GetValue(EleventhChannelContentProperty); }
            set { SetValue(EleventhChannelContentProperty, value); }
        }
        //*****************************************************************
        // Dependency property for Eleventh Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty EleventhChannelVisibilityProperty = DependencyProperty.Register("EleventhChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; OnChannelSelect ignores it.
        /// </summary>
        public Visibility EleventhChannelVisibility
        {
            get { return (Visibility)GetValue(EleventhChannelVisibilityProperty); }
            set { SetValue(EleventhChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Eleventh Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty EleventhChannelIsCheckedProperty = DependencyProperty.Register("EleventhChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; EleventhChannelRB is checked directly instead.
        /// </summary>
        public bool EleventhChannelIsChecked
        {
            get { return (bool)GetValue(EleventhChannelIsCheckedProperty); }
            set { SetValue(EleventhChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Eleventh Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty EleventhChannelBackgroundProperty = DependencyProperty.Register("EleventhChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 11, default "LightGray", typed Object.
        /// </summary>
        public Object EleventhChannelBackground
        {
            get { return GetValue(EleventhChannelBackgroundProperty); }
            set { SetValue(EleventhChannelBackgroundProperty, value); }
        }
        #endregion

        #region Twelfth Channel
        //*****************************************************************
        // Dependency property for Twelfth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty TwelfthChannelContentProperty = DependencyProperty.Register("TwelfthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("12"));

        /// <summary>
        /// Label content for channel 12, defaulting to "12". The property name uses the spelling
        /// Twelfth even though the handler is ChannelTwelf_Click.
        /// </summary>
        public Object TwelfthChannelContent
        {
            get { return GetValue(TwelfthChannelContentProperty); }
            set { SetValue(TwelfthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Twelfth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty TwelfthChannelVisibilityProperty = DependencyProperty.Register("TwelfthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; channel 12 can still be selected while hidden.
        /// </summary>
        public Visibility TwelfthChannelVisibility
        {
            get { return (Visibility)GetValue(TwelfthChannelVisibilityProperty); }
            set { SetValue(TwelfthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Twelfth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty TwelfthChannelIsCheckedProperty = DependencyProperty.Register("TwelfthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; never set by OnChannelSelect.
        /// </summary>
        public bool TwelfthChannelIsChecked
        {
            get { return (bool)GetValue(TwelfthChannelIsCheckedProperty); }
            set { SetValue(TwelfthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Twelfth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty TwelfthChannelBackgroundProperty = DependencyProperty.Register("TwelfthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 12, default "LightGray", accepted as any object.
        /// </summary>
        public Object TwelfthChannelBackground
        {
            get { return GetValue(TwelfthChannelBackgroundProperty); }
            set { SetValue(TwelfthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Thirteenth Channel
        //*****************************************************************
        // Dependency property for Thirteenth Channel Value
        //*****************************************************************
        public static readonly DependencyProperty ThirteenthChannelContentProperty = DependencyProperty.Register("ThirteenthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("13"));

        /// <summary>
        /// Label content for channel 13, defaulting to "13".
        /// </summary>
        public Object ThirteenthChannelContent
        {
            get { return GetValue(ThirteenthChannelContentProperty); }
            set { SetValue(ThirteenthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Thirteenth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty ThirteenthChannelVisibilityProperty = DependencyProperty.Register("ThirteenthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; has no effect on raising CHThirteenClick.
        /// </summary>
        public Visibility ThirteenthChannelVisibility
        {
            get { return (Visibility)GetValue(ThirteenthChannelVisibilityProperty); }
            set { SetValue(ThirteenthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Thirteenth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty ThirteenthChannelIsCheckedProperty = DependencyProperty.Register("ThirteenthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; kept apart from ThirteenthChannelRB.IsChecked in this class.
        /// </summary>
        public bool ThirteenthChannelIsChecked
        {
            get { return (bool)GetValue(ThirteenthChannelIsCheckedProperty); }
            set { SetValue(ThirteenthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Thirteenth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty ThirteenthChannelBackgroundProperty = DependencyProperty.Register("ThirteenthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 13, default "LightGray", typed Object.
        /// </summary>
        public Object ThirteenthChannelBackground
        {
            get { return GetValue(ThirteenthChannelBackgroundProperty); }
            set { SetValue(ThirteenthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Fourteenth Channel
        //*****************************************************************
        // Dependency property for Fourteenth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty FourteenthChannelContentProperty = DependencyProperty.Register("FourteenthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("14"));

        /// <summary>
        /// Label content for channel 14, defaulting to "14".
        /// </summary>
        public Object FourteenthChannelContent
        {
            get { return GetValue(FourteenthChannelContentProperty); }
            set { SetValue(FourteenthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fourteenth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty FourteenthChannelVisibilityProperty = DependencyProperty.Register("FourteenthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; independent of selection.
        /// </summary>
        public Visibility FourteenthChannelVisibility
        {
            get { return (Visibility)GetValue(FourteenthChannelVisibilityProperty); }
            set { SetValue(FourteenthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fourteenth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty FourteenthChannelIsCheckedProperty = DependencyProperty.Register("FourteenthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; this class does not write it.
        /// </summary>
        public bool FourteenthChannelIsChecked
        {
            get { return (bool)GetValue(FourteenthChannelIsCheckedProperty); }
            set { SetValue(FourteenthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fourteenth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty FourteenthChannelBackgroundProperty = DependencyProperty.Register("FourteenthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 14, default "LightGray", stored without conversion.
        /// </summary>
        public Object FourteenthChannelBackground
        {
            get { return GetValue(FourteenthChannelBackgroundProperty); }
            set { SetValue(FourteenthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Fifteenth Channel
        //*****************************************************************
        // Dependency property for Fifteenth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty FifteenthChannelContentProperty = DependencyProperty.Register("FifteenthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("15"));

        /// <summary>
        /// Label content for channel 15, defaulting to "15".
        /// </summary>
        public Object FifteenthChannelContent
        {
            get { return GetValue(FifteenthChannelContentProperty); }
            set { SetValue(FifteenthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fifteenth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty FifteenthChannelVisibilityProperty = DependencyProperty.Register("FifteenthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; OnChannelSelect does not check it.
        /// </summary>
        public Visibility FifteenthChannelVisibility
        {
            get { return (Visibility)GetValue(FifteenthChannelVisibilityProperty); }
            set { SetValue(FifteenthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fifteenth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty FifteenthChannelIsCheckedProperty = DependencyProperty.Register("FifteenthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false; FifteenthChannelRB.IsChecked is set directly instead.
        /// </summary>
        public bool FifteenthChannelIsChecked
        {
            get { return (bool)GetValue(FifteenthChannelIsCheckedProperty); }
            set { SetValue(FifteenthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Fifteenth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty FifteenthChannelBackgroundProperty = DependencyProperty.Register("FifteenthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 15, default "LightGray", typed Object.
        /// </summary>
        public Object FifteenthChannelBackground
        {
            get { return GetValue(FifteenthChannelBackgroundProperty); }
            set { SetValue(FifteenthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Sixteenth Channel
        //*****************************************************************
        // Dependency property for Sixteenth Channel Content
        //*****************************************************************
        public static readonly DependencyProperty SixteenthChannelContentProperty = DependencyProperty.Register("SixteenthChannelContent", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("16"));

        /// <summary>
        /// Label content for channel 16, the last channel, defaulting to "16".
        /// </summary>
        public Object SixteenthChannelContent
        {
            get { return GetValue(SixteenthChannelContentProperty); }
            set { SetValue(SixteenthChannelContentProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Sixteenth Channel Visibility
        //*****************************************************************
        public static readonly DependencyProperty SixteenthChannelVisibilityProperty = DependencyProperty.Register("SixteenthChannelVisibility", typeof(Visibility), typeof(UC_Channels),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Visible by default; channel 16 remains selectable through SelectedChannel while hidden.
        /// </summary>
        public Visibility SixteenthChannelVisibility
        {
            get { return (Visibility)GetValue(SixteenthChannelVisibilityProperty); }
            set { SetValue(SixteenthChannelVisibilityProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Sixteenth Channel IsChecked
        //*****************************************************************
        public static readonly DependencyProperty SixteenthChannelIsCheckedProperty = DependencyProperty.Register("SixteenthChannelIsChecked", typeof(bool), typeof(UC_Channels),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false, like every channel except the first.
        /// </summary>
        public bool SixteenthChannelIsChecked
        {
            get { return (bool)GetValue(SixteenthChannelIsCheckedProperty); }
            set { SetValue(SixteenthChannelIsCheckedProperty, value); }
        }

        //*****************************************************************
        // Dependency property for Sixteenth Channel Background Color
        //*****************************************************************
        public static readonly DependencyProperty SixteenthChannelBackgroundProperty = DependencyProperty.Register("SixteenthChannelBackground", typeof(Object), typeof(UC_Channels),
                new PropertyMetadata("LightGray"));

        /// <summary>
        /// Background for channel 16, default "LightGray", accepted as any object.
        /// </summary>
        public Object SixteenthChannelBackground
        {
            get { return GetValue(SixteenthChannelBackgroundProperty); }
            set { SetValue(SixteenthChannelBackgroundProperty, value); }
        }
        #endregion

        #region Channel Clicked Events
        /// <summary>
        /// Raised for channel 1. It is a plain EventHandler, so subscribers get EventArgs; the
        /// argument is really the RoutedEventArgs passed to ChannelOne_Click and can be cast back.
        /// </summary>
        public event System.EventHandler CHOneClick;
        /// <summary>
        /// Private, so outside code can only reach it by setting SelectedChannel to 1 from another
        /// value or by calling OnChannelSelect. It passes sender and e through unchanged.
        /// </summary>
        private void ChannelOne_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHOneClick;
            // Copying the delegate to a local before the null check means an unsubscribe between
            // the check and the call cannot make the call hit null. With no subscribers, nothing
            // happens.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 2 by ChannelTwo_Click, with the same argument pass-through as
        /// CHOneClick.
        /// </summary>
        public event System.EventHandler CHTwoClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 2 after SecondChannelRB has been checked.
        /// </summary>
        private void ChannelTwo_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHTwoClick;
            // Same local-copy pattern as channel 1; a missing subscriber means the event is
            // ignored.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 3 by ChannelThree_Click.
        /// </summary>
        public event System.EventHandler CHThreeClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 3 once ThirdChannelRB is checked.
        /// </summary>
        private void ChannelThree_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHThreeClick;
            // Calls subscribers only when the copied delegate is non-null.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 4 by ChannelFour_Click.
        /// </summary>
        public event System.EventHandler CHFourClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 4 with this control as sender.
        /// </summary>
        private void ChannelFour_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHFourClick;
            // No subscribers means no call and no error.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 5 by ChannelFive_Click.
        /// </summary>
        public event System.EventHandler CHFiveClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 5 after FifthChannelRB is checked.
        /// </summary>
        private void ChannelFive_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHFiveClick;
            // Same null-guarded call on the local copy.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 6 by ChannelSix_Click.
        /// </summary>
        public event System.EventHandler CHSixClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 6.
        /// </summary>
        private void ChannelSix_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHSixClick;
            // Subscribers run in the order they were added, on the calling thread.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 7 by ChannelSeven_Click.
        /// </summary>
        public event System.EventHandler CHSevenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 7 after SeventhChannelRB is checked.
        /// </summary>
        private void ChannelSeven_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHSevenClick;
            // Calls subscribers only when the local copy is non-null.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 8 by ChannelEight_Click.
        /// </summary>
        public event System.EventHandler CHEightClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 8.
        /// </summary>
        private void ChannelEight_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHEightClick;
            // Same null-guarded call as the other channels.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 9 by ChannelNine_Click.
        /// </summary>
        public event System.EventHandler CHNineClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 9 after NinthChannelRB is checked. It behaves exactly
        /// like the other handlers.
        /// </summary>
        private void ChannelNine_Click(object sender, RoutedEventArgs e)
        {
            // The local copy protects the null check below from a concurrent unsubscribe, as in
            // every handler here.
            System.EventHandler handler = CHNineClick;
            // No subscribers means the selection of channel 9 goes unreported.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 10 by ChannelTen_Click.
        /// </summary>
        public event System.EventHandler CHTenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 10.
        /// </summary>
        private void ChannelTen_Click(object sender, RoutedEventArgs e)
        {
            // Takes the same local snapshot of the delegate as the other handlers.
            System.EventHandler handler = CHTenClick;
            // Invokes the snapshot only when it has at least one subscriber.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 11 by ChannelEleven_Click.
        /// </summary>
        public event System.EventHandler CHElevenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 11 after EleventhChannelRB is checked.
        /// </summary>
        private void ChannelEleven_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHElevenClick;
            // Same null-guarded call on the local copy.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 12. It is named CHTwelveClick, while the handler that raises it is
        /// ChannelTwelf_Click and the radio button is TwelfthChannelRB.
        /// </summary>
        public event System.EventHandler CHTwelveClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 12; it raises CHTwelveClick.
        /// </summary>
        private void ChannelTwelf_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHTwelveClick;
            // Calls subscribers only when the copied delegate is non-null.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 13 by ChannelThirteen_Click.
        /// </summary>
        public event System.EventHandler CHThirteenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 13.
        /// </summary>
        private void ChannelThirteen_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHThirteenClick;
            // No subscribers means nothing is called.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 14 by ChannelFourteen_Click.
        /// </summary>
        public event System.EventHandler CHFourteenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 14 after FourteenthChannelRB is checked.
        /// </summary>
        private void ChannelFourteen_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHFourteenClick;
            // Same null-guarded call as the other channels.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 15 by ChannelFifteen_Click.
        /// </summary>
        public event System.EventHandler CHFifteenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 15.
        /// </summary>
        private void ChannelFifteen_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHFifteenClick;
            // Invokes the local copy only if it has subscribers.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Raised for channel 16, the highest channel, by ChannelSixteen_Click.
        /// </summary>
        public event System.EventHandler CHSixteenClick;
        /// <summary>
        /// Invoked from OnChannelSelect case 16 after SixteenthChannelRB is checked.
        /// </summary>
        private void ChannelSixteen_Click(object sender, RoutedEventArgs e)
        {
            //*****************************************************************
            // Raise the event which will be handled on the Page
            //*****************************************************************
            System.EventHandler handler = CHSixteenClick;
            // A subscriber that throws here propagates back through OnChannelSelect into the code
            // that set SelectedChannel.
            if (handler != null)
                handler(sender, e);
        }
        #endregion

    }
}

/*
 * WPF control that exposes two titles and four list sources as dependency properties, so its
 * markup and its host can bind to them. It also relays routed events from its child elements
 * upward. Check_Event and Click_Event are the handlers for those children. They re-raise the
 * events as OnOffCheck and OnOffClick with the original sender and arguments, so a parent can
 * react without reaching into the control's internals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RF_SWITCH.UserControls.Factory
{
    /// <summary>
    /// Interaction logic for UC_Tables.xaml
    /// </summary>
    public partial class UC_Tables : UserControl
    {
        public UC_Tables()
        {
            InitializeComponent();
        }
        #region customize properties
        /// <summary>
        /// Registers MainTitle with default "Tables"; the CLR wrapper below only calls
        /// GetValue/SetValue, and bindings set the dependency property directly, so extra logic in
        /// the setter would not run for bound values.
        /// </summary>
        public static readonly DependencyProperty MainTitleProperty = DependencyProperty.Register("MainTitle", typeof(string), typeof(UC_Tables), new PropertyMetadata("Tables"));

        public string MainTitle
        {
            get { return (string)GetValue(MainTitleProperty); }
            set { SetValue(MainTitleProperty, value); }
        }
        /// <summary>
        /// This and the next three sources are typed as non-generic IList so any list type can be
        /// bound; all default to null, so anything reading them must cope with null until the host
        /// assigns one.
        /// </summary>
        public static readonly DependencyProperty TableSourceProperty = DependencyProperty.Register("TableSource", typeof(System.Collections.IList), typeof(UC_Tables), new PropertyMetadata(null));

        public System.Collections.IList TableSource
        {
            get { return (System.Collections.IList)GetValue(TableSourceProperty); }
            set { SetValue(TableSourceProperty, value); }
        }
        public static readonly DependencyProperty CompTableSourceProperty = DependencyProperty.Register("CompTableSource", typeof(System.Collections.IList), typeof(UC_Tables), new PropertyMetadata(null));

        public System.Collections.IList CompTableSource
        {
            get { return (System.Collections.IList)GetValue(CompTableSourceProperty); }
            set { SetValue(CompTableSourceProperty, value); }
        }
        public static readonly DependencyProperty ParameterSourceProperty = DependencyProperty.Register("ParameterSource", typeof(System.Collections.IList), typeof(UC_Tables), new PropertyMetadata(null));

        public System.Collections.IList ParameterSource
        {
            get { return (System.Collections.IList)GetValue(ParameterSourceProperty); }
            set { SetValue(ParameterSourceProperty, value); }
        }
        public static readonly DependencyProperty SetSourceProperty = DependencyProperty.Register("SetSource", typeof(System.Collections.IList), typeof(UC_Tables), new PropertyMetadata(null));

        public System.Collections.IList SetSource
        {
            get { return (System.Collections.IList)GetValue(SetSourceProperty); }
            set { SetValue(SetSourceProperty, value); }
        }

        /// <summary>
        /// SubTitle shows "Monitor" until the host sets another value.
        /// </summary>
        public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register("SubTitle", typeof(string), typeof(UC_Tables), new PropertyMetadata("Monitor"));

        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }
        #endregion

        #region customize events
        //send out a event ONLY for checkbox on/off events
        public event EventHandler<RoutedEventArgs> OnOffClick;
        /// <summary>
        /// Raised from Check_Event; subscribers receive the child element that fired, not this
        /// control, as sender.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnOffCheck;
        #endregion

        #region Child class linker - forwards events from children to parents
        private void Check_Event(object sender, RoutedEventArgs e)
        {
            // Passes sender and args through unchanged; with no subscriber the event is simply
            // dropped.
            OnOffCheck?.Invoke(sender, e);
        }
        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Same pass-through as Check_Event, but for click events, raised as OnOffClick.
            OnOffClick?.Invoke(sender, e);
        }
        #endregion
    }
}

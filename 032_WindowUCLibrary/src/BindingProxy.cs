using System.Windows;

namespace WindowUCLibrary
{
    /// <summary>
    /// Being a Freezable lets an instance kept in resources pick up the inheritance context, so its
    /// Data binding can resolve where the visual tree does not reach.
    /// </summary>
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable needs this factory to create copies when cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return (object)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new PropertyMetadata(null));

    }
}

/*
 * Base class that raises PropertyChanged for a given property name on the calling thread, and does
 * nothing when no handler is subscribed.
 */
using System.ComponentModel;

namespace CommonHelpers
{
    public class NormalNotify : INotifyPropertyChanged
    {
        protected void OnPropertyChanged(string pname)
        {
            // Without this check, raising the event with no subscribers would throw
            // NullReferenceException.
            if(PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(pname);
                PropertyChanged(this, e);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

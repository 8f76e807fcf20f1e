/*
 * Base class that raises PropertyChanged either directly on the caller's thread or, when a
 * SynchronizationContext was supplied, by handing a callback and the event args to an
 * ExpandSyncContext built from that context. OnPropertyChanged builds the args once, and
 * CallPropertyChanged is the callback that invokes the handlers.
 */
using System.ComponentModel;
using System.Threading;

namespace CommonHelpers
{
    public class SyncNotify : INotifyPropertyChanged
    {
        public SyncNotify(SynchronizationContext ctx)
        {
            _ctx = ctx;
            // A null context leaves _expand null, so events fire synchronously on whichever thread
            // raises them.
            if(ctx != null)
                _expand = new ExpandSyncContext(ctx);
            else
                _expand = null;
        }


        protected void OnPropertyChanged(string pname)
        {
            if(PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(pname);
                if(_expand != null)
                    _expand.OnPropertyChanged(new ExpandSyncContext.FuncPropertyChanged(this.CallPropertyChanged), e);
                else
                    PropertyChanged(this, e);
            }
        }

        private void CallPropertyChanged(PropertyChangedEventArgs e)
        {
            // The event is checked again because this runs when ExpandSyncContext calls back, and
            // it may have no subscribers by then.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        protected ExpandSyncContext _expand;
        protected SynchronizationContext _ctx;
    }
}

/*
 * Runs change-notification callbacks on the thread that created the helper. A call from that
 * thread invokes the callback directly, while a call from any other thread is passed to the
 * captured SynchronizationContext with Send, which blocks until the callback has run there.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace CommonHelpers
{
    public class ExpandSyncContext
    {
        public delegate void FuncCollectionChanged(NotifyCollectionChangedEventArgs e);

        public delegate void FuncPropertyChanged(PropertyChangedEventArgs e);

        SynchronizationContext _ctx;
        Thread _thread;

        /// <summary>
        /// A null ctx falls back to the current thread's context at construction, which is null on
        /// a thread that has none; the creating thread is recorded in either case.
        /// </summary>
        public ExpandSyncContext(SynchronizationContext ctx)
        {
            _thread = Thread.CurrentThread;
            if (ctx == null)
            {
                _ctx = SynchronizationContext.Current;
            }
            else
            {
                _ctx = ctx;
            }            
        }

        private bool IsSafe()
        {
            if (_thread == Thread.CurrentThread)
            {
                return true;
            }
            return false;
        }

        public void OnCollectionChanged(FuncCollectionChanged fv, NotifyCollectionChangedEventArgs e)
        {
            if (IsSafe())
            {
                fv(e);
            }
            else
            {                           
                _ctx.Send(s => fv(e), null);                
            }
            
        }

        public void OnPropertyChanged(FuncPropertyChanged fv, PropertyChangedEventArgs e)
        {
            if (IsSafe())
            {
                fv(e);
            }
            else
            {
                _ctx.Send(s => fv(e), null);
            }

            
        }
    }
}

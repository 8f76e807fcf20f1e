/*
 * Extends ObservableCollection so that its CollectionChanged and PropertyChanged notifications go
 * through ExpandSyncContext, and bound listeners run on the thread that created the collection
 * even when items change elsewhere. The Sync methods wrap each change in a lock on syncobj.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace CommonHelpers
{
    public class SyncObservableCollect<T> : ObservableCollection<T>
    {
        public object syncobj;
        ExpandSyncContext _expand;

        void Inic(SynchronizationContext ctx)
        {
            syncobj = new object();
            _expand = new ExpandSyncContext(ctx);
        }

        public SyncObservableCollect(SynchronizationContext ctx)
        {
            Inic(ctx);
        }

        /// <summary>
        /// Copies the list's items; later changes to lst do not affect the collection.
        /// </summary>
        public SyncObservableCollect(List<T> lst, SynchronizationContext ctx) : base(lst)
        {
            Inic(ctx);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            _expand.OnCollectionChanged(base.OnCollectionChanged, e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            _expand.OnPropertyChanged(base.OnPropertyChanged, e);
        }

        public void AddSync(T item)
        {
            lock (syncobj)
            {
                Add(item);
            }
        }

        /// <summary>
        /// An out-of-range index is ignored instead of throwing. The lock stays held while the
        /// notification is sent to the owning thread.
        /// </summary>
        public void RemoveAtSync(int index)
        {
            lock (syncobj)
            {
                if (index >= 0 & index < Count)
                {
                    RemoveAt(index);
                }
            }
        }

        public void ClearSync()
        {
            lock (syncobj)
            {
                Clear();
            }
        }
    }
}

/*
 * Holds a collection of setup type strings, created empty by the constructor and replaceable only
 * from this class or subclasses.
 */
using System.Collections.ObjectModel;

namespace DEVICE_BRTL44.ViewModels
{
    public class FactoryView
    {
        public FactoryView()
        {
            InitFirstTime();
        }

        public ObservableCollection<string> FactoryFirstTimeSetupTypes { get; protected set; }

        private void InitFirstTime()
        {
            FactoryFirstTimeSetupTypes = new ObservableCollection<string>();
        }
    }
}

/*
 * Fills two lists once at construction for the factory screen: a map from supply voltage labels to
 * code strings, and an observable collection of first-time setup types that starts empty. Both are
 * exposed read-only, but the objects themselves can be modified.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DEVICE_BRMF55.ViewModels
{
    public class FactoryView
    {
        private Dictionary<String, String> _nominalSupplyVoltageList;
        private ObservableCollection<string> _factoryFirstTimeSetupTypes;

        public FactoryView()
        {
            InitSupplyVoltageList();
            InitFirstTime();
        }

        public Dictionary<String, String> NominalSupplyVoltageList
        {
            get { return _nominalSupplyVoltageList; }
        }

        public ObservableCollection<string> FactoryFirstTimeSetupTypes
        {
            get { return _factoryFirstTimeSetupTypes; }
        }

        private void InitSupplyVoltageList()
        {
            _nominalSupplyVoltageList = new Dictionary<string, string>();

            // Labels are the keys and must stay unique, because Add throws on a duplicate. The
            // values are code strings.
            _nominalSupplyVoltageList.Add("12V", "0");
            _nominalSupplyVoltageList.Add("48V center", "1");
            _nominalSupplyVoltageList.Add("48V power manager", "3");
        }

        private void InitFirstTime()
        {
            // Starts empty. Being observable, it lets bound views see items that callers add
            // later.
            _factoryFirstTimeSetupTypes = new ObservableCollection<string>();
        }
    }
}

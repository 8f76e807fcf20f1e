/*
 * Tracks the serial ports on the system by polling on a background worker, and raises
 * PortCollectionChanged after each poll. Start runs a loop that reads the port names and compares
 * them with the previous poll. It then tags ports whose Plug and Play DeviceID contains a fixed
 * USB identifier, and applies the additions and removals to a private dictionary and a public
 * concurrent one. A newly tagged port takes the selection, and when nothing is selected the first
 * known port is chosen. Setting SerialPortSelected also sets SerialPortName, and property-change
 * notifications raised during polling run on the worker thread.
 */
namespace CommonHelpers.SerialInterface
{
	using System;
    using System.Management;
	using System.Linq;
	using System.IO.Ports;
	using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

	/// <summary>
	/// Carries the live concurrent dictionary itself, not a copy, so handlers also see changes made
	/// by later polls.
	/// </summary>
	public class SerialPortEvent : EventArgs
	{
		public SerialPortEvent(ConcurrentDictionary<string, SerialPortItem> currentPorts)
		{
			CurrentPorts = currentPorts;
		}

		public ConcurrentDictionary<string, SerialPortItem> CurrentPorts
		{
			get;
			protected set;
		}
	}

	public class SerialInterfaceData : NormalNotify, IDisposable
    {
        private BackgroundWorker _bw;
        private AutoResetEvent _waitfor;
        /// <summary>
        /// _portlist and _portcollection are both keyed by ComName and are kept in step by
        /// ManageCollection. _portlist is the one exposed through PortList and the event.
        /// </summary>
        private ConcurrentDictionary<string, SerialPortItem> _portlist;
        /// <summary>
        /// Holds the de-duplicated names from the previous poll; it is the baseline for detecting
        /// removed ports.
        /// </summary>
        private List<string> _oldports;
        private Dictionary<string, SerialPortItem> _portcollection;
        private string _serialportname;
        private SerialPortItem _serialportselected;

        public event EventHandler<SerialPortEvent> PortCollectionChanged;


        public SerialInterfaceData()
        {
            _portlist = new ConcurrentDictionary<string, SerialPortItem>();
            _oldports = new List<string>();
            _portcollection = new Dictionary<string, SerialPortItem>();
        }

        public ConcurrentDictionary<string, SerialPortItem> PortList
        {
            get
            {
                return _portlist;
            }
        }
        
        public string SerialPortName
        {
            set
            {
                // Notifies only on a real change, so assigning the same name again raises nothing.
                if (_serialportname != value)
                {
                    _serialportname = value;
                    OnPropertyChanged(nameof(SerialPortName));
                }
            }
            get
            {
                return _serialportname;
            }
        }
        
        public SerialPortItem SerialPortSelected
        {
            set
            {
                // SerialPortItem defines no equality, so this compares references. After
                // notifying, the name is synced, which can raise a second notification for
                // SerialPortName.
                if (_serialportselected != value)
                {
                    _serialportselected = value;

                    OnPropertyChanged(nameof(SerialPortSelected));
                    if (_serialportselected != null)
                    {
                        SerialPortName = _serialportselected.ComName;
                    }
                    else
                    {
                        SerialPortName = string.Empty;
                    }
                }
            }
            get
            {
                return _serialportselected;
            }
        }

        /// <summary>
        /// Port is selected by name
        /// </summary>
        /// <returns>True in case of succesfull update</returns>
        public bool SelectPort(string portName)
        {
            try
            {
                // Only ports recorded by a completed poll can be selected. A null portName makes
                // ContainsKey throw, and the catch turns that into a false result.
                if (_portcollection.ContainsKey(portName))
                {
                    SerialPortSelected = _portcollection[portName];
                    return true;
                }
            }
            catch
            {
                // skip test in case of any error
            }
            return false;
        }

        /// <summary>
        /// Only the first call creates and starts the worker; later calls do nothing and still
        /// return true.
        /// </summary>
        public bool Start()
        {
            if (_bw == null)
            {
                _bw = new BackgroundWorker();
                _bw.WorkerSupportsCancellation = true;
                // The event starts signaled, so the first wait returns at once and the second poll
                // follows the first without delay.
                _waitfor = new AutoResetEvent(true);

                _bw.DoWork += new DoWorkEventHandler(WorkCycle);
                _bw.RunWorkerAsync();
            }
            return true;
        }

        private void WorkCycle(object sender, DoWorkEventArgs e)
        {
            // Each pass refreshes the ports, notifies, then waits up to 3.5 seconds. Dispose cuts
            // that wait short by setting the event.
            while(!(sender as BackgroundWorker).CancellationPending)
            {
                WorkToDo();


                // Raised on the worker thread after every poll, even when nothing changed.
                if (PortCollectionChanged!=null)
                {
                    PortCollectionChanged(this, new SerialPortEvent(PortList));
                }
                _waitfor.WaitOne(3500);
            }
        }

        private void WorkToDo()
        {
            RefreshPortList();
        }

        private void RefreshPortList()
        {
            string[] ports = SerialPort.GetPortNames();

            // Repeated names are dropped here so the comparison sees each port name once.
            Dictionary<string, string> porteq = new Dictionary<string, string>();

            foreach (string name in ports)
            {
                if (!porteq.ContainsKey(name))
                {
                    porteq.Add(name, name);
                }
            }

            Compare(_oldports, porteq.Values.ToArray());
        }

        /// <summary>
        /// Removals are names from the previous poll that are missing now; additions are names not
        /// yet in _portcollection. Example: old {COM1, COM3} and new {COM3, COM4} give remove COM1
        /// and add COM4.
        /// </summary>
        private void Compare(List<string> oldlist, string[] newlist)
        {
            List<SerialPortItem> list_remove = new List<SerialPortItem>();
            List<SerialPortItem> list_add = new List<SerialPortItem>();

            bool findmatch;
            if (oldlist != null)
            {
                foreach (string name1 in oldlist)
                {
                    // findmatch is cleared when the name is still present, so a true value after
                    // the inner loop means the port has gone.
                    findmatch = true;
                    foreach (string name2 in newlist)
                    {
                        if (name1 == name2)
                        {
                            findmatch = false;
                        }
                    }

                    if (findmatch)
                    {
                        // A new item is built only to carry the name; ManageCollection looks up
                        // the stored item by that name.
                        list_remove.Add(new SerialPortItem(name1, name1));
                    }
                }
            }

            if (newlist != null)
            {
                foreach (string name2 in newlist)
                {
                    if (!_portcollection.ContainsKey(name2))
                    {
                        list_add.Add(new SerialPortItem(name2, name2));
                    }
                }
            }

            // _oldports is replaced before the WMI lookup, so the next poll compares against this
            // one even if the lookup fails.
            _oldports.Clear();
            foreach (string name2 in newlist)
            {
                _oldports.Add(name2);
            }

            // Use ManagementObjectSearcher to look up the product's USB serial devices.
            ManagementScope scope = new ManagementScope();
            // Queries every Plug and Play entity through WMI. For a DeviceID containing the
            // identifier, the port name is read from between the first "(" and the first ")" of
            // Name, so "Device (COM5)" yields COM5.
            SelectQuery query = new SelectQuery("SELECT * FROM Win32_PnPEntity");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
            // Any WMI failure is swallowed; the additions are then applied untagged.
            try
            {
                foreach (ManagementObject itm in searcher.Get())
                {
                    if (itm["Description"] != null)
                    {
                        if (itm["DeviceID"] != null)
                        {
                            string deviceid = itm["DeviceID"].ToString();
                            if (deviceid.Contains(@"USB\VID_0483&PID_5740\424845"))
                            {
                                int ind1 = -1;
                                int ind2 = -1;

                                ind1 = itm["Name"].ToString().IndexOf("(");
                                ind2 = itm["Name"].ToString().IndexOf(")");
                                if (ind1 < 0 || ind2 < 0)
                                {
                                    continue;
                                }

                                string comname = itm["Name"].ToString().Substring(ind1 + 1, ind2 - (ind1 + 1));

                                foreach (var spi in list_add)
                                {
                                    if (spi.ComName == comname)
                                    {
                                        // Only ports added in this poll are tagged. The boot flag
                                        // is set when the DeviceID lacks the second, longer
                                        // substring.
                                        spi.ChangeDisplayName("IXVEFEN Product on " + comname, !deviceid.Contains("424845424845"));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            ManageCollection(list_add, list_remove);
        }

        /// <summary>
        /// Compare only adds names absent from _portcollection, which keeps Dictionary.Add from
        /// throwing on a duplicate key. When several tagged ports arrive together, the last one in
        /// list order ends up selected.
        /// </summary>
        private void ManageCollection(List<SerialPortItem> add, List<SerialPortItem> remove)
        {
            foreach(SerialPortItem item in add)
            {
                _portcollection.Add(item.ComName,item);
                _portlist.TryAdd(item.ComName, item);

                if (item.IsBHEdev)
                {
                    SerialPortSelected = item;
                }

            }

            foreach (SerialPortItem item in remove)
            {
                // The stored item is fetched by name because the remove list holds new objects;
                // the stored item supplies the key for _portlist.
                SerialPortItem itemexist = _portcollection[item.ComName];
                _portcollection.Remove(item.ComName);
                SerialPortItem spi;
                _portlist.TryRemove(itemexist.ComName, out spi);
            }
            // Removing the selected port does not clear SerialPortSelected, so the selector keeps
            // it in that case.
            SerialPortSelector();
        }

        private void SerialPortSelector()
        {
            // Falls back to the first key in the dictionary's enumeration order, and only when
            // nothing is selected.
            if (SerialPortSelected == null)
            {
                if (_portcollection.Count > 0)
                {
                    SerialPortSelected = _portcollection[_portcollection.Keys.ToArray()[0]];
                }
            }
        }

        #region IDispose

        private bool disposedValue; // To detect redundant calls

        /// <summary>
        /// Cancels the worker and sets the event so a pending wait ends at once. disposedValue
        /// makes repeated calls no-ops, and nothing is released if Start was never called.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing && _bw != null)
                {
                    _bw.CancelAsync();
                    _waitfor.Set();
                    _waitfor.Dispose();
                    _bw.Dispose();
                }
                disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
        }
       
        #endregion
    }

    /// <summary>
    /// Starts untagged with the given display name; only ChangeDisplayName marks it as the matching
    /// device and sets the boot flag.
    /// </summary>
    public class SerialPortItem
    {
        private bool _isBHEdev;
        private bool _isBootMode;
        private string _comname;
        private string _displayname;

        public SerialPortItem(string comname, string displayname)
        {
            _isBHEdev = false;
            _comname= comname;
            _displayname = displayname;
        }

        public bool IsBHEdev
        {
            get
            {
                return _isBHEdev;
            }
        }

        public bool IsBootMode
        {
            get
            {
                return _isBootMode;
            }
        }

        public string ComName
        {
            get
            {
                return _comname;
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayname;
            }
        }

        public void ChangeDisplayName(string newname, bool isboot)
        {
            // With isboot true the suffix " Boot" is appended, so "name on COM5" becomes "name on
            // COM5 Boot".
            _displayname = newname + (isboot? " Boot":"");
            _isBHEdev = true;
            _isBootMode = isboot;
        }

        /// <summary>
        /// Anything that formats the item as text shows DisplayName, including the tagged name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}

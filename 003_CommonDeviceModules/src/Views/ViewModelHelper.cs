/*
 * Declares delegates for running work on the UI thread and for asking for a device's type and
 * serial number.
 */
using System;

namespace CommonDeviceModules.Views
{
	public class ViewModelHelper
	{
		public delegate void ExecuteOnUIThread(Action actionToExecute);

		public delegate ViewModelHelper.DeviceInfo GetDeviceInfo();

		public class DeviceInfo
		{
			public string Type
			{
				get;
				protected set;
			}

			public string SerialNumber
			{
				get;
				protected set;
			}

			public DeviceInfo(string type, string serialNumber)
			{
				this.Type = type;
				this.SerialNumber = serialNumber;
			}
		}
	}
}

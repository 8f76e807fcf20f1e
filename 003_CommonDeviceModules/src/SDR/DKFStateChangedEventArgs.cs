/*
 * Packages a link, a DKF type string and a ready flag into event data that handlers can read.
 */
using System;

namespace CommonDeviceModules.SDR
{
	public class DKFStateChangedEventArgs : EventArgs
	{
		public DKFStateChangedEventArgs(string dKFType, bool isready, LinkID link)
		{
			this.Link = link;
			this.DKFType = dKFType;
			this.Isready = isready;
		}

		/// <summary>
		/// Protected setters leave these values read-only to handlers, while subclasses can still
		/// change them.
		/// </summary>
		public LinkID Link { get; protected set; }

		public string DKFType { get; protected set; }

		public bool Isready { get; protected set; }
	}
}

/*
 * Represents one row of the device's SNMP trap table, holding its enable flag, community string
 * and target address as SNMP-backed command fields whose OIDs end in the row number. It also keeps
 * a list of SNMPv3 user names for the UI. RefreshUserNames reconciles a dictionary with the
 * caller's current names and queues the matching adds and removes on the WPF dispatcher.
 * ApplyChanges pushes edited community and target text back as command values, and the overrides
 * sync and list the three fields from the inherited field list.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Net;

namespace DEVICE_BRMF55
{
	public class TrapTableRowData : DevParamBlock
	{
		int _row;
		ObservableCollection<string> _v3usernames;
		Dictionary<string, string> _userdic;
		SNMPCommandFieldLocal _trapenable;
		SNMPCommandFieldLocal _trapcommunity;
		SNMPCommandFieldLocal _traptarget;
		public TrapTableRowData(Dictionary<string, string> parameters, int row, IParam deviceParameters):
																base(parameters, deviceParameters)
		{
			// _row must be set before InitFields, because GetOid builds every field's OID from it.
			_row = row;
			InitFields(parameters);
			_v3usernames = new ObservableCollection<string>();
			_userdic = new Dictionary<string, string>();
		}

		public ObservableCollection<string> V3userNames
		{
			get { return _v3usernames; }
		}

		public Dictionary<string,string> UserDic
		{
			get { return _userdic; }
		}

		public SNMPCommandFieldLocal TrapEnable
		{
			get { return _trapenable; }
		}

		public SNMPCommandFieldLocal TrapCommunity
		{
			get { return _trapcommunity; }
		}

		public SNMPCommandFieldLocal TrapTarget
		{
			get { return _traptarget; }
		}

		enum RowFields
		{
			ENABLE,
			COMMUNITY,
			TARGET,	
		}

		/// <summary>
		/// The OID is column 2, 3 or 4 of the trap table entry followed by the row. For example,
		/// row 3 with TARGET gives 1.3.6.1.4.1.38142.2.1.6.4.1.4.3. These OIDs have no leading dot.
		/// </summary>
		string GetOid(int rownum, RowFields rowfield)
		{			
			switch (rowfield)
			{
				case RowFields.ENABLE:
					return ("1.3.6.1.4.1.38142.2.1.6.4.1.2." + rownum.ToString());
		
				case RowFields.COMMUNITY:
					return ("1.3.6.1.4.1.38142.2.1.6.4.1.3." + rownum.ToString());
				
				case RowFields.TARGET:					
					return ("1.3.6.1.4.1.38142.2.1.6.4.1.4." + rownum.ToString());
				
				

			}
			return "";

		}

		/// <summary>
		/// For each field, when the display text differs from the current value text, the display
		/// text is sent as the command value. The target is sent only if IpParser accepts it as an
		/// IP address, while the community is sent as it is.
		/// </summary>
		public void ApplyChanges()
		{
			string newval = TrapTarget.FieldObject.MomText;
			string oldval = TrapTarget.FieldObject.MomDisplayText;
			if (newval!=oldval)
			{
				IPAddress address;
				if(HelperClass.IpParser(oldval, out address))
					TrapTarget.FieldObject.SetCommandValue(oldval);
			}

			newval = TrapCommunity.FieldObject.MomText;
			oldval = TrapCommunity.FieldObject.MomDisplayText;
			if (newval != oldval)
				TrapCommunity.FieldObject.SetCommandValue(oldval);
		}

		public void RefreshUserNames(List<string> actusernames)
		{
			if (actusernames != null)
			{
				RefresUsers(actusernames);

			}
		}

		void RefresUsers(List<string> actusers)
		{
			List<string> addlist = new List<string>();
			List<string> removelist = new List<string>();

			if (actusers != null)
			{

				// Adds each incoming name that is not yet known. A name that appears more than
				// once in the input is added only once.
				foreach (string name in actusers)
				{
					if (!_userdic.ContainsKey(name))
					{
						_userdic.Add(name, name);
						addlist.Add(name);
						
					}
				}

				// A count mismatch means the dictionary holds names that are absent from the
				// input, or the input has duplicates. For example, known {a, b} and input [a] give
				// 2 against 1, so b is removed. Equal counts skip the removal pass.
				if (_userdic.Count != actusers.Count)
				{
					Dictionary<string, string> users = new Dictionary<string, string>();

					foreach (string user in actusers)
					{
						if (!users.ContainsKey(user))
						{
							users.Add(user, user);
						}
					}

					// The keys are copied to a list first, because removing from a dictionary
					// while enumerating its keys would throw.
					List<string> current = _userdic.Keys.ToList();
					foreach (string name in current)
					{
						if (!users.ContainsKey(name))
						{
							removelist.Add(name);
							_userdic.Remove(name);
						}
					}

				}
			}

			foreach (string name in addlist)
			{
				// The observable collection is changed through BeginInvoke so that the UI thread
				// applies the change. These changes run later, so V3userNames can briefly lag
				// behind _userdic.
				Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						V3userNames.Add(name);
					}));
			}

			foreach (string name in removelist)
			{
				Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					V3userNames.Remove(name);
				}));
			}

		}

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

			SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
			CommandField cmdfield;
			SNMPChannel.SNMPField snmpfield;
			CommandFieldConfig cfconfig;
			
			// The same converter is used for both the shown value and the sent value of the enable
			// field.
			cfconfig = new CommandFieldConfig().
															SetDisplayName("Trap Enable").
															SetID("TEN").
															SetFieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter).
															SetSendValueConverter(BRMF55Parameters.InEnabledDisabledConverter);
			cmdfield = new CommandField(cfconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(GetOid(_row, RowFields.ENABLE), (byte)SNMPChannel.SnmpType.INTEGER, snmpconfig, cmdfield.DisplayName);
			_trapenable = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(TrapEnable);


			cmdfield = new CommandField("Trap Community","","TCO", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(GetOid(_row, RowFields.COMMUNITY), (byte)SNMPChannel.SnmpType.OCTETSTRING, snmpconfig, cmdfield.DisplayName);
			_trapcommunity = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(TrapCommunity);

			cmdfield = new CommandField("Trap Target", "", "TTA", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(GetOid(_row, RowFields.TARGET), (byte)SNMPChannel.SnmpType.IPADDRESS, snmpconfig, cmdfield.DisplayName);
			_traptarget = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(TrapTarget);
		}

		public override List<object> GetSNMPFields()
		{
			List<object> list = new List<object>();

			foreach (SNMPCommandFieldLocal field in _fieldlist)
			{

				list.Add(field.SNMPObject);
				if(field.SNMPObjectIni!=null)
					list.Add(field.SNMPObjectIni);
				if (field.SNMPObjectFac != null)
					list.Add(field.SNMPObjectFac);
			}

			return list;
		}
		public override bool SyncData(bool autorefresh = true, bool forcerefresh=false)
		{
			foreach (SNMPCommandFieldLocal field in _fieldlist)
			{
				field.SyncValues(autorefresh,forcerefresh);
			}
			return true;
		}

		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> list = new List<object>();

			foreach (SNMPCommandFieldLocal field in _fieldlist)
			{

				// Only fields with a non-empty ID are listed. superuser and onlyconfig do not
				// affect the result.
				if(field.FieldObject.ID!=string.Empty)
					list.Add(field.SNMPObject);
				
			}

			return list;
		}
	}
}

/*
 * Models one factory table of a device: four P values and four DBM values whose SNMP OIDs are
 * built by appending fixed suffixes to a table OID given by the caller. It also holds a monitor
 * field passed in from outside and two local dummy fields. A WPF button handler, SetClick, finds
 * the table through the button's DataContext and calls SetField. SetField copies a source value
 * (the monitor reading, the dummy value or the dummy DBM value) into the chosen row's field as its
 * command value. The inherited field list holds the eight SNMP fields followed by the monitor, and
 * it drives syncing and the SNMP and config listings.
 */
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using System.Collections.Generic;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using CommonHelpers;
using MelveTro;
using System.Windows.Controls;
using System.Windows;

namespace DEVICE_BRMF55
{
		public class SnmpFactoryTable : DevParamBlock
		{
		/// <summary>
		/// These suffixes are appended to the table OID. The v values address P1 to P4 and the d
		/// values address DBM1 to DBM4. For example, a table OID of T gives T.1.2.3 for P3 and
		/// T.1.3.3 for DBM3.
		/// </summary>
		private const string v1oid = ".1.2.1";
		private const string v2oid = ".1.2.2";
		private const string v3oid = ".1.2.3";
		private const string v4oid = ".1.2.4";

		private const string d1oid = ".1.3.1";
		private const string d2oid = ".1.3.2";
		private const string d3oid = ".1.3.3";
		private const string d4oid = ".1.3.4";

		bool _setallowed;
		SNMPCommandFieldLocal _monitor;
		SNMPCommandFieldLocal _dbm1;
		SNMPCommandFieldLocal _dbm2;
		SNMPCommandFieldLocal _dbm3;
		SNMPCommandFieldLocal _dbm4;
		SNMPCommandFieldLocal _p1;
		SNMPCommandFieldLocal _p2;
		SNMPCommandFieldLocal _p3;
		SNMPCommandFieldLocal _p4;

		/// <summary>
		/// These are local command fields that are not tied to SNMP and never put in the field
		/// list, so SyncData and the listing methods skip them. SetField reads their display text
		/// as a source.
		/// </summary>
		CommandField _dummy;
		CommandField _dummyDBM;
		public SnmpFactoryTable(Dictionary<string, string> parameters,
												string tableoid,
												SNMPCommandFieldLocal monitor,
												string dummyname = "",
												string dummyunit = "V",
												string dummydbmname = "",
												string dummydbunit = "dB",
												bool monitorset=false) :
												base(parameters)
		{

			// InitFields must run first because it replaces _fieldlist. The monitor added
			// afterwards is therefore the last list entry, and it is synced and listed with the
			// table fields.
			InitFields(parameters, tableoid, dummyname, dummyunit, dummydbmname, dummydbunit);
			_monitor = monitor;
			// monitorset only feeds the SetAllowed property. Nothing in this class checks it
			// before SetField writes values.
			_setallowed = monitorset;
			_fieldlist.Add(monitor);
				
		}

		public bool SetAllowed
		{
			get { return _setallowed; }
		}

		public SNMPCommandFieldLocal Monitor
		{
			get { return _monitor; }
		}

		public SNMPCommandFieldLocal DBM1
		{
			get { return _dbm1; }
		}

		public SNMPCommandFieldLocal DBM2
		{
			get { return _dbm2; }
		}

		public SNMPCommandFieldLocal DBM3
		{
			get { return _dbm3; }
		}

		public SNMPCommandFieldLocal DBM4
		{
			get { return _dbm4; }
		}

		public SNMPCommandFieldLocal P1
		{
			get { return _p1; }
		}

		public SNMPCommandFieldLocal P2
		{
			get { return _p2; }
		}

		public SNMPCommandFieldLocal P3
		{
			get { return _p3; }
		}

		public SNMPCommandFieldLocal P4
		{
			get { return _p4; }
		}

		public CommandField Dummy
		{
			get { return _dummy; }
		}

		public CommandField DummyDBM
		{
			get { return _dummyDBM; }
		}

		protected void InitFields(Dictionary<string, string> actparameters, string tableoid, string dummyname, string dummyunit, string dummydbmname, string dummydbunit)
		{
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();
			
			// Both dummies start at "0" and each gets a fresh BRMF55Parameters instead of
			// _deviceparameters.
			_dummy = new CommandField(dummyname, dummyunit, dummyname, "", new BRMF55Parameters());
			_dummy.SetMomValue("0", false, false, true);

			_dummyDBM = new CommandField(dummydbmname, dummydbunit, dummydbmname, "", new BRMF55Parameters());
			_dummyDBM.SetMomValue("0", false, false, true);


			SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
			CommandField cmdfield;

			// The DBM fields are added before the P fields, which fixes the order in which
			// GetSNMPFields and GetFieldConfig return them.
			cmdfield = new CommandField("DBM1", "", "", "", _deviceparameters);
			SNMPChannel.SNMPField snmpfield = new SNMPChannel.SNMPField(tableoid + d1oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_dbm1 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DBM1);

			
			cmdfield = new CommandField("DBM2", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + d2oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_dbm2 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DBM2);

			cmdfield = new CommandField("DBM3", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + d3oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_dbm3 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DBM3);

			cmdfield = new CommandField("DBM4", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + d4oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_dbm4 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DBM4);

			cmdfield = new CommandField("P1", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + v1oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_p1 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(P1);

			cmdfield = new CommandField("P2", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + v2oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_p2 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(P2);

			cmdfield = new CommandField("P3", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + v3oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_p3 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(P3);

			cmdfield = new CommandField("P4", "", "", "", _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(tableoid + v4oid, (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_p4 = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(P4);

		}

		/// <summary>
		/// Expects sender to be a Button whose DataContext is a table of this type. If the
		/// DataContext is something else, the click is ignored.
		/// </summary>
		public static void SetClick(object sender, int index, int sourceindex)
		{
			Button btn = sender as Button;
			SnmpFactoryTable data = btn.DataContext as SnmpFactoryTable;

			if (data != null)
			{
				data.SetField(index, sourceindex);

			}
		}


		/// <summary>
		/// index picks the row from 1 to 4. Sources 0 and 1 write that row's P field, while source
		/// 2 writes its DBM field. For example, SetField(3, 1) sends the dummy's display text to
		/// P3. Any other index or sourceindex changes nothing.
		/// </summary>
		public  void SetField(int index, int sourceindex)
		{
			// sourceindex =0 (monitor); =1 (dummy); = 2(manual)
			switch (index)
			{
				case 1:
					if (sourceindex == 0)
					{
						P1.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);												
						
					}
					if(sourceindex==1)
					{
						P1.FieldObject.SetCommandValue(Dummy.MomDisplayText);
						
					}
					if (sourceindex == 2)
					{
						DBM1.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
						
					}
					break;
				case 2:
					if (sourceindex == 0)
					{
						P2.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
						
					}
					if (sourceindex == 1)
					{
						P2.FieldObject.SetCommandValue(Dummy.MomDisplayText);
						
					}
					if (sourceindex == 2)
					{
						DBM2.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
						
					}
					break;
				case 3:
					if (sourceindex == 0)
					{
						P3.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);						
					}
					if (sourceindex == 1)
					{
						P3.FieldObject.SetCommandValue(Dummy.MomDisplayText);						
					}
					if (sourceindex == 2)
					{
						DBM3.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);						
					}
					break;


				case 4:
					if (sourceindex == 0)
					{
						P4.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);						
					}
					if (sourceindex == 1)
					{
						P4.FieldObject.SetCommandValue(Dummy.MomDisplayText);						
					}
					if (sourceindex == 2)
					{
						DBM4.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);						
					}
					break;


			}
			return;
		}

		public override List<object> GetSNMPFields()
		{
			List<object> list = new List<object>();

			foreach (SNMPCommandFieldLocal field in _fieldlist)
			{

				list.Add(field.SNMPObject);
				// The ini and factory objects are added only when present, so each field
				// contributes one to three entries.
				if (field.SNMPObjectIni != null)
					list.Add(field.SNMPObjectIni);
				if (field.SNMPObjectFac != null)
					list.Add(field.SNMPObjectFac);
			}

			return list;
		}
		public override bool SyncData(bool autorefresh = true,bool forcerefresh=false)
		{
			foreach (SNMPCommandFieldLocal field in _fieldlist)
			{
				// Ignores the caller's flags and always syncs with autorefresh true and
				// forcerefresh false.
				field.SyncValues(true,false);
			}
			return true;
		}

		
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> list = new List<object>();

			// Non-superusers get an empty list. onlyconfig is not consulted, and only each field's
			// main SNMP object is listed, without the ini or factory objects.
			if (superuser)
			{
				foreach (SNMPCommandFieldLocal field in _fieldlist)
				{

					list.Add(field.SNMPObject);

				}
				}
			return list;
		}
	}
}

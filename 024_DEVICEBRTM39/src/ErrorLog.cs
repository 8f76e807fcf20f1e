using System;
using System.Collections.Generic;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using MelveTro;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using CommonHelpers;
using CommonDeviceModules.ErrorLog;

namespace DEVICE_BRTM39
{
	/// <summary>
	/// Class to handle all parameters belonging to the error log.
	/// </summary>
	/// <seealso cref="CommonDeviceModules.DevParamBlock" />
	public class ErrorLog : DevParamBlock
	{
		public const int EXT1 = 0;
		public const int EXT2 = 1;
		public const int EXT3 = 2;
		public const int EXT4 = 3;
		public const int TAMPER = 4;
		public const int SUPPLYVOLTAGE = 5;
		public const int SUPPLYCURRENT = 6;
		public const int FANERROR = 7;
		public const int MODEM = 8;
		public const int HLOWPOWER = 9;
		public const int LSUPPLYVOLTAGE = 10;
		public const int HSUPPLYVOLTAGE = 11;
		public const int LSAWCURRENT = 12;
		public const int HSAWCURRENT = 13;
		public const int LPAMCURRENT = 14;
		public const int HPAMCURRENT = 15;
		public const int LOVERDRIVEOVER30 = 16;
		public const int HOVERDRIVEOVER30 = 17;
		public const int HOVERPOWER = 19;
		public const int HVSWR = 21;
		public const int LTEMP = 22;
		public const int HTEMP = 23;
		public const int LSYNT = 24;
		public const int HSYNT = 25;
		public const int LOVERDRIVE = 26;
		public const int HOVERDRIVE = 27;
		public const int LOWBATTERY = 28;
		public const int LOWMAINSUPPLY = 29;

		public const int DKFCURRENT = 0;
		public const int DKFTEMPERATURE = 1;
		public const int DKFOVERDRIVE = 2;
		public const int DKFFPGAERROR = 3;
		public const int DKFCHLOWPOWER1 = 4;
		public const int DKFCHLOWPOWER2 = 5;
		public const int DKFCHLOWPOWER3 = 6;
		public const int DKFCHLOWPOWER4 = 7;
		public const int DKFCHLOWPOWER5 = 8;
		public const int DKFCHLOWPOWER6 = 9;
		public const int DKFCHLOWPOWER7 = 10;
		public const int DKFCHLOWPOWER8 = 11;
		public const int DKFBANDLOWPOWER = 12;
		public const int DKFCHLOWPOWER9 = 13;
		public const int DKFCHLOWPOWER10 = 14;
		public const int DKFCURRENTUP = 16;
		public const int DKFTEMPERATUREUP = 17;
		public const int DKFOVERDRIVEUP = 18;
		public const int DKFFPGAERRORUP = 19;

		/// <summary>
		/// Upper limit of rows read in one fetch, checked in HandleVariablehistoryTable.
		/// </summary>
		protected int _maxValueEntries = 1000;

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorLog"/> class.
		/// </summary>
		/// <param name="readTables">Read function provided by the parent device parameter block.</param>
		/// <param name="parameters">Global connection parameters as globally defined in the parameters/config files.</param>
		/// <param name="deviceparameters">Access to global information like connection state.</param>
		/// <param name="isOldFwVersion">Function to check if FW is an old version.</param>
		public ErrorLog(Func<List<SNMPCommandField>, bool>
												readTables,
												Dictionary<string, string> parameters,
												IParam deviceparameters = null,
												Func<bool> isOldFwVersion = null) : base(parameters, deviceparameters)
		{
			_connectionParameters = parameters;
			_readTables = readTables;
			_isOldFwVersion = isOldFwVersion;

			// Runs after the base constructor, so _deviceparameters is already set for the field
			// configs.
			InitFields(parameters);
		}

		#region Fields
		protected Func<bool> _isOldFwVersion;
		protected Func<List<SNMPCommandField>, bool> _readTables;

		protected Dictionary<string, string> _connectionParameters;
		protected int _minEntries = 0;
		private SNMPCommandField _historyDateTime;
		private SNMPCommandField _numberOfVars;
		private SNMPCommandField _clearHistory;
		private SNMPCommandField _heartbeatEnable;
		private SNMPCommandField _heartbeatInterval;
		private SNMPCommandField _alarmInterval;
		protected bool _fetchTable;
		protected int _numberOfEntries;
		#endregion //Fields

		#region Events

		/// <summary>
		/// Event which is raised when Values are successfully fetched from history table.
		/// </summary>
		public event EventHandler<FetchEventArgs> OnFetchCompleted;

		#endregion Events.

		#region Properties

		/// <summary>
		/// Gets the date of the last history table entry.
		/// </summary>
		/// <value>
		/// The last entry date.
		/// </value>
		public SNMPCommandField HistoryDateTime
		{
			get { return _historyDateTime; }
		}

		/// <summary>
		/// Gets the number of entries of history table.
		/// </summary>
		/// <value>
		/// The number of entries.
		/// </value>
		public SNMPCommandField NumberOfVars
		{
			get { return _numberOfVars; }
		}

		/// <summary>
		/// Gets the field to clear the history table.
		/// </summary>
		/// <value>
		/// The Clear History field.
		/// </value>
		public SNMPCommandField ClearHistory
		{
			get { return _clearHistory; }
		}

		/// <summary>
		/// Gets the Heartbeat Enable value.
		/// </summary>
		/// <value>
		/// The Heartbeat Enable.
		/// </value>
		public SNMPCommandField HeartbeatEnable
		{
			get { return _heartbeatEnable; }
		}

		/// <summary>
		/// Gets the Heartbeat Interval value.
		/// </summary>
		/// <value>
		/// The Heartbeat Interval.
		/// </value>
		public SNMPCommandField HeartbeatInterval
		{
			get { return _heartbeatInterval; }
		}

		/// <summary>
		/// Gets the Alarm Interval value.
		/// </summary>
		/// <value>
		/// The Alarm Interval.
		/// </value>
		public SNMPCommandField AlarmInterval
		{
			get { return _alarmInterval; }
		}

		#endregion Properties.
		#region Methods

		/// <summary>
		/// Set a flag to request a history table fetch.
		/// </summary>
		/// <param name="numberOfEntries">The number of entries to fetch (0 means all entries).</param>
		public void RequestTableFetch(int numberOfEntries = 0)
		{
			_fetchTable = true;
			_numberOfEntries = numberOfEntries;
		}

		/// <summary>
		/// Fetches the tables if flag is set.
		/// </summary>
		public bool FetchTables()
		{
			// A count that does not parse is treated as 0 entries.
			int GetVarCount(string varCount)
			{
				int retVal;
				if (int.TryParse(varCount, out retVal))
				{
					return retVal;
				}

				return 0;
			}

			if (_fetchTable)
			{
				// The flag is cleared before reading, so a failed read is not retried until
				// RequestTableFetch is called again.
				_fetchTable = false;
				List<SNMPCommandField> fields = new List<SNMPCommandField>();
				// NumberOfVars must already hold a synced value; empty or non-numeric text gives 0
				// and then no rows are read.
				int maxNumberOfEntries = GetVarCount(_numberOfVars.FieldObject.MomText);
				// A request of 0, a negative count or one at or above the device count reads all
				// entries; e.g. a request of 10 with 30 on the device reads 10, a request of 50
				// reads 30.
				int numberOfEntries = (_numberOfEntries > 0) && (_numberOfEntries < maxNumberOfEntries) ? _numberOfEntries : maxNumberOfEntries;
				// Reset so that a later request without a count reads the whole table again.
				_numberOfEntries = 0;

				List<ErrorEntry> entries = HandleVariablehistoryTable(numberOfEntries);
				foreach (var entry in entries)
				{
					fields.Add(entry.DataIndex);
					fields.Add(entry.TimeStamp);
					fields.Add(entry.Type);
					fields.Add(entry.AlarmValue1);
					fields.Add(entry.AlarmValue2);
					fields.Add(entry.RecordID);
					fields.Add(entry.AlarmValue3);
					fields.Add(entry.AlarmValue4);
				}

				// A missing read delegate counts as a failed read.
				if (_readTables?.Invoke(fields) ?? false)
				{
					// Values are copied into the fields before the event, so handlers see the
					// freshly read rows.
					fields.ForEach(x => x.SyncValues(true, true));

					OnFetchCompleted?.Invoke(this, new FetchEventArgs(entries, DateTime.Now));
					return true;
				}
				else
				{
					// A failed read raises the event with null arguments; handlers must check for
					// null.
					OnFetchCompleted?.Invoke(this, null);
				}
			}

			return false;
		}

		/// <summary>
		/// Handles the variablehistory table.
		/// </summary>
		/// <param name="numberOfEntries">The number of entries.</param>
		/// <returns></returns>
		protected List<ErrorEntry> HandleVariablehistoryTable(int numberOfEntries)
		{
			bool oldFw = _isOldFwVersion?.Invoke() ?? false;

			string variableDataIndex_SNMPIDofLine = ".1.3.6.1.4.1.38142.2.15.101.1.1.{0}";
			string variableType_SNMPIDofLine = ".1.3.6.1.4.1.38142.2.15.101.1.2.{0}";
			string variableTimeStamp_SNMPIDofLine = ".1.3.6.1.4.1.38142.2.15.101.1.3.{0}";
			// Old firmware keeps the same three value columns in a rotated order (6, 4, 5 instead
			// of 4, 5, 6), so each id below points at a different column depending on the firmware
			// check.
			string id4Value = oldFw ? ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}";
			string id5Value = oldFw ? ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}";
			string id6Value = oldFw ? ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}";
			string id7Value = ".1.3.6.1.4.1.38142.2.15.101.1.7.{0}";
			string id8Value = ".1.3.6.1.4.1.38142.2.15.101.1.8.{0}";

			List<ErrorEntry> retVal = new List<ErrorEntry>();

			// A count above _maxValueEntries gives an empty list rather than a truncated one; e.g.
			// a device count of 1200 reads nothing.
			if (numberOfEntries >= _minEntries && numberOfEntries <= _maxValueEntries)
			{
				for (int i = 0; i < numberOfEntries; i++)
				{
					// Table rows are addressed from 1, so loop index 0 maps to row suffix 1.
					string id1 = string.Format(variableDataIndex_SNMPIDofLine, i + 1);
					string id2 = string.Format(variableType_SNMPIDofLine, i + 1);
					string id3 = string.Format(variableTimeStamp_SNMPIDofLine, i + 1);
					string i4v = string.Format(id4Value, i + 1);
					string i5v = string.Format(id5Value, i + 1);
					string i6v = string.Format(id6Value, i + 1);
					string i7v = string.Format(id7Value, i + 1);
					string i8v = string.Format(id8Value, i + 1);
					// The column ids are passed as i5v, i6v, i4v, not in numeric order; this order
					// must match the ErrorEntry constructor, or values land in the wrong entry
					// fields.
					retVal.Add(new ErrorEntry(id1, id2, id3, i5v, i6v, i4v, i7v, i8v, _connectionParameters));
				}
			}

			return retVal;
		}

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// The field list is rebuilt here, and its order is the order used by SyncData and
			// GetSNMPFields.
			_fieldlist = new List<SNMPCommandField>();

			SNMPConfig cfg = null;
			CommandField fieldCfg = null;
			SNMPField objCfg = null;

			cfg = SNMPConfig.GetConfig(actparameters);

			fieldCfg = new CommandField(new CommandFieldConfig().SetDisplayName("History DateTime"), _deviceparameters);
			objCfg = new SNMPField(oid: "1.3.6.1.4.1.38142.2.15.1.0", fieldtype: (byte)4, config: cfg, displayname: fieldCfg.DisplayName);
			_historyDateTime = new SNMPCommandField(fieldCfg, objCfg);
			_fieldlist.Add(HistoryDateTime);

			fieldCfg = new CommandField(new CommandFieldConfig().SetDisplayName("Clear History"), _deviceparameters);
			objCfg = new SNMPField(oid: "1.3.6.1.4.1.38142.2.15.40.0", fieldtype: (byte)2, config: cfg, displayname: fieldCfg.DisplayName);
			_clearHistory = new SNMPCommandField(fieldCfg, objCfg);
			_fieldlist.Add(ClearHistory);

			fieldCfg = new CommandField(new CommandFieldConfig().SetDisplayName("Number of Entries"), _deviceparameters);
			objCfg = new SNMPField(oid: ".1.3.6.1.4.1.38142.2.15.5.0", fieldtype: (byte)66, config: cfg, displayname: fieldCfg.DisplayName);
			_numberOfVars = new SNMPCommandField(fieldCfg, objCfg);
			_fieldlist.Add(NumberOfVars);

			fieldCfg = new CommandField(new CommandFieldConfig()
				.SetDisplayName("Heartbeat Enable")
				.SetID("HBEN")
				.SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
				.SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter), _deviceparameters);
			objCfg = new SNMPField(oid: ".1.3.6.1.4.1.38142.2.15.30.0", fieldtype: (byte)2, config: cfg, displayname: fieldCfg.DisplayName);
			_heartbeatEnable = new SNMPCommandField(fieldCfg, objCfg);
			_fieldlist.Add(HeartbeatEnable);

			fieldCfg = new CommandField(new CommandFieldConfig()
				.SetDisplayName("Alarm Repetition Time")
				.SetID("ERRINT")
				.SetUnit("min"), _deviceparameters);
			objCfg = new SNMPField(oid: ".1.3.6.1.4.1.38142.2.15.10.0", fieldtype: (byte)2, config: cfg, displayname: fieldCfg.DisplayName);
			_alarmInterval = new SNMPCommandField(fieldCfg, objCfg);
			_fieldlist.Add(AlarmInterval);

			fieldCfg = new CommandField(new CommandFieldConfig()
					.SetDisplayName("Heartbeat Repetition Time")
					.SetID("ERRINTHB")
					.SetUnit("min"), _deviceparameters);
			objCfg = new SNMPField(oid: ".1.3.6.1.4.1.38142.2.15.20.0", fieldtype: (byte)2, config: cfg, displayname: fieldCfg.DisplayName);
			_heartbeatInterval = new SNMPCommandField(fieldCfg, objCfg);
			_fieldlist.Add(HeartbeatInterval);
		}
		/// <summary>
		/// Change the Indices of all Fields of the Block to index .
		/// </summary>
		/// <param name="newindex">New index of fields.</param>
		public override void ChangeDisplayIndex(int newindex)
		{
			if (_fieldlist != null)
			{
				foreach (var field in _fieldlist)
				{
					// --> Device is responsible for SNMP index.
					field.FieldObject.DisplayIndex = newindex;
				}
			}
		}

		/// <summary>
		/// Refreshes the alarms
		/// </summary>
		/// <param name="alarmlist">alarmlist as bool[].</param>
		public override void RefreshAlarms(List<bool> alarmlist)
		{
			base.RefreshAlarms(alarmlist);
		}

		/// <summary>
		/// Determines whether at least one target value does not match with the corresponding working value.
		/// Used for alarm generation on GUI.
		/// </summary>
		/// <returns>
		///   <c>true</c> if at least one parameter does not fit to the corresponding wrk value; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsParameterMismatch()
		{
			// Always false: this block has no target and working values to compare.
			return false;
		}

		public override List<SNMPCommandField> GetFields()
		{
			base.GetFields();
			return FieldList;
		}

		public override List<object> GetSNMPFields()
		{
			List<object> retList = new List<object>();
			foreach (var item in FieldList)
			{
				retList.Add(item.SNMPObject);
				if (item.SNMPObjectIni != null)
					retList.Add(item.SNMPObjectIni);
				if (item.SNMPObjectFac != null)
					retList.Add(item.SNMPObjectFac);
			}
			return retList;
		}

		/// <summary>
		/// Unlike the override, the ini and factory objects are added only when their flag is set.
		/// </summary>
		public List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
		{
			List<object> retList = new List<object>();
			foreach (var item in FieldList)
			{
				if (item.SNMPObject != null)
					retList.Add(item.SNMPObject);
				if (item.SNMPObjectIni != null && isIni)
					retList.Add(item.SNMPObjectIni);
				if (item.SNMPObjectFac != null && isFactory)
					retList.Add(item.SNMPObjectFac);
			}
			return retList;
		}

		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (var item in FieldList)
			{
				item.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		/// <summary>
		/// Always empty, so this block offers no configuration fields.
		/// </summary>
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			return new List<object>();
		}
		#endregion Methods.


		#region Declarations for ErrorlogFunctionPage

		/// <summary>
		/// Gets the state of the alarms from bit-encoded value into list.
		/// </summary>
		/// <param name="alarmList">The alarm list.</param>
		/// <param name="momalarm">The momalarm.</param>
		/// <returns>
		/// List of indices and state.
		/// </returns>
		public List<AlarmItem> GetAlarmStateList(List<AlarmItem> alarmList, string momalarm)
		{
			// The passed list is changed in place and the same instance is returned.
			var retVal = alarmList;
			uint value = 0;

			// On a parse failure value stays 0, so every alarm in the list is reported as cleared.
			uint.TryParse(momalarm, out value);

			foreach (var item in retVal)
			{
				// A set bit gives state 2, a clear bit gives 0; no other state is produced here.
				item.AlarmState = HelperClass.BitFromUInt32(value, item.AlarmIndex) == true ? 2 : 0;
			}

			return retVal;
		}

		/// <summary>
		/// Generates bool list (each item has its own index -> [0..31]
		/// </summary>
		/// <param name="alarms">The alarms.</param>
		/// <returns>
		/// bool list.
		/// </returns>
		private List<bool> GenerateList(int alarms)
		{
			List<bool> retVal = new List<bool>();
			for (int i = 0; i < 32; i++)
			{
				retVal.Add(HelperClass.BitFromInt32(alarms, i));
			}

			return retVal;
		}

		/// <summary>
		/// Gets the alarm table for DigitDKF alarms.
		/// </summary>
		/// <param name="momalarm">The momalarm.</param>
		/// <returns>
		/// DKF Mode.
		/// </returns>
		public string GetDKFMode(string momalarm)
		{
			string retVal = string.Empty;
			uint actalarms = 0;

			string GetChNumber()
			{
				int chNumber = 0;
				bool bit6 = HelperClass.BitFromUInt32(actalarms, 6); //chanel 1-4 or 9-12
				bool bit7 = HelperClass.BitFromUInt32(actalarms, 7); //chanel 5-8 or 13-16
				bool bit8 = HelperClass.BitFromUInt32(actalarms, 8);

				// Bits 6 and 7 select the channel count while bit 8 must be clear; e.g. 0 gives "1
				// Ch", 64 gives "2 Ch", 128 gives "4 Ch", 192 gives "8 Ch".
				if (!bit6 && !bit7 && !bit8)
				{
					chNumber = 1;
				}
				else if (bit6 && !bit7 && !bit8)
				{
					chNumber = 2;
				}
				else if (!bit6 && bit7 && !bit8)
				{
					chNumber = 4;
				}
				else if (bit6 && bit7 && !bit8)
				{
					chNumber = 8;
				}
				else
					return string.Empty;

				return $"{chNumber} Ch";
			}

			// Text that is not an unsigned number gives an empty mode string.
			if (uint.TryParse(momalarm, out actalarms))
			{
				// Bit 5 set means band mode and the channel bits are ignored; e.g. 32 gives
				// "Band".
				bool isBand = HelperClass.BitFromUInt32(actalarms, 5);
				if (!isBand)
				{
					retVal = GetChNumber();
				}
				else
					retVal = "Band";
			}

			return retVal;
		}

		/// <summary>
		/// Converts int to ErrorLogType type or "Reset" if out of range
		/// </summary>
		/// <param name="type">Number as int</param>
		/// <returns>ErrorLogType or "Reset"</returns>
		public string GetLogType(int type)
		{
			// && binds tighter than ||, so 0 to 2 and 4 to 5 map to ErrorLogType names, while 3,
			// negatives and values above 5 give "Reset".
			if (type >= 0 && type <= 2 || type >= 4 && type <= 5)
			{
				return ((ErrorLogType)type).ToString();
			}

			return "Reset";

		}
		#endregion //Declarations for ErrorlogFunctionPage
	}
}

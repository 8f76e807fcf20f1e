/*
 * Builds and manages thirteen settings for one amplifier. Each setting pairs a display field with
 * an SNMP object, and that object's OID comes from a shared prefix plus the RF, slave and
 * amplifier indices. The constructor stores the indices and then calls InitFields, which creates
 * every pair, assigns it to its property and appends it to _fieldlist. ChangeDisplayIndex,
 * GetSNMPFields and SyncData walk the field list. GetFieldConfig instead names each property's
 * primary SNMP object directly.
 */
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
	/// <summary>
	/// Parameter block whose fields exist only after InitFields has run; until then the properties
	/// are null and _fieldlist may be null.
	/// </summary>
	public class AmpSettings : DevParamBlock
	{
		/// <summary>
		/// Position indices passed with _oidPreTag to GenerateOid; the constructor defaults each to
		/// 1 and must set them before InitFields so the OIDs reflect this amplifier.
		/// </summary>
		protected int _rfIndex;

		protected int _slaveIndex;

		protected int _ampIndex;

		/// <summary>
		/// Prefix that every OID template in InitFields begins with; it is handed to GenerateOid
		/// together with the three indices.
		/// </summary>
		protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

		/// <summary>
		/// Each property holds one display field joined to its SNMP object; InitFields assigns it
		/// and adds the same instance to _fieldlist, so both views share one object.
		/// </summary>
		public SNMPCommandField InputAttenuator
		{
			get;
			protected set;
		}

		public SNMPCommandField TargetForwardPower
		{
			get;
			protected set;
		}

		public SNMPCommandField UserMuteEnable
		{
			get;
			protected set;
		}

		public SNMPCommandField LowerAlarmThresholdEnable
		{
			get;
			protected set;
		}

		public SNMPCommandField LowerAlarmThreshold
		{
			get;
			protected set;
		}

		public SNMPCommandField AdapGainEnable
		{
			get;
			protected set;
		}

		public SNMPCommandField ChannelFrequency
		{
			get;
			protected set;
		}

		public SNMPCommandField ALCTargetLevel
		{
			get;
			protected set;
		}

		public SNMPCommandField ALCEnable
		{
			get;
			protected set;
		}

		public SNMPCommandField IFAttenuator1
		{
			get;
			protected set;
		}

		public SNMPCommandField IFAttenuator2
		{
			get;
			protected set;
		}

		public SNMPCommandField MuteThreshold
		{
			get;
			protected set;
		}

		public SNMPCommandField MuteThresholdEnable
		{
			get;
			protected set;
		}

		/// <summary>
		/// The indices are stored first because InitFields reads them to build every OID;
		/// reordering these lines would generate OIDs from unset values.
		/// </summary>
		public AmpSettings(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, EllaNix.IParam deviceparameters = null)
			: base(parameters, deviceparameters)
		{
			_rfIndex = rfIndex;
			_slaveIndex = slaveIndex;
			_ampIndex = ampIndex;
			InitFields(parameters);
		}

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// A fresh list on each call means calling InitFields again replaces the fields rather
			// than appending duplicates, and the properties are reassigned to match.
			_fieldlist = new List<SNMPCommandField>();
			// One configuration, taken from the same parameter dictionary, is shared by all
			// thirteen SNMP objects.
			SNMPConfig config = SNMPConfig.GetConfig(actparameters);
			CommandField fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Input Attenuator").SetID("INPUTATTEN").SetUnit("dB"), _deviceparameters, "---");
			// Every SNMP object is created with the same numeric arguments after the config; only
			// the OID template and display name vary between fields.
			SNMPChannel.SNMPField snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.15.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			InputAttenuator = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(InputAttenuator);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Target Forward Pwr.").SetID("TARGETFORWARDPOW").SetUnit("dBm"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.20.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			TargetForwardPower = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(TargetForwardPower);
			// Unlike most fields, this one gets no ID and an empty unit; the other enable flags
			// below set neither.
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Enable").SetUnit(""), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.40.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			UserMuteEnable = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(UserMuteEnable);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Lwr Alarm Threshold En."), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.55.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			LowerAlarmThresholdEnable = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(LowerAlarmThresholdEnable);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Lwr Alarm Threshold").SetID("LOWERALARMTHRESHOLD").SetUnit("dBm"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.60.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			LowerAlarmThreshold = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(LowerAlarmThreshold);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Adaptive Gain Enable"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.45.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			AdapGainEnable = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(AdapGainEnable);
			// The display field carries a converter for showing the raw value, and the
			// SNMPCommandField below receives a second converter as its last argument; the two are
			// meant as a pair, so changing one without the other breaks the round trip.
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Channel Frequency").SetID("FREQUP").SetUnit("MHz")
				.SetFieldValueConverter(AmplifierBaseParameters.DivisionByThousandsWithThreeDecimalFormatConverter), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.65.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			// The four nulls fill the optional constructor slots so the converter lands in the
			// right position.
			ChannelFrequency = new SNMPCommandField(fieldobject, snmpobject, null, null, null, null, AmplifierBaseParameters.MultiplyingByThousandsConverter);
			_fieldlist.Add(ChannelFrequency);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Target Level").SetID("ALCTARGETLEVEL").SetUnit("dBm"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.85.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			ALCTargetLevel = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(ALCTargetLevel);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Enable"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.80.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			ALCEnable = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(ALCEnable);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("IF Attenuator 1").SetID("IFATTENUATOR1").SetUnit("dB"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.16.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			IFAttenuator1 = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(IFAttenuator1);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("IF Attenuator 2").SetID("IFATTENUATOR2").SetUnit("dB"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.17.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			IFAttenuator2 = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(IFAttenuator2);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Threshold").SetID("MUTETHRESHOLD").SetUnit("dBm"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.75.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			MuteThreshold = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(MuteThreshold);
			fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Threshold Enable"), _deviceparameters, "---");
			snmpobject = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.70.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex), 2, config, fieldobject.DisplayName, -1, 2, 1500);
			MuteThresholdEnable = new SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(MuteThresholdEnable);
		}

		/// <summary>
		/// Gives every field the same display index; returns early when the list was never built.
		/// </summary>
		public override void ChangeDisplayIndex(int newindex)
		{
			if (_fieldlist == null)
			{
				return;
			}
			foreach (SNMPCommandField field in _fieldlist)
			{
				field.FieldObject.DisplayIndex = newindex;
			}
		}

		/// <summary>
		/// Always reports no block error, whatever the field values are.
		/// </summary>
		public override bool IsBlockError()
		{
			return false;
		}

		public override List<SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// Flattens each field into its primary SNMP object followed by its optional Ini and Fac
		/// objects, in list order. For example, a field with both extras yields three entries and
		/// one with neither yields one.
		/// </summary>
		public override List<object> GetSNMPFields()
		{
			List<object> snmpobjects = new List<object>();
			foreach (SNMPCommandField cf in FieldList)
			{
				snmpobjects.Add(cf.SNMPObject);
				if (cf.SNMPObjectIni != null)
				{
					snmpobjects.Add(cf.SNMPObjectIni);
				}
				if (cf.SNMPObjectFac != null)
				{
					snmpobjects.Add(cf.SNMPObjectFac);
				}
			}
			return snmpobjects;
		}

		/// <summary>
		/// Asks every field to sync with the given flags and returns true regardless of what each
		/// sync did.
		/// </summary>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (SNMPCommandField cf in FieldList)
			{
				cf.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		/// <summary>
		/// Returns the thirteen primary SNMP objects in a fixed order, the same as InitFields
		/// builds them; both flags are ignored, and Ini or Fac objects are not included.
		/// </summary>
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			return new List<object>
			{
				InputAttenuator.SNMPObject,
				TargetForwardPower.SNMPObject,
				UserMuteEnable.SNMPObject,
				LowerAlarmThresholdEnable.SNMPObject,
				LowerAlarmThreshold.SNMPObject,
				AdapGainEnable.SNMPObject,
				ChannelFrequency.SNMPObject,
				ALCTargetLevel.SNMPObject,
				ALCEnable.SNMPObject,
				IFAttenuator1.SNMPObject,
				IFAttenuator2.SNMPObject,
				MuteThreshold.SNMPObject,
				MuteThresholdEnable.SNMPObject
			};
		}

		/// <summary>
		/// A null list is passed over by the check below.
		/// </summary>
		public void RefreshAlarms(List<bool> alarmlist)
		{
			if (alarmlist != null)
			{
				alarmlist.Count.ToString();
			}
		}
	}
}

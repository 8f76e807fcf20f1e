/*
 * Exposes nine SNMP-backed settings of a device as one parameter block: the polarity and name of
 * four external alarm inputs, plus a fan-installed flag. The constructor hands the parameters to
 * the base class and then calls InitFields, which pairs each CommandField with an SNMPField bound
 * to an OID and collects the pairs in _fieldlist. GetSNMPFields, SyncData and GetFieldConfig walk
 * FieldList to export or refresh those fields. RefreshAlarms maps a list of flags onto the alarm
 * level of the four polarity fields, so InitFields has to have run before any of these are called.
 */
using MelveTro;
using Lextm.SharpSnmpLib;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;


namespace DEVICE_BRTM21
{
    public class ExternalAlarms : DevParamBlock
    {
        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // This runs after the base constructor has finished, so every field and the list
            // already exist before any other member of the block can be used.
            InitFields(parameters);
        }
        public SNMPCommandField Ext1Polarity { get { return _ext1polarity; } }
        public SNMPCommandField Ext2Polarity { get { return _ext2polarity; } }
        public SNMPCommandField Ext3Polarity { get { return _ext3polarity; } }
        public SNMPCommandField Ext4Polarity { get { return _ext4polarity; } }

        public SNMPCommandField Ext1Name { get { return _ext1name; } }
        public SNMPCommandField Ext2Name { get { return _ext2name; } }
        public SNMPCommandField Ext3Name { get { return _ext3name; } }
        public SNMPCommandField Ext4Name { get { return _ext4name; } }

        public SNMPCommandField FanInstalled { get { return _faninstalled; } }

        /// <summary>
        /// These stay null until InitFields assigns them, and the public properties return them as
        /// they are.
        /// </summary>
        SNMPCommandField _ext1polarity, _ext2polarity, _ext3polarity, _ext4polarity, _ext1name, _ext2name,
            _ext3name, _ext4name, _faninstalled;

        public override bool IsParameterMismatch()
        {
            // The result starts false and becomes true as soon as one field's MomText differs from
            // its MomDisplayText. The loop does not stop early, but the outcome is the same. A
            // null or empty list yields false.
            bool result = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField sxml in _fieldlist)
                {
                    if (sxml.FieldObject.MomText != sxml.FieldObject.MomDisplayText)
                        result = true;
                }
            }

            return result;
        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            SNMPConfig config;
            CommandField commandfield;
            SNMPField field;

            // A new list is created on every call, so running InitFields again replaces the fields
            // rather than adding duplicates.
            _fieldlist = new List<SNMPCommandField>();

            // All nine SNMPFields share this single config, which is built from the parameters
            // passed in.
            config = SNMPConfig.GetConfig(actparameters);

            // All four polarity fields receive the same ID, spelled as it stands, so the ID alone
            // cannot tell them apart.
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 1 Polarity").SetID("EXTALARMPOALARITY"),
                _deviceparameters, "---");
            // The polarity OIDs differ only in their last component, 1 to 4, which is the alarm
            // index. For example, alarm 3 ends in .2.3, and its name lives in the sibling column
            // at .3.3.
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", (byte)SnmpType.Integer32, config, commandfield.DisplayName,
               -1, 2, 1500);
            _ext1polarity = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext1Polarity);

            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 2 Polarity").SetID("EXTALARMPOALARITY"),
                _deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", (byte)SnmpType.Integer32, config, commandfield.DisplayName,
               -1, 2, 1500);
            _ext2polarity = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext2Polarity);

            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 3 Polarity").SetID("EXTALARMPOALARITY"),
                _deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", (byte)SnmpType.Integer32, config, commandfield.DisplayName,
              -1, 2, 1500);
            _ext3polarity = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext3Polarity);


            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 4 Polarity").SetID("EXTALARMPOALARITY"),
                _deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", (byte)SnmpType.Integer32, config, commandfield.DisplayName,
               -1, 2, 1500);
            _ext4polarity = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext4Polarity);

            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 1 Name").SetID("EXTALARM"),
                _deviceparameters, "---");
            // Names are read as OctetString, while polarity and the fan flag are Integer32. The
            // remaining arguments are the same for all nine fields.
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", (byte)SnmpType.OctetString, config, commandfield.DisplayName,
               -1, 2, 1500);
            _ext1name = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext1Name);

            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 2 Name").SetID("EXTALARM"),
                _deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", (byte)SnmpType.OctetString, config, commandfield.DisplayName,
              -1, 2, 1500);
            _ext2name = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext2Name);

            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 3 Name").SetID("EXTALARM"),
                _deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", (byte)SnmpType.OctetString, config, commandfield.DisplayName,
              -1, 2, 1500);
            _ext3name = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext3Name);


            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("External Alarm 4 Name").SetID("EXTALARM"),
                _deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", (byte)SnmpType.OctetString, config, commandfield.DisplayName,
              -1, 2, 1500);
            _ext4name = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(Ext4Name);

            // Unlike the eight alarm fields, this one gets no SetID call, which matters for the ID
            // check in GetFieldConfig.
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Fan Installed"),
                _deviceparameters, "---");
            // This OID ends in .0, marking a single scalar value rather than a table row like the
            // alarm entries.
            field = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", (byte)SnmpType.Integer32, config, commandfield.DisplayName,
              -1, 2, 1500);
            _faninstalled = new SNMPCommandField(commandfield, field);
            _fieldlist.Add(FanInstalled);
        }

        /// <summary>
        /// Each field is flattened into its main SNMP object, followed by its Ini and Fac objects
        /// only when these are not null. With neither present, the result holds nine objects, in
        /// the order InitFields added them.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) result.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) result.Add(field.SNMPObjectFac);
            }
            return result;
        }
        /// <summary>
        /// The two flags are passed unchanged to every field. The method returns true whatever the
        /// individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // A null list is ignored. A non-null list needs at least four entries, or indexing
            // throws ArgumentOutOfRangeException. Any entries beyond the fourth are ignored.
            if (alarmlist != null)
            {
                // A true flag sets level 2 and a false flag sets level 0. Only the polarity fields
                // are affected; the name and fan fields keep whatever level they had.
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ? 2 : 0);
            }
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                // A field is included only when its ID is not exactly string.Empty, and only its
                // main SNMPObject is added, never the Ini or Fac objects.
                if (field.FieldObject.ID != string.Empty)
                {
                    result.Add(field.SNMPObject);
                }
            }
            return result;
        }
    }
}

/*
 * Declares a parameter block of eleven SNMP-backed fields. InitFields builds each field by pairing
 * a CommandField (display name and ID) with an SNMPChannel.SNMPField (OID, type code and config),
 * wraps the pair in an SNMPCommandField and appends it to _fieldlist in a fixed order. The
 * constructor runs the base constructor first and then InitFields, after which the read-only
 * properties expose the built fields. GetSNMPFields and SyncData walk FieldList, while alarms,
 * mismatch checks and field configuration are left empty or constant for this block.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_DDAS.DDAS.ParameterBlocks.DemoData
{
    public class DemoData : DevParamBlock
    {
        /// <summary>
        /// Backing fields are assigned only in InitFields, so each property below returns null
        /// until InitFields has run.
        /// </summary>
        private SNMPCommandField _band1AdcRate;
        private SNMPCommandField _band1DacRate;
        private SNMPCommandField _aemMapSampleNumber;
        private SNMPCommandField _bandToMainMapSampleNumber;
        private SNMPCommandField _band1AdcFreq;
        private SNMPCommandField _band1DacFreq;
        private SNMPCommandField _rxALC;
        private SNMPCommandField _txALC;
        private SNMPCommandField _rxGain;
        private SNMPCommandField _txGain;
        private SNMPCommandField _channelPower;

        /// <summary>
        /// The base constructor runs first, then InitFields builds every field from the same
        /// parameter dictionary.
        /// </summary>
        public DemoData(Dictionary<String, String> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region "FIELDS"
        public SNMPCommandField Band1AdcRate
        {
            get
            {
                return _band1AdcRate;
            }
        }
        public SNMPCommandField Band1DacRate
        {
            get
            {
                return _band1DacRate;
            }
        }
        public SNMPCommandField AEMMapSampleNumber
        {
            get
            {
                return _aemMapSampleNumber;
            }
        }
        public SNMPCommandField BandToMainMapSampleNumber
        {
            get
            {
                return _bandToMainMapSampleNumber;
            }
        }

        public SNMPCommandField Band1AdcFreq
        {
            get
            {
                return _band1AdcFreq;
            }
        }
        public SNMPCommandField Band1DacFreq
        {
            get
            {
                return _band1DacFreq;
            }
        }
        public SNMPCommandField RXALC
        {
            get
            {
                return _rxALC;
            }
        }
        public SNMPCommandField TXALC
        {
            get
            {
                return _txALC;
            }
        }

        public SNMPCommandField RXGain
        {
            get
            {
                return _rxGain;
            }
        }
        public SNMPCommandField TXGain
        {
            get
            {
                return _txGain;
            }
        }
        public SNMPCommandField ChannelPower
        {
            get
            {
                return _channelPower;
            }
        }
        #endregion

        #region "FIELDS"
        /// <summary>
        /// A new list replaces _fieldlist on every call, so running this again discards the earlier
        /// fields instead of adding duplicates.
        /// </summary>
        protected override void InitFields(Dictionary<String, String> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField fld = null;
            SNMPChannel.SNMPField objfld = null;

            // The config is fetched once and the same reference is passed to all eleven SNMPField
            // objects below.
            config = SNMPConfig.GetConfig(actparameters);

            // Each block below follows the same steps: describe the field, bind it to an OID with
            // a type code, wrap both and add the result to _fieldlist. The fld and objfld locals
            // are reused, which works because each SNMPCommandField already holds the earlier
            // references before the locals are reassigned.
            fld = new CommandField("AU ADC Rate", "?", "ADCRATE", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.127.1.0", (Byte)2, config, fld.DisplayName);
            // Both trailing arguments are null, so no initial or factory SNMP object is attached.
            // GetSNMPFields tests for these nulls.
            _band1AdcRate = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(Band1AdcRate);

            fld = new CommandField("AU DAC Rate", "?", "DACRATE", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.127.5.0", (Byte)2, config, fld.DisplayName);
            _band1DacRate = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(Band1DacRate);

            fld = new CommandField("AU ADC Freq", "?", "ADCFREQ", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.127.15.0", (Byte)66, config, fld.DisplayName);
            _band1AdcFreq = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(Band1AdcFreq);

            fld = new CommandField("AU DAC Freq", "?", "DACFREQ", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.127.20.0", (Byte)66, config, fld.DisplayName);
            _band1DacFreq = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(Band1DacFreq);

            fld = new CommandField("AEM MAP Sample", "?", "AEMMAPSAMPLE", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.127.10.0", (Byte)2, config, fld.DisplayName);
            _aemMapSampleNumber = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(AEMMapSampleNumber);

            fld = new CommandField("MAIN MAP Sample", "?", "AEMMAPSAMPLE", "", _deviceparameters);
            // This OID sits under the ...10.7.2... subtree, unlike the ...10.40.1.10... subtree
            // used by the other fields.
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.7.2.127.5.1.1.1.1.0", (Byte)2, config, fld.DisplayName);
            _bandToMainMapSampleNumber = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(BandToMainMapSampleNumber);

            fld = new CommandField("RX Gain", "?", "RXGAIN", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.60.2.0", (Byte)2, config, fld.DisplayName);
            _rxGain = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(RXGain);


            fld = new CommandField("TX Gain", "?", "TXGAIN", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.65.2.0", (Byte)2, config, fld.DisplayName);
            _txGain = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(TXGain);

            fld = new CommandField("RX ALC", "?", "RXALC", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.35.2.0", (Byte)2, config, fld.DisplayName);
            _rxALC = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(RXALC);


            fld = new CommandField("TX ALC", "?", "TXALC", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.40.2.0", (Byte)2, config, fld.DisplayName);
            _txALC = new SNMPCommandField(fld, objfld, null, null);
            _fieldlist.Add(TXALC);

            // Channel Power passes empty strings where the other fields pass "?" and an ID, and it
            // uses type code 4 instead of 2 or 66.
            fld = new CommandField("Channel Power", "", "", "", _deviceparameters);
            objfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.15.10.40.1.10.1.10.0", (Byte)4, config, fld.DisplayName);
            _channelPower = new SNMPCommandField(fld, objfld, null, null);
            // This is the last of the eleven entries in _fieldlist.
            _fieldlist.Add(ChannelPower);
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        #endregion

        /// <summary>
        /// Flattens the fields into one object list: each field's main SNMP object, followed by its
        /// initial and factory objects when those are not null. For example, two fields with no
        /// extras give a list of two objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                list.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                    list.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    list.Add(item.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Left empty, so any alarm flags passed in are ignored by this block.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
        }

        public override Boolean IsBlockError()
        {
            return base.IsBlockError();
        }

        /// <summary>
        /// Always reports that no parameter mismatch exists.
        /// </summary>
        public override Boolean IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// Calls SyncValues on each field in list order and passes both flags through unchanged. It
        /// returns true whatever each sync does.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
                field.SyncValues(autorefresh, forcerefresh);

            return true;
        }

        /// <summary>
        /// Returns a new empty list whatever the flags are, so this block offers no field
        /// configuration.
        /// </summary>
        public override List<Object> GetFieldConfig(Boolean superuser, Boolean onlyconfig)
        {
            List<object> list = new List<object>();
            return list;
        }
    }

}

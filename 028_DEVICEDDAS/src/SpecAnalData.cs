/*
 * Gathers one link's spectrum analyser data over SNMP. It holds two control fields (state and
 * start/stop), three SNMP tables read as consecutive blocks, and local fields for start frequency,
 * auto refresh and max hold. The LinkID given to the constructor selects the base OID that every
 * SNMP address is built on. Each SyncData reads the control fields and tables, merges the table
 * points into SpectrumPoints, then runs HandleInternalStates, which can restart a sweep and folds
 * the new spectrum into HoldPoints. The local fields are not in the field list, so they are never
 * synced with the device.
 */
namespace DEVICE_DDAS
{
    using MelveTro;
    using EllaNix;
    using CommonHelpers;
    using DDAS.ParameterBlocks;
    using System.Collections.Generic;
    using System.Windows;

    public class SpecAnalData : DevParamBlock
    {
        private LinkID _link;
        private CommandField _autorefresh;
        private CommandField _maxhold;
        private SNMPCommandField _specanalstate;
        private CommandField _spectrumstartfreq;
        private SNMPCommandField _specanalstart;

        private SNMPDataTable _block1;
        private SNMPDataTable _block2;
        private SNMPDataTable _block3;
        /// <summary>
        /// SpectrumPoints is rebuilt from the three tables on every sync. HoldPoints keeps
        /// per-point maxima across syncs and is changed only by HandleMaxHold.
        /// </summary>
        private DatatDictionarytable _spectrumpoints;
        private DatatDictionarytable _holdpoints;

        /// <summary>
        /// Sample count passed to SpectrumPoints.RefreshData; it stays 200 until
        /// ModifySpectrumLimits sets another value.
        /// </summary>
        private int _samplecount = 200;

        public SpecAnalData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null):
            base(parameters, deviceparameters)
        {
            // _link must be set before InitFields, because InitFields builds every OID from
            // GetBaseOid(this._link).
            this._link = link;
            this.InitFields(parameters);
        }

        #region objects and properties
        public CommandField AutoRefresh
        {
            get
            {
                return this._autorefresh;
            }
        }

        public CommandField MaxHold
        {
            get
            {
                return this._maxhold;
            }
        }

        public SNMPCommandField SpecAnalState
        {
            get
            {
                return this._specanalstate;
            }
        }

        public CommandField SpectrumStartFreq
        {
            get
            {
                return this._spectrumstartfreq;
            }
        }

        public SNMPCommandField SpecAnalStart
        {
            get
            {
                return this._specanalstart;
            }
        }

        public SNMPDataTable Block1
        {
            get
            {
                return this._block1;
            }
        }

        public SNMPDataTable Block2
        {
            get
            {
                return this._block2;
            }
        }

        public SNMPDataTable Block3
        {
            get
            {
                return this._block3;
            }
        }

        public DatatDictionarytable SpectrumPoints
        {
            get
            {
                return this._spectrumpoints;
            }
        }

        public DatatDictionarytable HoldPoints
        {
            get
            {
                return this._holdpoints;
            }
        }
        #endregion

        #region object functions
        /// <summary>
        /// Runs at the end of SyncData, after the control fields have been read and the spectrum
        /// has been merged.
        /// </summary>
        private void HandleInternalStates()
        {
            // handle changes in the spectrum state for autorefresh
            if (this._autorefresh.IsEnabled && this._specanalstate.FieldObject.MomText != "1")
                this._specanalstart.FieldObject.SetCommandValue("1");

            // Max hold works on the freshly merged spectrum, so while MaxHold is enabled each sync
            // folds the latest sweep into HoldPoints.
            HandleMaxHold(this.SpectrumPoints.DataPoints, this._maxhold.IsEnabled);
        }

        /// <summary>
        /// Merges actdata into HoldPoints one point at a time, keeping the larger Value for each
        /// key and adding keys not yet held. For key 5 with a held Value of -40, a new -35 replaces
        /// it and a new -50 leaves -40. On equal values the held point stays. When maxholdmode is
        /// false nothing changes, so earlier maxima remain.
        /// </summary>
        public void HandleMaxHold(Dictionary<int,DataStruct> actdata, bool maxholdmode)
        {
            if (maxholdmode)
            {
                // process the spectrum and set the maxhold points
                if (actdata != null)
                {
                    foreach (var pointitem in actdata)
                    {
                        // Reads HoldPoints.DataPoints directly, which works because InitFields
                        // gives it an empty dictionary.
                        if (HoldPoints.DataPoints.ContainsKey(pointitem.Key))
                            HoldPoints.DataPoints[pointitem.Key] = (actdata[pointitem.Key].Value > HoldPoints.DataPoints[pointitem.Key].Value) ? actdata[pointitem.Key] : HoldPoints.DataPoints[pointitem.Key];
                        else
                            HoldPoints.DataPoints.Add(pointitem.Key, pointitem.Value);
                    }
                }
                // Assigns the dictionary back to its own property, so whatever the DataPoints
                // setter does runs once per call, even when actdata was null.
                HoldPoints.DataPoints = HoldPoints.DataPoints;
            }            
        }

        /// <summary>
        /// Stores frequencystart divided by 1000 as the start-frequency text, so 2400000 becomes
        /// "2400". samplecount takes effect at the next SyncData. The start-frequency field is
        /// local, so nothing is sent to the device.
        /// </summary>
        public void ModifySpectrumLimits(double frequencystart, int samplecount)
        {
            // convert to whatever scaling it takes.
            this._spectrumstartfreq.SetMomValue((frequencystart / 1000).ToString(), false, false);
            this._samplecount = samplecount;
        }
        #endregion

        #region private functions
        /// <summary>
        /// Returns the OID prefix for the link. Any LinkID other than UPLINK or DOWNLINK gives an
        /// empty string, so the fields would then be addressed by their suffixes alone.
        /// </summary>
        private string GetBaseOid(LinkID actlink)
        {
            string returnval = string.Empty;
            switch (actlink)
            {
                case LinkID.UPLINK:
                    returnval = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.80";
                    break;
                case LinkID.DOWNLINK:
                    returnval = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.80";
                    break;
                default:
                    break;
            }

            return returnval;

        }

        /// <summary>
        /// Builds the two control fields, the three table blocks and the local fields from one
        /// SNMPConfig; only the state and start/stop fields go into the field list.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            MelveTro.SNMPConfig actconfig = null;
            CommonHelpers.CommandField objectfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            CommonHelpers.CommandFieldConfig commandconfig = null;

            this._fieldlist = new List<SNMPCommandField>();
            actconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            commandconfig = new CommandFieldConfig()
                .SetDisplayName("Spectrum State");
            objectfield = new CommonHelpers.CommandField(commandconfig, this._deviceparameters, "---");
            // HandleInternalStates treats a state MomText other than "1" as the signal to write a
            // start command.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(this.GetBaseOid(this._link) + ".8.0", 2, actconfig, objectfield.DisplayName);
            this._specanalstate = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(SpecAnalState);

            commandconfig = new CommandFieldConfig()
                .SetDisplayName("Spectrum StartStop");            
            objectfield = new CommonHelpers.CommandField(commandconfig, this._deviceparameters, "---");
            // Writing "1" to this field is how HandleInternalStates and SpecAnalManager start a
            // sweep, and writing "0" is how the manager stops it.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(this.GetBaseOid(this._link) + ".5.0", 2, actconfig, objectfield.DisplayName);
            this._specanalstart = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(SpecAnalStart);

            // The three tables sit at consecutive ".10.1.n" suffixes, and their numeric arguments
            // step by 128 (0, 128, 256) from one block to the next; SyncData merges them in this
            // order.
            this._block1 = new SNMPDataTable(this.GetBaseOid(this._link) + ".10.1.2",
                128, 0, actparameters, this._deviceparameters);
            this._block2 = new SNMPDataTable(this.GetBaseOid(this._link) + ".10.1.3",
                128, 128, actparameters, this._deviceparameters);
            this._block3 = new SNMPDataTable(this.GetBaseOid(this._link) + ".10.1.4",
                128, 256, actparameters, this._deviceparameters);

            this._spectrumpoints = new DatatDictionarytable();
            this._holdpoints = new DatatDictionarytable();
            // HoldPoints gets an empty dictionary here because HandleMaxHold reads it and adds to
            // it directly; SpectrumPoints' dictionary is not set here.
            this._holdpoints.DataPoints = new Dictionary<int, DataStruct>();

            commandconfig = new CommandFieldConfig()
                .SetDisplayName("Spectrum Start Freq");
            this._spectrumstartfreq = new CommonHelpers.CommandField(commandconfig, this._deviceparameters, "---");
            commandconfig = new CommandFieldConfig()
                .SetDisplayName("AutoRefresh");
            this._autorefresh = new CommonHelpers.CommandField(commandconfig, this._deviceparameters, "---");
            // Both flags start disabled, so neither the automatic restart nor max hold runs until
            // IsEnabled is set.
            this._autorefresh.IsEnabled = false;
            commandconfig = new CommandFieldConfig()
                .SetDisplayName("MaxHold");
            this._maxhold = new CommonHelpers.CommandField(commandconfig, this._deviceparameters, "---");
            this._maxhold.IsEnabled = false;
        }

        /// <summary>
        /// Order matters here. The tables must sync before their TablePoints are merged, and the
        /// merge must finish before HandleInternalStates reads SpectrumPoints. autorefresh and
        /// forcerefresh reach the control fields but not the tables, whose SyncData is called
        /// without arguments.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fielditem in this.FieldList)
            {
                fielditem.SyncValues(autorefresh, forcerefresh);
            }
            this._block1.SyncData();
            this._block2.SyncData();
            this._block3.SyncData();
            List<Dictionary<int, SNMPCommandField>> tableitems = new List<Dictionary<int, SNMPCommandField>>();
            tableitems.Add(this._block1.TablePoints);
            tableitems.Add(this._block2.TablePoints);
            tableitems.Add(this._block3.TablePoints);
            this._spectrumpoints.RefreshData(tableitems, this._samplecount);

            HandleInternalStates();

            return true;
        }

        /// <summary>
        /// Lists the control fields first, then the fields of block 1, 2 and 3, each appended as
        /// returned.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> returnlist = new List<SNMPCommandField>();
            returnlist.AddRange(this.FieldList);
            returnlist.AddRange(this._block1.GetFields());
            returnlist.AddRange(this._block2.GetFields());
            returnlist.AddRange(this._block3.GetFields());
            return returnlist;
        }

        /// <summary>
        /// Works like GetFields but with SNMP objects: each control field's primary object plus its
        /// Ini and Fac objects when not null, then each block's own SNMP field list.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> returnlist = new List<object>();
            foreach (var fielditem in this.FieldList)
            {
                returnlist.Add(fielditem.SNMPObject);
                if (fielditem.SNMPObjectIni != null)
                    returnlist.Add(fielditem.SNMPObjectIni);
                if (fielditem.SNMPObjectFac != null)
                    returnlist.Add(fielditem.SNMPObjectFac);
            }
            returnlist.AddRange(this._block1.GetSNMPFields());
            returnlist.AddRange(this._block2.GetSNMPFields());
            returnlist.AddRange(this._block3.GetSNMPFields());
            return returnlist;
        }
        #endregion
    }
}

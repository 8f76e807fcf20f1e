/*
 * Represents one module of a device as a block of display fields, each read over SNMP and some
 * also writable. The constructor calls InitFields, which builds every field and stores it in the
 * shared _fieldlist in a fixed order. SyncData, ChangeDisplayIndex, the SNMP object lists and the
 * alarm checks all walk that list or name fields one by one. IsBlockError calls ISModuleDisabled
 * every time it runs, and when the connection text is not accepted that call blanks all readings
 * except the connection field itself. SetAdaptiveGain and IsParameterMismatch work only on the
 * writable gain, level and mute fields.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonHelpers;
using Lextm.SharpSnmpLib;

namespace DEVICE_BRTL33
{
/// <summary>
/// Holds 23 SNMP-backed fields plus one local status field. Fifteen fields only read a value. Eight
/// also carry two more SNMP objects, ini and fac, built from the same OID with the column number
/// one and two higher.
/// </summary>
public class LSawModuleData : DevParamBlock
{
    /// <summary>
    /// A plain CommandField with no SNMP object. It is never added to _fieldlist, so SyncData,
    /// ClearField and the SNMP object lists all skip it, and only ISModuleDisabled changes its
    /// state.
    /// </summary>
    private CommandField _moduleenabled;
    /// <summary>
    /// The fields from here on are SNMP-backed and are filled only by InitFields. Each wraps a
    /// display object (FieldObject) and one to three SNMP objects.
    /// </summary>
    private SNMPCommandField _moduleconnected;
    private SNMPCommandField _moduleversion;
    private SNMPCommandField _synt;
    private SNMPCommandField _temperature;
    private SNMPCommandField _overdrivestate;
    private SNMPCommandField _overdrivelevel;
    private SNMPCommandField _forwardpower;
    private SNMPCommandField _current;
    private SNMPCommandField _supplyvoltage;
    private SNMPCommandField _pamstate;
    private SNMPCommandField _alcregvolt;
    private SNMPCommandField _pamcurrent;
    private SNMPCommandField _mutestate;
    private SNMPCommandField _gainmin;
    private SNMPCommandField _gainmax;
    private SNMPCommandField _gain;
    private SNMPCommandField _displaygain;
    private SNMPCommandField _alc;
    private SNMPCommandField _overdriveprot;
    private SNMPCommandField _freq;
    private SNMPCommandField _muteen;
    private SNMPCommandField _mutelevel;
    private SNMPCommandField _mutespeed;
    /// <summary>
    /// InitFields runs after the base constructor has finished. It gets the same parameter
    /// dictionary, and SNMPConfig.GetConfig builds the SNMP settings every field shares from it.
    /// </summary>
    public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
    {
        this.InitFields(parameters);
    }
    
    public CommandField ModuleEnabled
    {
        get
        {
            return this._moduleenabled;
        }
    }
    
    public SNMPCommandField ModuleConnected
    {
        get
        {
            return this._moduleconnected;
        }
    }
    
    public SNMPCommandField ModuleVersion
    {
        get
        {
            return this._moduleversion;
        }
    }
    
    public SNMPCommandField Synt
    {
        get
        {
            return this._synt;
        }
    }
    
    public SNMPCommandField Temperature
    {
        get
        {
            return this._temperature;
        }
    }
    
    public SNMPCommandField OverdriveState
    {
        get
        {
            return this._overdrivestate;
        }
    }
    
    public SNMPCommandField OverdriveLevel
    {
        get
        {
            return this._overdrivelevel;
        }
    }
    
    public SNMPCommandField ForwardPower
    {
        get
        {
            return this._forwardpower;
        }
    }
    
    public SNMPCommandField Current
    {
        get
        {
            return this._current;
        }
    }
    
    public SNMPCommandField SupplyVoltage
    {
        get
        {
            return this._supplyvoltage;
        }
    }
    
    public SNMPCommandField PAMState
    {
        get
        {
            return this._pamstate;
        }
    }
    
    public SNMPCommandField ALCRegVolt
    {
        get
        {
            return this._alcregvolt;
        }
    }
    
    public SNMPCommandField PAMCurrent
    {
        get
        {
            return this._pamcurrent;
        }
    }
    
    public SNMPCommandField MuteState
    {
        get
        {
            return this._mutestate;
        }
    }
    
    public SNMPCommandField GainMin
    {
        get
        {
            return this._gainmin;
        }
    }
    
    public SNMPCommandField GainMax
    {
        get
        {
            return this._gainmax;
        }
    }
    
    public SNMPCommandField Gain
    {
        get
        {
            return this._gain;
        }
    }
    
    public SNMPCommandField DisplayGain
    {
        get
        {
            return this._displaygain;
        }
    }
    
    public SNMPCommandField ALC
    {
        get
        {
            return this._alc;
        }
    }
    
    public SNMPCommandField OverdriveProt
    {
        get
        {
            return this._overdriveprot;
        }
    }
    
    public SNMPCommandField Freq
    {
        get
        {
            return this._freq;
        }
    }
    
    public SNMPCommandField MuteEn
    {
        get
        {
            return this._muteen;
        }
    }
    
    public SNMPCommandField MuteLevel
    {
        get
        {
            return this._mutelevel;
        }
    }
    
    public SNMPCommandField MuteSpeed
    {
        get
        {
            return this._mutespeed;
        }
    }
    
    /// <summary>
    /// Pushes the new index onto the display object of every SNMP field and then lets the base
    /// class apply it too.
    /// </summary>
    public override void ChangeDisplayIndex(int newindex)
    {
        // _fieldlist stays null until InitFields has run, so before that only the base class
        // update happens.
        if ((this._fieldlist != null))
        {
            foreach (SNMPCommandField snmpfield in this._fieldlist)
            {
                snmpfield.FieldObject.DisplayIndex = newindex;
            }
        }
        base.ChangeDisplayIndex(newindex);
    }
    
    /// <summary>
    /// Builds every field in the same four steps: configure a CommandField, create its SNMP get
    /// object (plus ini and fac objects for writable fields), wrap them in an SNMPCommandField and
    /// append it to _fieldlist. The order of appending sets the order SyncData, GetFields and
    /// GetSNMPFields use.
    /// </summary>
    protected override void InitFields(Dictionary<string, string> actparameters)
    {
        // Prefix for the name passed to each SNMP object, e.g. "Uplink " + "Temperature" gives
        // "Uplink Temperature".
        string name = "Uplink ";
        this._fieldlist = new System.Collections.Generic.List<SNMPCommandField>();
        // The locals below are reused from field to field. After the Gain field, snmpsetini and
        // snmpsetfac still hold the previous writable field's objects, so each read-only field
        // passes null literally instead of these locals.
        SNMPConfig snmpconfig = null;
        CommandField fieldobject = null;
        MelveTro.SNMPChannel.SNMPField snmpget = null;
        MelveTro.SNMPChannel.SNMPField snmpsetini = null;
        MelveTro.SNMPChannel.SNMPField snmpsetfac = null;
        // One SNMPConfig instance is built here and passed to every SNMP object in the block.
        snmpconfig = SNMPConfig.GetConfig(actparameters);
        // Starts with the placeholder text "---" and stays visible. Its enabled state and alarm
        // level are set later by ISModuleDisabled.
        this._moduleenabled = new CommandField("", "", "", "", null, "---", System.Windows.Visibility.Visible);
        // The ID "MCONN" is what ISModuleDisabled uses to spare this field when it blanks the
        // others, so changing the ID here changes that behaviour.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetNameID("ModuleConnected").SetID("MCONN").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InConnectedConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTL33Parameters.OnOffAlarmConverter)), this._deviceparameters);
        // The arguments after the data type (-1, 2, 1500) are the same for every SNMP object in
        // this block.
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        // The three null arguments after the get object are ini and fac, so this field is
        // read-only.
        this._moduleconnected = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.ModuleConnected);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Version").SetNameID("ModuleVersion"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.2.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._moduleversion = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.ModuleVersion);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer").SetNameID("Synt").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InLockUnlockConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.5.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._synt = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.Synt);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetNameID("Temperature").SetUnit("°C"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._temperature = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.Temperature);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetNameID("OverdriveState").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InOverdriveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTL33Parameters.OverdriveAlarmConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.8.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._overdrivestate = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.OverdriveState);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetNameID("OverdriveLevel").SetUnit("dB"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.9.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._overdrivelevel = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.OverdriveLevel);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetNameID("ForwardPower").SetUnit("dBm"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.10.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._forwardpower = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.ForwardPower);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetNameID("Current").SetUnit("A"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.13.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._current = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.Current);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetNameID("SupplyVoltage").SetUnit("V"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.14.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._supplyvoltage = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.SupplyVoltage);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Module State").SetNameID("PAMState").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InPamConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTL33Parameters.PamAlarmConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.15.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._pamstate = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.PAMState);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetNameID("ALCRegVolt").SetUnit("V"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.20.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._alcregvolt = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.ALCRegVolt);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetNameID("PAMCurrent").SetUnit("A"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.25.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._pamcurrent = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.PAMCurrent);

        // Unlike the readings above, this OID sits under the 100.2 branch, and the field turns its
        // control visible through SetControlVisible.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute State").SetNameID("MuteState").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InActiveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTL33Parameters.ActiveAlarmConverter)).SetControlVisible(System.Windows.Visibility.Visible), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.18.0", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._mutestate = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.MuteState);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Min").SetUnit("dB").SetNameID("GainMin"), this._deviceparameters);
        // GainMin and GainMax are read as Integer32, while most readings above are OctetString.
        // They are read-only but kept in _fieldlist.
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.11.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._gainmin = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.GainMin);
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Max").SetUnit("dB").SetNameID("GainMax"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.12.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._gainmax = new SNMPCommandField(fieldobject, snmpget, null, null, null, null, null);
        this._fieldlist.Add(this.GainMax);
        // The first writable field: the get, ini and fac OIDs below differ only in the column
        // number 2, 3 and 4.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Base Gain").SetNameID("Gain").SetUnit("dB").SetID("GAIN").SetGroupID("UP"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.2.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.3.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.4.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        // Passing non-null ini and fac objects here is what makes this field show up in the ini
        // and factory parts of GetSNMPFields.
        this._gain = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.Gain);
        // Gets its own OID columns 8, 9 and 10, while its CommandField settings match the Gain
        // field above.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Base Gain").SetNameID("Gain").SetUnit("dB").SetID("GAIN").SetGroupID("UP"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.8.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.9.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.10.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._displaygain = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.DisplayGain);
        // ALC is exchanged as an OctetString and shown through TruncConverter. Its get, ini and
        // fac objects are columns 2, 3 and 4 of the 3.1 table.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetNameID("ALC").SetUnit("dBm").SetID("ALC").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.TruncConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.1", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.3.1", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.4.1", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._alc = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.ALC);
        // The same converter is set for displayed values and for sent values, so both directions
        // go through InEnabledDisabledConverter.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetNameID("OverdriveProt").SetID("OVERP").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTL33Parameters.InEnabledDisabledConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.2.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.3.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.4.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._overdriveprot = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.OverdriveProt);
        // NameID is "Frequency" while the property is Freq. Any lookup by NameID must use
        // "Frequency".
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ").SetNameID("Frequency").SetID("FREQUP").SetUnit("MHz"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.2.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.3.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.4.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._freq = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.Freq);
        // The mute settings use the 100.2.17 table. Enable reads column 2 and writes columns 3 and
        // 4.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute").SetNameID("MuteEn").SetID("MUTE").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTL33Parameters.InEnabledDisabledConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.2.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.3.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.4.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._muteen = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.MuteEn);
        // Mute level continues the same table with columns 5, 6 and 7, as an OctetString shown
        // through TruncConverter.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Level").SetNameID("MuteLevel").SetID("MUTEL").SetUnit("dBm").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.TruncConverter)), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.5.1", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.6.1", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.7.1", (byte)SnmpType.OctetString, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._mutelevel = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.MuteLevel);
        // Mute time uses columns 8, 9 and 10 and is the last field appended, so it comes last in
        // every list built from _fieldlist.
        fieldobject = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Time").SetNameID("MuteSpeed").SetID("MUTES").SetUnit("(s)"), this._deviceparameters);
        snmpget = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.8.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.9.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        snmpsetfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.10.1", (byte)SnmpType.Integer32, snmpconfig, (name + fieldobject.DisplayName), -1, 2, 1500);
        this._mutespeed = new SNMPCommandField(fieldobject, snmpget, snmpsetini, snmpsetfac, null, null, null);
        this._fieldlist.Add(this.MuteSpeed);
    }
    
    /// <summary>
    /// Sets an alarm level for each field from one entry of the caller's flag list: level 2 when
    /// the flag is true, 0 when false. The list must reach every CenterAlarms index used here, or
    /// the List indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public override void RefreshAlarms(List<bool> alarmlist)
    {
        this.Synt.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LSYNT] ? 2 : 0));
        this.Temperature.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LTEMP] ? 2 : 0));
        this.OverdriveLevel.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LOVERDRIVE] ? 2 : 0));
        // Forward power is always reset to level 0, whatever the flags say.
        this.ForwardPower.FieldObject.SetAlarmLevel(0);
        this.Current.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LSAWCURRENT] ? 2 : 0));
        this.SupplyVoltage.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LSUPPLYVOLTAGE] ? 2 : 0));
        this.PAMCurrent.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LPAMCURRENT] ? 2 : 0));
        this.Synt.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LSYNT] ? 2 : 0));
    }
    
    /// <summary>
    /// Decides whether the module counts as disconnected, and as a side effect updates the status
    /// and readings. Returns true when disconnected.
    /// </summary>
    public bool ISModuleDisabled()
    {
        // The connection field is synced first, so the text checked next comes from a fresh read
        // instead of the last polling pass.
        this.ModuleConnected.SyncValues();
        // Both sides are uppercased, so "Connected" becomes "CONNECTED" and matches. Any text
        // other than the two literals, including an empty one, counts as disconnected.
        if (((this.ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED") 
                    && (this.ModuleConnected.FieldObject.MomText.ToUpper() != "ELÉRHETŐ")))
        {
            // Blanks every field except the connection field, so a missing module does not go on
            // showing its last readings.
            foreach (SNMPCommandField snmpfield in this.FieldList)
            {
                if ((snmpfield.FieldObject.ID != "MCONN"))
                {
                    snmpfield.FieldObject.ClearField();
                }
            }
            // The status field is disabled and gets alarm level 2 while the module is gone.
            this.ModuleEnabled.IsEnabled = false;
            this.ModuleEnabled.SetAlarmLevel(2);
            return true;
        }
        // A connected module re-enables the status field and clears its alarm. Fields blanked
        // earlier are filled again only by later syncs.
        this.ModuleEnabled.IsEnabled = true;
        this.ModuleEnabled.SetAlarmLevel(0);
        return false;
    }
    
    /// <summary>
    /// When adapstate is true, turns off the four gain-related controls. When false, turns them
    /// back on. Frequency and the mute controls are never changed here.
    /// </summary>
    public void SetAdaptiveGain(bool adapstate)
    {
        if (adapstate)
        {
            this.DisplayGain.FieldObject.IsEnabled = false;
            this.Gain.FieldObject.IsEnabled = false;
            this.ALC.FieldObject.IsEnabled = false;
            this.OverdriveProt.FieldObject.IsEnabled = false;

            return;
        }
        else
        {
            this.DisplayGain.FieldObject.IsEnabled = true;
            this.Gain.FieldObject.IsEnabled = true;
            this.ALC.FieldObject.IsEnabled = true;
            this.OverdriveProt.FieldObject.IsEnabled = true;
        }
    }
    /// <summary>
    /// Hands out FieldList from the base class, which InitFields filled with the 23 fields.
    /// </summary>
    public override System.Collections.Generic.List<SNMPCommandField> GetFields()
    {
        return this.FieldList;
    }
    
    /// <summary>
    /// For each field in list order, adds its get object and then its ini and fac objects when
    /// present. With 15 read-only and 8 writable fields, that gives 15 + 8 × 3 = 39 objects.
    /// </summary>
    public override System.Collections.Generic.List<object> GetSNMPFields()
    {
        System.Collections.Generic.List<object> retlist = new System.Collections.Generic.List<object>();
        foreach (SNMPCommandField field in this.FieldList)
        {
            // This overload adds SNMPObject without checking it. The flag overload below skips it
            // when it is null.
            retlist.Add(field.SNMPObject);
            if ((field.SNMPObjectIni != null))
            {
                retlist.Add(field.SNMPObjectIni);
            }

            if ((field.SNMPObjectFac != null))
            {
                retlist.Add(field.SNMPObjectFac);
            }
        }
        return retlist;
    }
    
    /// <summary>
    /// Syncs every field in list order and passes both flags through unchanged. Returns true
    /// whatever the individual syncs do.
    /// </summary>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
        foreach (SNMPCommandField field in this.FieldList)
        {
            field.SyncValues(autorefresh, forcerefresh);
        }
        return true;
    }
    
    /// <summary>
    /// Reports an error when any field shows an alarm level other than 0, or when ISModuleDisabled
    /// finds the module disconnected.
    /// </summary>
    public override bool IsBlockError()
    {
        bool blockerror = false;
        // The loop never stops early. It only sets the flag, so the result is the same as stopping
        // at the first alarming field.
        foreach (SNMPCommandField snmpfield in this._fieldlist)
        {
            if ((snmpfield.FieldObject.IsAlarm != 0))
            {
                blockerror = true;
            }
        }
        // The single | evaluates both sides, so ISModuleDisabled always runs here: it re-reads the
        // connection and, when the module is gone, blanks the readings and raises the module alarm
        // even if no field was in alarm. The block counts as in error when some field alarms
        // or the module is disconnected.
        return (blockerror | this.ISModuleDisabled());
    }
    
    /// <summary>
    /// Compares the two texts held by each of the eight writable fields. The first pair that
    /// differs makes the result true, and thanks to || the rest are not checked.
    /// </summary>
    public override bool IsParameterMismatch()
    {
        return ((this.DisplayGain.FieldObject.MomDisplayText != this.DisplayGain.FieldObject.MomText) 
                    || ((this.Gain.FieldObject.MomDisplayText != this.Gain.FieldObject.MomText) 
                    || ((this.ALC.FieldObject.MomDisplayText != this.ALC.FieldObject.MomText) 
                    || ((this.OverdriveProt.FieldObject.MomDisplayText != this.OverdriveProt.FieldObject.MomText) 
                    || ((this.Freq.FieldObject.MomDisplayText != this.Freq.FieldObject.MomText) 
                    || ((this.MuteEn.FieldObject.MomDisplayText != this.MuteEn.FieldObject.MomText) 
                    || ((this.MuteLevel.FieldObject.MomDisplayText != this.MuteLevel.FieldObject.MomText) 
                    || (this.MuteSpeed.FieldObject.MomDisplayText != this.MuteSpeed.FieldObject.MomText))))))));
    }
    
    /// <summary>
    /// Returns get objects only, never ini or fac objects. The superuser argument does not change
    /// what is returned.
    /// </summary>
    public override System.Collections.Generic.List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
        System.Collections.Generic.List<object> retlist = new System.Collections.Generic.List<object>();
        // With onlyconfig, returns the get objects of the eight writable fields.
        if (onlyconfig)
        {
            retlist.Add(this.DisplayGain.SNMPObject);
            retlist.Add(this.Gain.SNMPObject);
            retlist.Add(this.ALC.SNMPObject);
            retlist.Add(this.OverdriveProt.SNMPObject);
            retlist.Add(this.Freq.SNMPObject);
            retlist.Add(this.MuteEn.SNMPObject);
            retlist.Add(this.MuteLevel.SNMPObject);
            retlist.Add(this.MuteSpeed.SNMPObject);
        }
        else
        {
            // Otherwise returns 21 get objects: every SNMP field except GainMin and GainMax, and
            // here DisplayGain comes before Gain.
            retlist.Add(this.ModuleConnected.SNMPObject);
            retlist.Add(this.ModuleVersion.SNMPObject);
            retlist.Add(this.Synt.SNMPObject);
            retlist.Add(this.Temperature.SNMPObject);
            retlist.Add(this.OverdriveState.SNMPObject);
            retlist.Add(this.OverdriveLevel.SNMPObject);
            retlist.Add(this.ForwardPower.SNMPObject);
            retlist.Add(this.Current.SNMPObject);
            retlist.Add(this.SupplyVoltage.SNMPObject);
            retlist.Add(this.PAMState.SNMPObject);
            retlist.Add(this.ALCRegVolt.SNMPObject);
            retlist.Add(this.PAMCurrent.SNMPObject);
            retlist.Add(this.MuteState.SNMPObject);
            retlist.Add(this.DisplayGain.SNMPObject);
            retlist.Add(this.Gain.SNMPObject);
            retlist.Add(this.ALC.SNMPObject);
            retlist.Add(this.OverdriveProt.SNMPObject);
            retlist.Add(this.Freq.SNMPObject);
            retlist.Add(this.MuteEn.SNMPObject);
            retlist.Add(this.MuteLevel.SNMPObject);
            retlist.Add(this.MuteSpeed.SNMPObject);
        }
        return retlist;
    }

    /// <summary>
    /// Like the parameterless overload, but the flags pick which extra objects to include. With
    /// isIni false and isFactory true: 15 + 8 + 8 = 31 objects. With both false: one get object per
    /// field, 23 in all.
    /// </summary>
    public override System.Collections.Generic.List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
    {
        List<object> retlist = new List<object>();
        foreach (SNMPCommandField field in this.FieldList)
        {
            if ((field.SNMPObject != null))
            {
                retlist.Add(field.SNMPObject);
            }

            // The single & evaluates both sides, and the object is added only when it exists and
            // isIni is true.
            if ((field.SNMPObjectIni != null) & isIni)
            {
                retlist.Add(field.SNMPObjectIni);
            }

            if ((field.SNMPObjectFac != null) & isFactory)
            {
                retlist.Add(field.SNMPObjectFac);
            }
        }
        return retlist;
    }
}
}

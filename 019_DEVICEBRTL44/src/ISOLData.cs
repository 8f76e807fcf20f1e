/*
 * Holds the ISOL settings and result table of one link direction as SNMP-backed fields. The
 * constructor stores the direction and the FREQCODE parameter before calling InitFields, which
 * needs both. The direction picks the base OID for every address, plus the frequency field's ID
 * and group, and the frequency code's bandwidth sets the table length. Four scalar fields go into
 * the field list while the table is kept apart. GetFields, SyncData and the GetSNMPFields
 * overloads therefore handle the scalars first and then the table.
 */
namespace DEVICE_BRTL44
{
  using System.Collections.Generic;
  using CommonHelpers;
  using System.Net.NetworkInformation;
  using MelveTro;
  using DEVICE_BRTL44.BRTL44.ParameterBlocks;

  /// <summary>
  /// ISOL data block for one link direction.
  /// </summary>
  public class ISOLData : DevParamBlock
  {
    /// <summary>
    /// Set only in the constructor; it selects the addresses and IDs built in InitFields.
    /// </summary>
    private LinkID _link;
    private string _freqcode;
    private SNMPCommandField _startfreq;
    private SNMPCommandField _isolstate;
    private SNMPCommandField _isolstart;
    private SNMPCommandField _isolvalidcount;
    private SNMPDataTable _isoltable;

    public ISOLData(LinkID link, Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) :
      base(parameters, deviceparameters)
    {
      _link = link;
      // A missing key leaves _freqcode null, and that value is then passed on to the bandwidth
      // lookup.
      parameters.TryGetValue("FREQCODE",out this._freqcode);
      InitFields(parameters);
    }

    public SNMPCommandField StartFreq
    {
      get { return _startfreq; }
    }

    public SNMPCommandField ISOLState
    {
      get { return _isolstate; }
    }

    public SNMPCommandField ISOLStart
    {
      get { return _isolstart; }
    }

    public SNMPCommandField ISOLValidCount
    {
      get { return _isolvalidcount; }
    }

    public SNMPDataTable ISOLTable
    {
      get { return _isoltable; }
    }

    private string GetBaseOid(LinkID actlink)
    {
      // Any LinkID other than the two cases returns this empty string, so the addresses become
      // bare suffixes such as ".3.0".
      string rv = string.Empty;
      switch (actlink)
      {
        case LinkID.UPLINK:
          rv = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75";
          break;
        case LinkID.DOWNLINK:
          rv = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.75";
          break;
      }

      return rv;
    }

    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      this._fieldlist = new List<SNMPCommandField>();
      SNMPConfig snmpconfig = null;
      CommandField fld = null;

      snmpconfig = (SNMPConfig)SNMPConfig.GetConfig(actparameters);
      // The ID and group follow the direction: UPLINK gives FREQUPWITHSDROFFSET in group UP, and
      // any other value gives the DOWN pair.
      fld = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Start Frequency").SetUnit("MHz").SetID(_link == LinkID.UPLINK ? "FREQUPWITHSDROFFSET" : "FREQDOWNWITHSDROFFSET").SetGroupID(_link == LinkID.UPLINK ? "UP" : "DOWN"), _deviceparameters);
      SNMPChannel.SNMPField snmp = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".3.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._startfreq = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(StartFreq);
      
      fld = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL State"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".8.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._isolstate = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(ISOLState);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Start"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".5.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._isolstart = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(ISOLStart);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Valid Count"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".7.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._isolvalidcount = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(ISOLValidCount);

      // Table size depends on the channel bandwidth
      double bw = HelperClass.ProcessCountryCode(this._freqcode)["BANDWIDTH"];
      // Example: bandwidth 8 gives 181 table entries, while a bandwidth of 7 or less, not being
      // above 7, gives 66.
      int isolcount = bw > 7 ? 181 : 66;
      // The table is not added to _fieldlist; the methods below append its fields and objects
      // separately.
      this._isoltable = new SNMPDataTable(GetBaseOid(_link) + ".10.1.2", isolcount, 0, actparameters, _deviceparameters);
    }

    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField field in FieldList)
      {
        // Scalars sync with autorefresh true regardless of the argument, with only forcerefresh
        // passed through, and the table then syncs with fixed flags.
        field.SyncValues(true, forcerefresh);
      }

      this.ISOLTable.SyncData(true, false);
      return true;
    }

    public override List<SNMPCommandField> GetFields()
    {
      List<SNMPCommandField> fldlst = new List<SNMPCommandField>();
      fldlst.AddRange(this.FieldList);
      // Scalar fields come first, followed by the table's fields.
      fldlst.AddRange(this._isoltable.GetFields());

      return fldlst;
    }

    public override List<object> GetSNMPFields()
    {
      List<object> lst = new List<object>();
      foreach (SNMPCommandField field in FieldList)
      {
        lst.Add(field.SNMPObject);
        if (field.SNMPObjectIni != null)
        {
          lst.Add(field.SNMPObjectIni);
        }

        if (field.SNMPObjectFac != null)
        {
          lst.Add(field.SNMPObjectFac);
        }
      }

      lst.AddRange(this._isoltable.GetSNMPFields());
      return lst;
    }

    public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
    {
      List<object> lst = new List<object>();
      foreach (SNMPCommandField field in FieldList)
      {
        lst.Add(field.SNMPObject);
        if ((field.SNMPObjectIni != null) && IsIni)
        {
          lst.Add(field.SNMPObjectIni);
        }

        if ((field.SNMPObjectFac != null) && IsFactory)
        {
          lst.Add(field.SNMPObjectFac);
        }
      }

      // The flags are forwarded, so the table applies the same Ini and Factory filtering as the
      // scalars above.
      lst.AddRange(this._isoltable.GetSNMPFields(IsFactory, IsIni));
      return lst;
    }
  }
}

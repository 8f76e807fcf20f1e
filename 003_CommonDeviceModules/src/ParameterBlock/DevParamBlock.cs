using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace CommonDeviceModules.ParameterBlock
{
  /// <summary>
  /// Base for a block of SNMP fields. Derived classes fill _fieldlist in InitFields, and the checks
  /// below treat a null list as having no fields.
  /// </summary>
  public class DevParamBlock : ISNMPBlock
  {
    #region local parameters
    protected IParam _deviceparameters;
    #endregion

    #region private members
    private CommandField _blockenabled;
    protected List<SNMPCommandField> _fieldlist;
    public enum CheckMode
    {
      /// <summary> compare reading value to ini </summary>
      ReadIni = 0,
      /// <summary> compare reading value to set value </summary>
      ReadSet = 1
    }
    #endregion

    #region constructor
    public DevParamBlock(Dictionary<string, string> parameters, IParam deviceparameters = null, BlockConfig blockConfig = null)
    {
      _deviceparameters = deviceparameters;
    }
    #endregion
    #region members
    /// <summary>
    /// Describes where a block's OIDs sit; OldPart and NewPart are meant as the arguments for
    /// ReplaceOid. ModuleIndex defaults to 1.
    /// </summary>
    public class BlockConfig
    {
      public BlockConfig(int slaveIndex, int rfIndex, string preOid, string oldPart, string newPart, int moduleIndex = 1)
      {
        SlaveIndex = slaveIndex;
        RfIndex = rfIndex;
        PreOid = preOid;
        OldPart = oldPart;
        NewPart = newPart;
        ModuleIndex = moduleIndex;
      }
      public int ModuleIndex { get; protected set; }
      public int SlaveIndex { get; protected set; }
      public int RfIndex { get; protected set; }
      public string PreOid { get; protected set; }
      public string OldPart { get; protected set; }
      public string NewPart { get; protected set; }
    }

    public CommandField BlockEnabled
    {
      get { return _blockenabled; }
    }

    public List<SNMPCommandField> FieldList
    {
      get { return _fieldlist; }
    }

    #endregion
    #region functions

    /// <summary>
    /// generates a new oid by replacing
    /// parts of the original oid by some
    /// new numbers.
    /// This method helps to create the oids
    /// for the corresponding RF modules of the device.
    /// </summary>
    /// <param name="oid">The original oid</param>
    /// <param name="oldPart">The old part of the oid to be replaced</param>
    /// <param name="newPart">The new part of the oid to be used</param>
    /// <returns>oid with replaced parts</returns>
    protected string ReplaceOid(string oid, string oldPart, string newPart)
    {
      // A null or empty oldPart leaves the oid unchanged; string.Replace would throw on an empty
      // search value. Replace swaps every occurrence, not just the first. For example,
      // ReplaceOid(".1.5.3.5", ".5", ".7") gives ".1.7.3.7".
      if (!string.IsNullOrEmpty(oldPart))
      {
        if (oid.Contains(oldPart))
          return oid.Replace(oldPart, newPart);
      }
      return oid;
    }

    /// <summary>
    /// initializes the SNMPCommandFields
    /// </summary>
    /// <param name="actparameters"></param>
    protected virtual void InitFields(Dictionary<string, string> actparameters)
    {

    }

    public virtual void ChangeDisplayIndex(int newindex)
    {

    }

    /// <summary>
    /// Updates the alarm fields of the block with the current state
    /// </summary>
    public virtual void RefreshAlarms(List<bool> alarmlist)
    {
    }

    /// <summary>
    /// Check all block monitoring fields for errors
    /// </summary>
    /// <returns>true if any field shows an error.</returns>
    public virtual bool IsBlockError()
    {
      bool returnval = false;
      // The loop runs to the end instead of stopping at the first hit. The result is true if any
      // field has a non-zero IsAlarm.
      if (_fieldlist != null)
        foreach (SNMPCommandField field in _fieldlist)
        {
          if (field.FieldObject.IsAlarm != 0)
            returnval = true;
        }
      return returnval;
    }

    /// <summary>
    /// Check if parameters displayed are identical to the entered values
    /// Was used to check if a different logpage had been configured than
    /// requested by setting it.
    /// </summary>
    public virtual bool IsParameterMismatch()
    {
      bool returnval = false;
      if (_fieldlist != null)
        foreach (SNMPCommandField field in _fieldlist)
        {
          // Plain string inequality, so the comparison is ordinal and case-sensitive.
          if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
            returnval = true;
        }
      return returnval;
    }

    /// <summary>
    /// Applies the same checks as IsParameterMismatch(CheckMode), but to the given list. A null
    /// list yields false.
    /// </summary>
    protected bool ValidatParameters(List<SNMPCommandField> toValidate, CheckMode checkMode)
    {
      bool isMismatch = false;
      if (toValidate != null)
      {
        foreach (SNMPCommandField field in toValidate)
        {
          switch (checkMode)
          {
            case CheckMode.ReadIni:
              // A field is flagged only when the reading matches neither the ini value nor the
              // default, and the ini value differs from the default. An ini value equal to the
              // default never flags. With ini "5", default "0" and reading "0", nothing is
              // flagged.
              if ((field.FieldObject.MomText != field.FieldObject.INITEXT &&
                   field.FieldObject.MomText != field.FieldObject.DefaultValue) &&
                  field.FieldObject.INITEXT != field.FieldObject.DefaultValue)
              {
                isMismatch = true;
              }
              break;
            case CheckMode.ReadSet:
              // A field is flagged when the reading differs from the display text and the ini
              // value also differs from the display text.
              if (field.FieldObject.MomText != field.FieldObject.MomDisplayText &&
                  field.FieldObject.MomText != field.FieldObject.MomDisplayText &&
                  field.FieldObject.INITEXT != field.FieldObject.MomDisplayText)
              {
                isMismatch = true;
              }
              break;
          }
        }
      }
      return isMismatch;
    }
    public virtual bool IsParameterMismatch(CheckMode checkMode)
    {
      bool returnval = false;
      if (_fieldlist != null)
        foreach (SNMPCommandField field in _fieldlist)
        {
          switch (checkMode)
          {
            case CheckMode.ReadIni:
              if ((field.FieldObject.MomText != field.FieldObject.INITEXT &&
                   field.FieldObject.MomText != field.FieldObject.DefaultValue) &&
                  field.FieldObject.INITEXT != field.FieldObject.DefaultValue)
              {
                returnval = true;
              }
              break;
            case CheckMode.ReadSet:
              if (field.FieldObject.MomText != field.FieldObject.MomDisplayText &&
                  field.FieldObject.MomText != field.FieldObject.MomDisplayText &&
                  field.FieldObject.INITEXT != field.FieldObject.MomDisplayText)
              {
                returnval = true;
              }
              break;
          }
        }
      return returnval;
    }

    /// <summary>
    /// Labels are looked up by NameID, not by ID. If the translation comes back null or empty,
    /// the current DisplayName is kept, so an untranslated key never blanks a label.
    /// </summary>
    public virtual void TranslateFields(TranslateText translate, Language language)
    {
      foreach (SNMPCommandField cmdField in _fieldlist)
      {
        string displayname = translate(cmdField.FieldObject.NameID, language);
        cmdField.FieldObject.DisplayName = (!string.IsNullOrEmpty(displayname)) ? displayname : cmdField.FieldObject.DisplayName;
      }
    }

    public virtual List<SNMPCommandField> GetFields()
    {
      return FieldList;
    }

    public virtual List<object> GetSNMPFields()
    {
      return OverridesGetSNMPFields(typeof(bool), typeof(bool)) ? GetSNMPFields(true, true) : new List<object>();
    }
    /// <summary>
    /// A call with no arguments binds to the parameterless overload above, not to this one, because
    /// C# prefers the candidate that needs no omitted optional arguments.
    /// Each form hands on to the one the block overrides.
    /// </summary>
    public virtual List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
    {
      return OverridesGetSNMPFields() ? GetSNMPFields() : new List<object>();
    }

    private bool OverridesGetSNMPFields(params Type[] parameters)
    {
      return GetType().GetMethod(nameof(GetSNMPFields), parameters).DeclaringType != typeof(DevParamBlock);
    }

    public virtual bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      return false;
    }

    public virtual List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      return new List<object>();
    }
    #endregion

  }
}

/*
 * Entry type codes named by GetLogType, plus the read and write delegates the error-log classes
 * call for SNMP access.
 */
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRDF38.BRDF38.ParameterBlocks.ErrorHistory {
  public enum ErrorLogType {
    OK,
    Cleared,
    New,
    Changed = 4,
    Unchanged = 5,
  }

  public delegate bool ReadList(List<SNMPCommandField> fieldsToRead, Action<int, bool> progressCallback = null);
  public delegate bool SetField(SNMPCommandField field, object valueToSet);
}

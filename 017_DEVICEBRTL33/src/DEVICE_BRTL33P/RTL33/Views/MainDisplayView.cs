/*
 * Builds a fixed set of CommandField captions, each created with a lookup key and a default
 * English text, and exposes each one through a read-only property. The constructor calls
 * IniFields, which creates every field, stores it in its own private field and also appends it to
 * _fieldList. Captions change only when a caller has assigned Translate and CurrentLanguage and
 * then calls ApplyTransation. That method walks _fieldList and swaps each DisplayName for the
 * looked-up text, keeping the current caption when the lookup returns null or an empty string.
 * Setting CurrentLanguage alone leaves every caption untouched until ApplyTransation runs again.
 */
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTL33P.RTL33.Views
{
    /// <summary>
    /// Each caption is reachable two ways: through a named property for code that needs one
    /// specific caption, and through _fieldList for the bulk translation pass. Both paths lead to
    /// the same CommandField instance, so a DisplayName changed through one is seen through the
    /// other. The private fields are only ever assigned inside IniFields, so the set of captions is
    /// fixed once the constructor returns.
    /// </summary>
    public class MainDisplayView : ITranslatable
    {
        /// <summary>
        /// Passed unchanged as the second argument of every Translate call in ApplyTransation, and
        /// read nowhere else in the class. It has no initializer, so until the setter runs it holds
        /// the default value of the Language type.
        /// </summary>
        private Language _currentlanguage;
        /// <summary>
        /// Delegate used as the lookup from a caption key and a language to display text. It stays
        /// null until a caller assigns it through the Translate property. ApplyTransation invokes
        /// it without checking for null, so calling ApplyTransation first throws a
        /// NullReferenceException on the first field.
        /// </summary>
        private TranslateText _translate = null;

        /// <summary>
        /// Holds each CommandField built by IniFields, in creation order, and is the only path
        /// ApplyTransation uses to reach the captions. A new caption that gets a private field and
        /// a property but is never added here is never translated and keeps its default text.
        /// </summary>
        private List<CommandField> _fieldList = null;

        /// <summary>
        /// These null initializers never survive construction, because the constructor calls
        /// IniFields and that method assigns every field in this class. The declaration order of
        /// the fields has no effect on behaviour; only the order of the Add calls in IniFields
        /// decides the order of _fieldList.
        /// </summary>
        private CommandField _queryTime = null;
        private CommandField _saveIni = null;
        private CommandField _recallIni = null;
        private CommandField _recallFactory = null;
        private CommandField _restart = null;
        private CommandField _screenshotActualTab = null;
        private CommandField _screenshotAllTabs = null;
        private CommandField _displayMode = null;
        private CommandField _autoMode = null;
        private CommandField _manualMode = null;
        private CommandField _refresh = null;
        private CommandField _parameterType = null;
        private CommandField _parameter = null;
        private CommandField _set = null;
        private CommandField _read = null;
        private CommandField _initial = null;
        private CommandField _factory = null;

        /// <summary>
        /// This block holds mixed-case entries such as "Alarm Settings" alongside separate
        /// upper-case entries such as "ALARM SETTINGS". They are distinct fields with distinct
        /// keys, AlarmSettings and AlarmSettingsTitle, so a translation table needs an entry for
        /// each one or the missing one keeps its English default.
        /// </summary>
        private CommandField _deviceMain = null;
        private CommandField _powerManager = null;
        private CommandField _alarmSettings = null;
        private CommandField _alarmSettingsTitle = null;
        private CommandField _networkSettings = null;
        private CommandField _networkSettingsTitle = null;
        private CommandField _snmpSettings = null;
        private CommandField _snmpSettingsTitle = null;
        private CommandField _userManagement = null;
        private CommandField _configManagement = null;
        private CommandField _factoryTab = null;

        /// <summary>
        /// The key of _chanelGain is not taken from its property name; IniFields gives it the
        /// literal "ChannelGain". Translation lookups for this field therefore use that spelling,
        /// not "ChanelGain".
        /// </summary>
        private CommandField _factoryMain = null;
        private CommandField _ampComp = null;
        private CommandField _optionalCapabilities = null;
        private CommandField _sdrOptionalCapabilities = null;
        private CommandField _chanelGain = null;
        private CommandField _uplink = null;
        private CommandField _downlink = null;

        private CommandField _detailedInformation = null;
        private CommandField _isolationMeasurement = null;
        private CommandField _timeDomain = null;
        private CommandField _frequencyDomain = null;
        private CommandField _spectrumAnalyzer = null;
        private CommandField _uplinkSpectrum = null;
        private CommandField _downlinkSpectrum = null;

        private CommandField _filterManagement = null;
        private CommandField _externalAlarms = null;
        private CommandField _history = null;
        private CommandField _viewManual = null;

        /// <summary>
        /// _centerModule is declared here before _rfStage, but IniFields creates it after
        /// _digitalFilter. In _fieldList it therefore comes after both of them.
        /// </summary>
        private CommandField _channelSettings = null;
        private CommandField _opMode = null;
        private CommandField _notIndMacro = null;
        private CommandField _indMacro = null;
        private CommandField _notIndOffset = null;
        private CommandField _indOffset = null;
        private CommandField _offset = null;
        private CommandField _freqUnit = null;
        private CommandField _frequency = null;
        private CommandField _channel = null;
        private CommandField _centerModule = null;
        private CommandField _rfStage = null;
        private CommandField _digitalFilter = null;

        private CommandField _editRemark = null;
        private CommandField _currentUser = null;
        private CommandField _saveReport = null;
        private CommandField _saveConf = null;

        private CommandField _lastSavedConf = null;
        private CommandField _openConf = null;
        private CommandField _selectedConf = null;
        private CommandField _uploadSelectedConf = null;
        private CommandField _uploadResult = null;
        private CommandField _viewSelectedFile = null;

        /// <summary>
        /// The key and the default text follow different casing here. For example the key
        /// "DigitalFilterUplink" has the default text "Digital Filter UPLINK", so a translator
        /// matches on the key and is free to choose its own casing.
        /// </summary>
        private CommandField _digitalFilterUplink = null;
        private CommandField _digitalFilterDownlink = null;
        private CommandField _sawModuleUplink = null;
        private CommandField _sawModuleDownlink = null;

        private CommandField _factorySettings = null;
        private CommandField _saveFactory = null;
        private CommandField _firstTimeFactory = null;

        private CommandField _cnvmDeep = null;
        private CommandField _cnvmShallow = null;
        private CommandField _uplinkForwardTable = null;
        private CommandField _downlinkForwardTable = null;
        private CommandField _uplinkOverdriveTable = null;
        private CommandField _downlinkOverdriveTable = null;
        private CommandField _refreshLowcase = null;
        private CommandField _apply = null;
        private CommandField _folderSelect = null;
        private CommandField _doubleClick = null;

        private CommandField _targetChannel = null;
        private CommandField _uploadFilter = null;

        private CommandField _filterName = null;
        private CommandField _filterID = null;
        private CommandField _filterVersion = null;
        private CommandField _filterDescription = null;
        private CommandField _compatibility = null;
        private CommandField _groupDelay = null;

        /// <summary>
        /// For CH1 through CH10 and BAND, the default text is identical to the key. When a language
        /// has no entry for them, the captions show exactly "CH1" … "CH10" and "BAND".
        /// </summary>
        private CommandField _ch1 = null;
        private CommandField _ch2 = null;
        private CommandField _ch3 = null;
        private CommandField _ch4 = null;
        private CommandField _ch5 = null;
        private CommandField _ch6 = null;
        private CommandField _ch7 = null;
        private CommandField _ch8 = null;
        private CommandField _ch9 = null;
        private CommandField _ch10 = null;
        private CommandField _band = null;

        private CommandField _powerManagerTitle = null;
        private CommandField _settings = null;
        private CommandField _clone = null;
        private CommandField _changeAuthKey = null;
        private CommandField _changePrivKey = null;
        private CommandField _enable = null;
        private CommandField _disable = null;
        private CommandField _delete = null;
        private CommandField _changePrivilage = null;
        private CommandField _authProtocol = null;
        private CommandField _privProtocol = null;
        private CommandField _status = null;
        private CommandField _storage = null;
        private CommandField _privilege = null;
        private CommandField _userName = null;
        private CommandField _parameterName = null;

        private CommandField _date = null;
        private CommandField _from = null;
        private CommandField _to = null;
        private CommandField _applyFilter = null;
        private CommandField _clearFilter = null;
        private CommandField _filterOptions = null;
        private CommandField _appliedFilter = null;
        private CommandField _deviceTime = null;
        private CommandField _numberOfEntries = null;
        private CommandField _memoryUsage = null;
        private CommandField _selectedDateTime = null;
        private CommandField _currentDateTime = null;
        private CommandField _clearHistory = null;
        private CommandField _refreshHistory = null;
        private CommandField _refreshHistoryPortion = null;
        private CommandField _exportData = null;
        private CommandField _timeOfChange = null;
        private CommandField _newValue = null;
        private CommandField _progressLabel = null;
        private CommandField _entriesToQuery = null;

        private CommandField _fanInstallation = null;
        private CommandField _installed = null;
        private CommandField _notInstalled = null;
        private CommandField _openPolarity = null;
        private CommandField _closedPolarity = null;
        private CommandField _alarmActivePolarity = null;
        private CommandField _currentAlarmName = null;
        private CommandField _currentName = null;
        private CommandField _disableAllDry = null;
        private CommandField _disableAllTrap = null;
        private CommandField _enableAllDry = null;
        private CommandField _enableAllTrap = null;
        private CommandField _polaritySettingsTitle = null;

        /// <summary>
        /// Most default texts in this block end in a trailing space, such as "Temperature " and
        /// "PAM State ". That space belongs to the default string only; a translated value replaces
        /// the whole string, so any spacing has to be part of the translated text itself.
        /// </summary>
        private CommandField _start = null;
        private CommandField _stop = null;
        private CommandField _clear = null;
        private CommandField _autoRefreshLabel = null;
        private CommandField _fitToScreen = null;
        private CommandField _maxHoldLabel = null;
        private CommandField _actSignalLevel = null;
        private CommandField _maxHoldSignalLevel = null;
        private CommandField _dBmAt = null;
        private CommandField _validSamples = null;
        private CommandField _uplinkIsolationLevel = null;
        private CommandField _downlinkIsolationLevel = null;
        private CommandField _modState = null;
        private CommandField _synthesizer = null;
        private CommandField _temp = null;
        private CommandField _alcOverd = null;
        private CommandField _power = null;
        private CommandField _current = null;
        private CommandField _supply = null;
        private CommandField _mute = null;
        private CommandField _pamState = null;
        private CommandField _pamCurrent = null;
        private CommandField _powerAlarm = null;
        private CommandField _trapSettings = null;

        /// <summary>
        /// IniFields runs inside the constructor, so every property returns a non-null CommandField
        /// as soon as the object exists. At that point each DisplayName still holds its default
        /// English text, because no translation happens here.
        /// </summary>
        public MainDisplayView ()
        {
            IniFields();
        }

        /// <summary>
        /// The setter only stores the value. Switching from one language to another has no visible
        /// effect until ApplyTransation is called again.
        /// </summary>
        public Language CurrentLanguage { get => _currentlanguage; set => _currentlanguage = value; }
        /// <summary>
        /// Expected to be assigned before ApplyTransation is called. The delegate receives a NameID
        /// and CurrentLanguage and returns the caption text; returning null or an empty string
        /// means "keep the current caption".
        /// </summary>
        public TranslateText Translate { get => _translate; set => _translate = value; }

        /// <summary>
        /// Rewrites captions in place, so the result shows through the properties and through any
        /// other holder of the same CommandField instances. It can be called repeatedly. The
        /// fallback keeps whatever caption is current, not the original default. Example: after one
        /// pass a field shows a translated text X; a later pass with a language whose lookup
        /// returns "" for that key leaves X in place, not the English default.
        /// </summary>
        public void ApplyTransation()
        {
            // Visits fields in the order IniFields added them, starting with QueryTime and ending
            // with TrapSettings. Translate is called once per entry, so the number of lookups
            // equals the size of the list.
            foreach (var field in _fieldList)
            {
                // The key passed is the NameID set through SetNameID in IniFields. For every field
                // except _chanelGain, that key is the name of its public property.
                var value = Translate(field.NameID, CurrentLanguage);
                // string.IsNullOrEmpty treats null and "" the same way, and both keep the current
                // DisplayName. A caption made only of spaces is not empty, so a value of " "
                // replaces the caption with a blank-looking one.
                field.DisplayName = !string.IsNullOrEmpty(value)? value : field.DisplayName;
            }
        }

        /// <summary>
        /// Each property has only a getter, so callers cannot swap a CommandField for another. They
        /// can still change the object they receive, for example its DisplayName, and that change
        /// is shared with _fieldList.
        /// </summary>
        public CommandField QueryTime { get => _queryTime; }
        public CommandField SaveIni { get => _saveIni; }
        public CommandField RecallIni { get => _recallIni; }
        public CommandField RecallFactory { get => _recallFactory; }
        public CommandField Restart { get => _restart; }
        public CommandField ScreenshotActualTab { get => _screenshotActualTab; }
        public CommandField ScreenshotAllTabs { get => _screenshotAllTabs; }
        public CommandField DisplayMode { get => _displayMode;  }
        public CommandField AutoMode { get => _autoMode;  }
        public CommandField ManualMode { get => _manualMode;  }
        public CommandField Refresh { get => _refresh;  }
        public CommandField ParameterType { get => _parameterType; }
        public CommandField Parameter { get => _parameter;  }
        public CommandField Set { get => _set;  }
        public CommandField Read { get => _read;  }
        public CommandField Initial { get => _initial; }
        /// <summary>
        /// Factory has the key "Factory" and the default text "FACTORY". FactoryTab has the key
        /// "FactoryTab" and the default text "Factory". They are separate captions and are
        /// translated independently.
        /// </summary>
        public CommandField Factory { get => _factory;  }
        public CommandField DeviceMain { get => _deviceMain; }
        public CommandField PowerManager { get => _powerManager; }
        public CommandField AlarmSettings { get => _alarmSettings; }
        public CommandField AlarmSettingsTitle { get => _alarmSettingsTitle; }
        public CommandField NetworkSettings { get => _networkSettings; }
        public CommandField NetworkSettingsTitle { get => _networkSettingsTitle; }
        public CommandField SNMPSettings { get => _snmpSettings; }
        public CommandField SNMPSettingsTitle { get => _snmpSettingsTitle; }
        public CommandField UserManagement { get => _userManagement; }
        public CommandField ConfigManagement { get => _configManagement; }
        public CommandField FactoryTab { get => _factoryTab; }

        public CommandField FactoryMain { get => _factoryMain; }
        public CommandField AmpComp { get => _ampComp; }
        public CommandField OptionalCapabilities { get => _optionalCapabilities;  }
        public CommandField SDROptionalCapabilities { get => _sdrOptionalCapabilities;  }
        /// <summary>
        /// The property name is ChanelGain, but its field's key is "ChannelGain". Renaming this
        /// property does not change the key, unlike the nameof-based properties.
        /// </summary>
        public CommandField ChanelGain { get => _chanelGain;  }
        public CommandField Uplink { get => _uplink;  }
        public CommandField Downlink { get => _downlink;  }

        public CommandField DetailedInformation { get => _detailedInformation; }
        public CommandField IsolationMeasurement { get => _isolationMeasurement;  }
        public CommandField TimeDomain { get => _timeDomain;  }
        public CommandField FrequencyDomain { get => _frequencyDomain;  }
        public CommandField SpectrumAnalyzer { get => _spectrumAnalyzer;  }
        public CommandField UplinkSpectrum { get => _uplinkSpectrum;  }
        public CommandField DownlinkSpectrum { get => _downlinkSpectrum;  }

        public CommandField FilterManagement { get => _filterManagement; }
        public CommandField ExternalAlarms { get => _externalAlarms;  }
        public CommandField History { get => _history;  }
        public CommandField ViewManual { get => _viewManual;  }

        public CommandField ChannelSettings { get => _channelSettings; }
        public CommandField OpMode { get => _opMode; }
        public CommandField NotIndMacro { get => _notIndMacro; }
        public CommandField IndMacro { get => _indMacro; }
        public CommandField NotIndOffset { get => _notIndOffset; }
        public CommandField IndOffset { get => _indOffset; }
        public CommandField Offset { get => _offset; }
        public CommandField FreqUnit { get => _freqUnit; }
        public CommandField Frequency { get => _frequency; }
        public CommandField Channel { get => _channel; }
        public CommandField CenterModule { get => _centerModule; }
        public CommandField RFStage { get => _rfStage; }
        public CommandField DigitalFilter { get => _digitalFilter; }

        public CommandField EditRemark { get => _editRemark; }
        public CommandField CurrentUser { get => _currentUser; }
        public CommandField SaveReport { get => _saveReport; }
        public CommandField SaveConf { get => _saveConf; }

        public CommandField LastSavedConf { get => _lastSavedConf; }
        public CommandField OpenConf { get => _openConf; }
        public CommandField SelectedConf { get => _selectedConf; }
        public CommandField UploadSelectedConf { get => _uploadSelectedConf; }
        public CommandField UploadResult { get => _uploadResult; }
        public CommandField ViewSelectedFile { get => _viewSelectedFile; }

        public CommandField DigitalFilterUplink { get => _digitalFilterUplink; }
        public CommandField DigitalFilterDownlink { get => _digitalFilterDownlink; }
        public CommandField SawModuleUplink { get => _sawModuleUplink;  }
        public CommandField SawModuleDownlink { get => _sawModuleDownlink;  }

        public CommandField FactorySettings { get => _factorySettings; }
        public CommandField SaveFactory { get => _saveFactory; }
        public CommandField FirstTimeFactory { get => _firstTimeFactory; }

        public CommandField CNVMDeep { get => _cnvmDeep;  }
        public CommandField CNVMShallow { get => _cnvmShallow;  }
        public CommandField UplinkForwardTable { get => _uplinkForwardTable;  }
        public CommandField DownlinkForwardTable { get => _downlinkForwardTable;  }
        public CommandField UplinkOverdriveTable { get => _uplinkOverdriveTable;  }
        public CommandField DownlinkOverdriveTable { get => _downlinkOverdriveTable;  }
        /// <summary>
        /// RefreshLowcase and Refresh are separate captions with the keys "RefreshLowcase" and
        /// "Refresh". Their default texts are "Refresh" and "REFRESH".
        /// </summary>
        public CommandField RefreshLowcase { get => _refreshLowcase; }
        public CommandField Apply { get => _apply;  }
        public CommandField FolderSelect { get => _folderSelect; }
        public CommandField DoubleClick { get => _doubleClick; }

        public CommandField TargetChannel { get => _targetChannel; }
        public CommandField UploadFilter { get => _uploadFilter; }

        public CommandField FilterName { get => _filterName; }
        public CommandField FilterID { get => _filterID; }
        public CommandField FilterVersion { get => _filterVersion; }
        public CommandField FilterDescription { get => _filterDescription; }
        /// <summary>
        /// The key "Compatibility" comes from this property name, while the default text is "FILTER
        /// APP.:". A lookup table must use the property name as the key, not the visible default
        /// text.
        /// </summary>
        public CommandField Compatibility { get => _compatibility; }
        public CommandField GroupDelay { get => _groupDelay; }

        public CommandField CH1 { get => _ch1; }
        public CommandField CH2 { get => _ch2; }
        public CommandField CH3 { get => _ch3; }
        public CommandField CH4 { get => _ch4; }
        public CommandField CH5 { get => _ch5; }
        public CommandField CH6 { get => _ch6; }
        public CommandField CH7 { get => _ch7; }
        public CommandField CH8 { get => _ch8; }
        public CommandField CH9 { get => _ch9; }
        public CommandField CH10 { get => _ch10; }
        public CommandField BAND { get => _band; }

        public CommandField PowerManagerTitle { get => _powerManagerTitle; }
        public CommandField Settings { get => _settings; }
        public CommandField Clone { get => _clone; }
        public CommandField ChangeAuthKey { get => _changeAuthKey; }
        public CommandField ChangePrivKey { get => _changePrivKey; }
        public CommandField Enable { get => _enable; }
        public CommandField Disable { get => _disable; }
        public CommandField Delete { get => _delete; }
        /// <summary>
        /// The key is spelled "ChangePrivilage", exactly as this property name, while the default
        /// text reads "Change Privilege". Translation entries have to use the key's spelling.
        /// </summary>
        public CommandField ChangePrivilage { get => _changePrivilage; }
        public CommandField AuthProtocol { get => _authProtocol; }
        public CommandField PrivProtocol { get => _privProtocol; }
        public CommandField Status { get => _status; }
        public CommandField Storage { get => _storage; }
        public CommandField Privilege { get => _privilege; }
        public CommandField UserName { get => _userName; }
        public CommandField ParameterName { get => _parameterName; }

        public CommandField Date { get => _date; }
        public CommandField From { get => _from; }
        public CommandField To { get => _to; }
        public CommandField ApplyFilter { get => _applyFilter; }
        public CommandField ClearFilter { get => _clearFilter; }
        public CommandField FilterOptions { get => _filterOptions; }
        public CommandField AppliedFilter { get => _appliedFilter; }
        public CommandField DeviceTime { get => _deviceTime; }
        public CommandField NumberOfEntries { get => _numberOfEntries; }
        public CommandField MemoryUsage { get => _memoryUsage; }
        public CommandField SelectedDateTime { get => _selectedDateTime; }
        public CommandField CurrentDateTime { get => _currentDateTime; }
        public CommandField ClearHistory { get => _clearHistory; }
        public CommandField RefreshHistory { get => _refreshHistory; }
        public CommandField RefreshHistoryPortion { get => _refreshHistoryPortion; }
        public CommandField ExportData { get => _exportData; }
        public CommandField TimeOfChange { get => _timeOfChange; }
        public CommandField NewValue { get => _newValue; }
        public CommandField ProgressLabel { get => _progressLabel; }
        public CommandField EntriesToQuery { get => _entriesToQuery; }

        public CommandField FanInstallation { get => _fanInstallation; }
        public CommandField Installed { get => _installed; }
        public CommandField NotInstalled { get => _notInstalled; }
        public CommandField OpenPolarity { get => _openPolarity; }
        public CommandField ClosedPolarity { get => _closedPolarity; }
        public CommandField AlarmActivePolarity { get => _alarmActivePolarity;  }
        public CommandField CurrentAlarmName { get => _currentAlarmName;  }
        public CommandField CurrentName { get => _currentName;  }
        public CommandField DisableAllDry { get => _disableAllDry;  }
        public CommandField DisableAllTrap { get => _disableAllTrap;  }
        public CommandField EnableAllDry { get => _enableAllDry;  }
        public CommandField EnableAllTrap { get => _enableAllTrap;  }
        public CommandField PolaritySettingsTitle { get => _polaritySettingsTitle;  }

        public CommandField Start { get => _start;  }
        public CommandField Stop { get => _stop;  }
        public CommandField Clear { get => _clear;  }
        public CommandField AutoRefreshLabel { get => _autoRefreshLabel;  }
        public CommandField FitToScreen { get => _fitToScreen; }
        public CommandField MaxHoldLabel { get => _maxHoldLabel;  }
        public CommandField ActSignalLevel { get => _actSignalLevel;  }
        public CommandField MaxHoldSignalLevel { get => _maxHoldSignalLevel;  }
        /// <summary>
        /// The key is "DBmAt", which is this property's name through nameof, and the default text
        /// is "dBm at". Its backing field _dBmAt uses a different casing, but the field name plays
        /// no part in lookups.
        /// </summary>
        public CommandField DBmAt { get => _dBmAt; }
        public CommandField ValidSamples { get => _validSamples;  }
        public CommandField UplinkIsolationLevel { get => _uplinkIsolationLevel;  }
        public CommandField DownlinkIsolationLevel { get => _downlinkIsolationLevel;  }
        public CommandField ModState { get => _modState;  }
        public CommandField Synthesizer { get => _synthesizer;  }
        public CommandField Temp { get => _temp; }
        public CommandField ALCOverd { get => _alcOverd;  }
        public CommandField Power { get => _power;  }
        public CommandField Current { get => _current;  }
        public CommandField Supply { get => _supply;  }
        public CommandField Mute { get => _mute;  }
        public CommandField PamState { get => _pamState;  }
        public CommandField PamCurrent { get => _pamCurrent;  }
        public CommandField PowerAlarm { get => _powerAlarm; }
        public CommandField TrapSettings { get => _trapSettings; }

        /// <summary>
        /// Each caption goes through the same three steps: build a CommandFieldConfig with a key
        /// and default text, construct the CommandField from it, then append it to _fieldList. The
        /// constructor is the only caller shown. It starts from a new list, so the list never holds
        /// entries from an earlier run.
        /// </summary>
        private void IniFields()
        {
            // This one local is reused for every field. Each step assigns it a newly built config,
            // so no two fields are constructed from the same config object.
            CommandFieldConfig config = null;
            // The list is created here rather than at its declaration. That is why _fieldList is
            // null until IniFields runs.
            _fieldList = new List<CommandField>(); 
            // nameof makes the key the literal property name "QueryTime", fixed at compile time.
            // Renaming a property through nameof changes its key, so existing translation entries
            // under the old name stop matching and the caption falls back to its default text.
            config = new CommandFieldConfig().SetNameID(nameof(QueryTime)).SetDisplayName("Query Time:");
            // Every field in this method is constructed with the same null second argument and the
            // "---" third argument. Only the config differs from one field to the next.
            _queryTime = new CommandField(config, null, "---");
            // Each field is appended right after it is created, so the order of _fieldList is the
            // same as the order of these steps.
            _fieldList.Add(_queryTime);

            config = new CommandFieldConfig().SetNameID(nameof(SaveIni)).SetDisplayName("Save Ini");
            _saveIni = new CommandField(config, null, "---");
            _fieldList.Add(_saveIni);

            config = new CommandFieldConfig().SetNameID(nameof(RecallIni)).SetDisplayName("Recall Ini");
            _recallIni = new CommandField(config, null, "---");
            _fieldList.Add(_recallIni);

            config = new CommandFieldConfig().SetNameID(nameof(RecallFactory)).SetDisplayName("Recall Factory");
            _recallFactory = new CommandField(config, null, "---");
            _fieldList.Add(_recallFactory);

            config = new CommandFieldConfig().SetNameID(nameof(Restart)).SetDisplayName("Restart");
            _restart = new CommandField(config, null, "---");
            _fieldList.Add(_restart);

            config = new CommandFieldConfig().SetNameID(nameof(ScreenshotActualTab)).SetDisplayName("Screenshot Actual Tab");
            _screenshotActualTab = new CommandField(config, null, "---");
            _fieldList.Add(_screenshotActualTab);

            config = new CommandFieldConfig().SetNameID(nameof(ScreenshotAllTabs)).SetDisplayName("Screenshot All Tabs");
            _screenshotAllTabs = new CommandField(config, null, "---");
            _fieldList.Add(_screenshotAllTabs);

            // The default text keeps a trailing space after the colon. Since ApplyTransation
            // assigns the translated value verbatim, the translation decides whether that space
            // remains.
            config = new CommandFieldConfig().SetNameID(nameof(DisplayMode)).SetDisplayName("Display Mode: ");
            _displayMode = new CommandField(config, null, "---");
            _fieldList.Add(_displayMode);

            config = new CommandFieldConfig().SetNameID(nameof(AutoMode)).SetDisplayName("AUTO");
            _autoMode = new CommandField(config, null, "---");
            _fieldList.Add(_autoMode);

            config = new CommandFieldConfig().SetNameID(nameof(ManualMode)).SetDisplayName("MANUAL");
            _manualMode = new CommandField(config, null, "---");
            _fieldList.Add(_manualMode);

            config = new CommandFieldConfig().SetNameID(nameof(Refresh)).SetDisplayName("REFRESH");
            _refresh = new CommandField(config, null, "---");
            _fieldList.Add(_refresh);

            config = new CommandFieldConfig().SetNameID(nameof(ParameterType)).SetDisplayName("Selected parameter type: ");
            _parameterType = new CommandField(config, null, "---");
            _fieldList.Add(_parameterType);

            config = new CommandFieldConfig().SetNameID(nameof(Parameter)).SetDisplayName("PARAMETER");
            _parameter = new CommandField(config, null, "---");
            _fieldList.Add(_parameter);

            config = new CommandFieldConfig().SetNameID(nameof(Set)).SetDisplayName("SET");
            _set = new CommandField(config, null, "---");
            _fieldList.Add(_set);

            config = new CommandFieldConfig().SetNameID(nameof(Read)).SetDisplayName("READ");
            _read = new CommandField(config, null, "---");
            _fieldList.Add(_read);

            config = new CommandFieldConfig().SetNameID(nameof(Initial)).SetDisplayName("INITIAL");
            _initial = new CommandField(config, null, "---");
            _fieldList.Add(_initial);

            config = new CommandFieldConfig().SetNameID(nameof(Factory)).SetDisplayName("FACTORY");
            _factory = new CommandField(config, null, "---");
            _fieldList.Add(_factory);

            config = new CommandFieldConfig().SetNameID(nameof(DeviceMain)).SetDisplayName("Device Main");
            _deviceMain = new CommandField(config, null, "---");
            _fieldList.Add(_deviceMain);

            config = new CommandFieldConfig().SetNameID(nameof(PowerManager)).SetDisplayName("Power Manager");
            _powerManager = new CommandField(config, null, "---");
            _fieldList.Add(_powerManager);

            config = new CommandFieldConfig().SetNameID(nameof(AlarmSettings)).SetDisplayName("Alarm Settings");
            _alarmSettings = new CommandField(config, null, "---");
            _fieldList.Add(_alarmSettings);

            config = new CommandFieldConfig().SetNameID(nameof(AlarmSettingsTitle)).SetDisplayName("ALARM SETTINGS");
            _alarmSettingsTitle = new CommandField(config, null, "---");
            _fieldList.Add(_alarmSettingsTitle);

            config = new CommandFieldConfig().SetNameID(nameof(NetworkSettings)).SetDisplayName("Network Settings");
            _networkSettings = new CommandField(config, null, "---");
            _fieldList.Add(_networkSettings);

            config = new CommandFieldConfig().SetNameID(nameof(NetworkSettingsTitle)).SetDisplayName("NETWORK SETTINGS");
            _networkSettingsTitle = new CommandField(config, null, "---");
            _fieldList.Add(_networkSettingsTitle);

            config = new CommandFieldConfig().SetNameID(nameof(SNMPSettings)).SetDisplayName("SNMP Settings");
            _snmpSettings = new CommandField(config, null, "---");
            _fieldList.Add(_snmpSettings);

            config = new CommandFieldConfig().SetNameID(nameof(SNMPSettingsTitle)).SetDisplayName("SNMP SETTINGS");
            _snmpSettingsTitle = new CommandField(config, null, "---");
            _fieldList.Add(_snmpSettingsTitle);

            config = new CommandFieldConfig().SetNameID(nameof(UserManagement)).SetDisplayName("User Management");
            _userManagement = new CommandField(config, null, "---");
            _fieldList.Add(_userManagement);

            config = new CommandFieldConfig().SetNameID(nameof(ConfigManagement)).SetDisplayName("Config Management");
            _configManagement = new CommandField(config, null, "---");
            _fieldList.Add(_configManagement);

            // FactoryTab is created well after Factory. Its default text, "Factory", differs only
            // in casing from Factory's "FACTORY".
            config = new CommandFieldConfig().SetNameID(nameof(FactoryTab)).SetDisplayName("Factory");
            _factoryTab = new CommandField(config, null, "---");
            _fieldList.Add(_factoryTab);

            config = new CommandFieldConfig().SetNameID(nameof(FactoryMain)).SetDisplayName("Factory Main");
            _factoryMain = new CommandField(config, null, "---");
            _fieldList.Add(_factoryMain);

            config = new CommandFieldConfig().SetNameID(nameof(AmpComp)).SetDisplayName("Amp.Comp.");
            _ampComp = new CommandField(config, null, "---");
            _fieldList.Add(_ampComp);

            config = new CommandFieldConfig().SetNameID(nameof(OptionalCapabilities)).SetDisplayName("Optional Cap.");
            _optionalCapabilities = new CommandField(config, null, "---");
            _fieldList.Add(_optionalCapabilities);

            config = new CommandFieldConfig().SetNameID(nameof(SDROptionalCapabilities)).SetDisplayName("SDR Optional Cap.");
            _sdrOptionalCapabilities = new CommandField(config, null, "---");
            _fieldList.Add(_sdrOptionalCapabilities);

            // This is the only step whose key is a string literal instead of a nameof expression.
            // The key, "ChannelGain", therefore does not follow the property name ChanelGain.
            config = new CommandFieldConfig().SetNameID("ChannelGain").SetDisplayName("Channel Gain");
            _chanelGain = new CommandField(config, null, "---");
            _fieldList.Add(_chanelGain);

            config = new CommandFieldConfig().SetNameID(nameof(Uplink)).SetDisplayName("UPLINK");
            _uplink = new CommandField(config, null, "---");
            _fieldList.Add(_uplink);

            config = new CommandFieldConfig().SetNameID(nameof(Downlink)).SetDisplayName("DOWNLINK");
            _downlink = new CommandField(config, null, "---");
            _fieldList.Add(_downlink);

            config = new CommandFieldConfig().SetNameID(nameof(DetailedInformation)).SetDisplayName("Detailed Information");
            _detailedInformation = new CommandField(config, null, "---");
            _fieldList.Add(_detailedInformation);

            config = new CommandFieldConfig().SetNameID(nameof(IsolationMeasurement)).SetDisplayName("Isolation Measurement");
            _isolationMeasurement = new CommandField(config, null, "---");
            _fieldList.Add(_isolationMeasurement);

            config = new CommandFieldConfig().SetNameID(nameof(TimeDomain)).SetDisplayName("Time Domain");
            _timeDomain = new CommandField(config, null, "---");
            _fieldList.Add(_timeDomain);

            config = new CommandFieldConfig().SetNameID(nameof(FrequencyDomain)).SetDisplayName("Frequency Domain");
            _frequencyDomain = new CommandField(config, null, "---");
            _fieldList.Add(_frequencyDomain);

            config = new CommandFieldConfig().SetNameID(nameof(SpectrumAnalyzer)).SetDisplayName("Spectrum Analyzer");
            _spectrumAnalyzer = new CommandField(config, null, "---");
            _fieldList.Add(_spectrumAnalyzer);

            config = new CommandFieldConfig().SetNameID(nameof(UplinkSpectrum)).SetDisplayName("Uplink Spectrum");
            _uplinkSpectrum = new CommandField(config, null, "---");
            _fieldList.Add(_uplinkSpectrum);

            config = new CommandFieldConfig().SetNameID(nameof(DownlinkSpectrum)).SetDisplayName("Downlink Spectrum");
            _downlinkSpectrum = new CommandField(config, null, "---");
            _fieldList.Add(_downlinkSpectrum);

            config = new CommandFieldConfig().SetNameID(nameof(FilterManagement)).SetDisplayName("Filter Management");
            _filterManagement = new CommandField(config, null, "---");
            _fieldList.Add(_filterManagement);

            config = new CommandFieldConfig().SetNameID(nameof(ExternalAlarms)).SetDisplayName("External Alarms");
            _externalAlarms = new CommandField(config, null, "---");
            _fieldList.Add(_externalAlarms);

            config = new CommandFieldConfig().SetNameID(nameof(History)).SetDisplayName("History");
            _history = new CommandField(config, null, "---");
            _fieldList.Add(_history);

            config = new CommandFieldConfig().SetNameID(nameof(ViewManual)).SetDisplayName("View Manual");
            _viewManual = new CommandField(config, null, "---");
            _fieldList.Add(_viewManual);

            config = new CommandFieldConfig().SetNameID(nameof(ChannelSettings)).SetDisplayName("Channel Settings:");
            _channelSettings = new CommandField(config, null, "---");
            _fieldList.Add(_channelSettings);

            config = new CommandFieldConfig().SetNameID(nameof(OpMode)).SetDisplayName("Op. Mode: ");
            _opMode = new CommandField(config, null, "---");
            _fieldList.Add(_opMode);

            config = new CommandFieldConfig().SetNameID(nameof(NotIndMacro)).SetDisplayName("Not Ind. Macro ");
            _notIndMacro = new CommandField(config, null, "---");
            _fieldList.Add(_notIndMacro);

            config = new CommandFieldConfig().SetNameID(nameof(IndMacro)).SetDisplayName("Ind. Macro ");
            _indMacro = new CommandField(config, null, "---");
            _fieldList.Add(_indMacro);

            config = new CommandFieldConfig().SetNameID(nameof(NotIndOffset)).SetDisplayName("Not Ind. Offset ");
            _notIndOffset = new CommandField(config, null, "---");
            _fieldList.Add(_notIndOffset);

            config = new CommandFieldConfig().SetNameID(nameof(IndOffset)).SetDisplayName("Ind. Offset ");
            _indOffset = new CommandField(config, null, "---");
            _fieldList.Add(_indOffset);

            config = new CommandFieldConfig().SetNameID(nameof(Offset)).SetDisplayName("Offset: ");
            _offset = new CommandField(config, null, "---");
            _fieldList.Add(_offset);

            config = new CommandFieldConfig().SetNameID(nameof(FreqUnit)).SetDisplayName("Freq. Unit: ");
            _freqUnit = new CommandField(config, null, "---");
            _fieldList.Add(_freqUnit);

            config = new CommandFieldConfig().SetNameID(nameof(Frequency)).SetDisplayName("Frequency");
            _frequency = new CommandField(config, null, "---");
            _fieldList.Add(_frequency);

            config = new CommandFieldConfig().SetNameID(nameof(Channel)).SetDisplayName("Channel");
            _channel = new CommandField(config, null, "---");
            _fieldList.Add(_channel);

            // The default text starts with a run of leading spaces, and that run is part of the
            // caption string. When a translation exists, its value replaces the whole string,
            // spaces included.
            config = new CommandFieldConfig().SetNameID(nameof(RFStage)).SetDisplayName("           RF STAGE");
            _rfStage = new CommandField(config, null, "---");
            _fieldList.Add(_rfStage);

            // This default text starts with a single leading space. As with RF STAGE above, a
            // translated value replaces the whole string, so the space survives only if the
            // translation contains it.
            config = new CommandFieldConfig().SetNameID(nameof(DigitalFilter)).SetDisplayName(" DIGITAL FILTER");
            _digitalFilter = new CommandField(config, null, "---");
            _fieldList.Add(_digitalFilter);

            // CenterModule is created after RFStage and DigitalFilter, so it follows them in
            // _fieldList even though its field is declared before theirs.
            config = new CommandFieldConfig().SetNameID(nameof(CenterModule)).SetDisplayName("CENTER MODULE");
            _centerModule = new CommandField(config, null, "---");
            _fieldList.Add(_centerModule);

            config = new CommandFieldConfig().SetNameID(nameof(EditRemark)).SetDisplayName("Edit Remark");
            _editRemark = new CommandField(config, null, "---");
            _fieldList.Add(_editRemark);

            config = new CommandFieldConfig().SetNameID(nameof(CurrentUser)).SetDisplayName("Current User");
            _currentUser = new CommandField(config, null, "---");
            _fieldList.Add(_currentUser);

            config = new CommandFieldConfig().SetNameID(nameof(SaveReport)).SetDisplayName("Save Report");
            _saveReport = new CommandField(config, null, "---");
            _fieldList.Add(_saveReport);

            config = new CommandFieldConfig().SetNameID(nameof(SaveConf)).SetDisplayName("Save Configuration");
            _saveConf = new CommandField(config, null, "---");
            _fieldList.Add(_saveConf);

            config = new CommandFieldConfig().SetNameID(nameof(LastSavedConf)).SetDisplayName("Last Saved Configuration File:");
            _lastSavedConf = new CommandField(config, null, "---");
            _fieldList.Add(_lastSavedConf);

            config = new CommandFieldConfig().SetNameID(nameof(OpenConf)).SetDisplayName("Open Configuration File");
            _openConf = new CommandField(config, null, "---");
            _fieldList.Add(_openConf);

            config = new CommandFieldConfig().SetNameID(nameof(SelectedConf)).SetDisplayName("Selected Configuration File:");
            _selectedConf = new CommandField(config, null, "---");
            _fieldList.Add(_selectedConf);

            config = new CommandFieldConfig().SetNameID(nameof(UploadSelectedConf)).SetDisplayName("Upload Selected Configuration File");
            _uploadSelectedConf = new CommandField(config, null, "---");
            _fieldList.Add(_uploadSelectedConf);

            config = new CommandFieldConfig().SetNameID(nameof(UploadResult)).SetDisplayName("Upload Result:");
            _uploadResult = new CommandField(config, null, "---");
            _fieldList.Add(_uploadResult);

            config = new CommandFieldConfig().SetNameID(nameof(ViewSelectedFile)).SetDisplayName("View Selected File as Tree");
            _viewSelectedFile = new CommandField(config, null, "---");
            _fieldList.Add(_viewSelectedFile);

            config = new CommandFieldConfig().SetNameID(nameof(DigitalFilterUplink)).SetDisplayName("Digital Filter UPLINK");
            _digitalFilterUplink = new CommandField(config, null, "---");
            _fieldList.Add(_digitalFilterUplink);

            config = new CommandFieldConfig().SetNameID(nameof(DigitalFilterDownlink)).SetDisplayName("Digital Filter DOWNLINK");
            _digitalFilterDownlink = new CommandField(config, null, "---");
            _fieldList.Add(_digitalFilterDownlink);

            config = new CommandFieldConfig().SetNameID(nameof(SawModuleUplink)).SetDisplayName("SAW Module UPLINK");
            _sawModuleUplink = new CommandField(config, null, "---");
            _fieldList.Add(_sawModuleUplink);

            config = new CommandFieldConfig().SetNameID(nameof(SawModuleDownlink)).SetDisplayName("SAW Module DOWNLINK");
            _sawModuleDownlink = new CommandField(config, null, "---");
            _fieldList.Add(_sawModuleDownlink);

            config = new CommandFieldConfig().SetNameID(nameof(FactorySettings)).SetDisplayName("Factory Settings");
            _factorySettings = new CommandField(config, null, "---");
            _fieldList.Add(_factorySettings);

            config = new CommandFieldConfig().SetNameID(nameof(SaveFactory)).SetDisplayName("Save Factory");
            _saveFactory = new CommandField(config, null, "---");
            _fieldList.Add(_saveFactory);

            config = new CommandFieldConfig().SetNameID(nameof(FirstTimeFactory)).SetDisplayName("First Time Factory");
            _firstTimeFactory = new CommandField(config, null, "---");
            _fieldList.Add(_firstTimeFactory);

            config = new CommandFieldConfig().SetNameID(nameof(CNVMDeep)).SetDisplayName("CNVM(1) Deep");
            _cnvmDeep = new CommandField(config, null, "---");
            _fieldList.Add(_cnvmDeep);

            config = new CommandFieldConfig().SetNameID(nameof(CNVMShallow)).SetDisplayName("CNVM(2) Shallow");
            _cnvmShallow = new CommandField(config, null, "---");
            _fieldList.Add(_cnvmShallow);

            config = new CommandFieldConfig().SetNameID(nameof(UplinkForwardTable)).SetDisplayName("Uplink Forward Table");
            _uplinkForwardTable = new CommandField(config, null, "---");
            _fieldList.Add(_uplinkForwardTable);

            config = new CommandFieldConfig().SetNameID(nameof(DownlinkForwardTable)).SetDisplayName("Downlink Forward Table");
            _downlinkForwardTable = new CommandField(config, null, "---");
            _fieldList.Add(_downlinkForwardTable);

            config = new CommandFieldConfig().SetNameID(nameof(UplinkOverdriveTable)).SetDisplayName("Uplink Overdrive Table");
            _uplinkOverdriveTable = new CommandField(config, null, "---");
            _fieldList.Add(_uplinkOverdriveTable);

            config = new CommandFieldConfig().SetNameID(nameof(DownlinkOverdriveTable)).SetDisplayName("Downlink Overdrive Table");
            _downlinkOverdriveTable = new CommandField(config, null, "---");
            _fieldList.Add(_downlinkOverdriveTable);

            // The key is "RefreshLowcase" but the default text is "Refresh". The similarly named
            // "Refresh" key belongs to the other caption, whose default text is "REFRESH".
            config = new CommandFieldConfig().SetNameID(nameof(RefreshLowcase)).SetDisplayName("Refresh");
            _refreshLowcase = new CommandField(config, null, "---");
            _fieldList.Add(_refreshLowcase);

            config = new CommandFieldConfig().SetNameID(nameof(Apply)).SetDisplayName("Apply");
            _apply = new CommandField(config, null, "---");
            _fieldList.Add(_apply);

            config = new CommandFieldConfig().SetNameID(nameof(FolderSelect)).SetDisplayName("Folder Select");
            _folderSelect = new CommandField(config, null, "---");
            _fieldList.Add(_folderSelect);

            config = new CommandFieldConfig().SetNameID(nameof(DoubleClick)).SetDisplayName("Double Click to Enlarge Image");
            _doubleClick = new CommandField(config, null, "---");
            _fieldList.Add(_doubleClick);

            config = new CommandFieldConfig().SetNameID(nameof(TargetChannel)).SetDisplayName("Target Channel:");
            _targetChannel = new CommandField(config, null, "---");
            _fieldList.Add(_targetChannel);

            config = new CommandFieldConfig().SetNameID(nameof(UploadFilter)).SetDisplayName("Upload Filter");
            _uploadFilter = new CommandField(config, null, "---");
            _fieldList.Add(_uploadFilter);

            config = new CommandFieldConfig().SetNameID(nameof(FilterName)).SetDisplayName("Name:");
            _filterName = new CommandField(config, null, "---");
            _fieldList.Add(_filterName);

            config = new CommandFieldConfig().SetNameID(nameof(FilterID)).SetDisplayName("FILTER ID:");
            _filterID = new CommandField(config, null, "---");
            _fieldList.Add(_filterID);

            config = new CommandFieldConfig().SetNameID(nameof(FilterVersion)).SetDisplayName("FILTER VERSION:");
            _filterVersion = new CommandField(config, null, "---");
            _fieldList.Add(_filterVersion);

            config = new CommandFieldConfig().SetNameID(nameof(FilterDescription)).SetDisplayName("FILTER DESCRIPTION:");
            _filterDescription = new CommandField(config, null, "---");
            _fieldList.Add(_filterDescription);

            // The key and the default text differ in wording here. Lookups use "Compatibility",
            // while "FILTER APP.:" only shows when no translation is found.
            config = new CommandFieldConfig().SetNameID(nameof(Compatibility)).SetDisplayName("FILTER APP.:");
            _compatibility = new CommandField(config, null, "---");
            _fieldList.Add(_compatibility);

            config = new CommandFieldConfig().SetNameID(nameof(GroupDelay)).SetDisplayName("GROUP DELAY:");
            _groupDelay = new CommandField(config, null, "---");
            _fieldList.Add(_groupDelay);

            // CH1 through CH10 follow in ascending order, then BAND. Each has a default text equal
            // to its key.
            config = new CommandFieldConfig().SetNameID(nameof(CH1)).SetDisplayName("CH1");
            _ch1 = new CommandField(config, null, "---");
            _fieldList.Add(_ch1);

            config = new CommandFieldConfig().SetNameID(nameof(CH2)).SetDisplayName("CH2");
            _ch2 = new CommandField(config, null, "---");
            _fieldList.Add(_ch2);

            config = new CommandFieldConfig().SetNameID(nameof(CH3)).SetDisplayName("CH3");
            _ch3 = new CommandField(config, null, "---");
            _fieldList.Add(_ch3);

            config = new CommandFieldConfig().SetNameID(nameof(CH4)).SetDisplayName("CH4");
            _ch4 = new CommandField(config, null, "---");
            _fieldList.Add(_ch4);

            config = new CommandFieldConfig().SetNameID(nameof(CH5)).SetDisplayName("CH5");
            _ch5 = new CommandField(config, null, "---");
            _fieldList.Add(_ch5);

            config = new CommandFieldConfig().SetNameID(nameof(CH6)).SetDisplayName("CH6");
            _ch6 = new CommandField(config, null, "---");
            _fieldList.Add(_ch6);

            config = new CommandFieldConfig().SetNameID(nameof(CH7)).SetDisplayName("CH7");
            _ch7 = new CommandField(config, null, "---");
            _fieldList.Add(_ch7);

            config = new CommandFieldConfig().SetNameID(nameof(CH8)).SetDisplayName("CH8");
            _ch8 = new CommandField(config, null, "---");
            _fieldList.Add(_ch8);

            config = new CommandFieldConfig().SetNameID(nameof(CH9)).SetDisplayName("CH9");
            _ch9 = new CommandField(config, null, "---");
            _fieldList.Add(_ch9);

            config = new CommandFieldConfig().SetNameID(nameof(CH10)).SetDisplayName("CH10");
            _ch10 = new CommandField(config, null, "---");
            _fieldList.Add(_ch10);

            config = new CommandFieldConfig().SetNameID(nameof(BAND)).SetDisplayName("BAND");
            _band = new CommandField(config, null, "---");
            _fieldList.Add(_band);

            config = new CommandFieldConfig().SetNameID(nameof(PowerManagerTitle)).SetDisplayName("POWER MANAGER");
            _powerManagerTitle = new CommandField(config, null, "---");
            _fieldList.Add(_powerManagerTitle);

            config = new CommandFieldConfig().SetNameID(nameof(Settings)).SetDisplayName("SETTINGS");
            _settings = new CommandField(config, null, "---");
            _fieldList.Add(_settings);

            config = new CommandFieldConfig().SetNameID(nameof(Clone)).SetDisplayName("Clone");
            _clone = new CommandField(config, null, "---");
            _fieldList.Add(_clone);

            config = new CommandFieldConfig().SetNameID(nameof(ChangeAuthKey)).SetDisplayName("Change Auth. Key");
            _changeAuthKey = new CommandField(config, null, "---");
            _fieldList.Add(_changeAuthKey);

            config = new CommandFieldConfig().SetNameID(nameof(ChangePrivKey)).SetDisplayName("Change Priv. Key");
            _changePrivKey = new CommandField(config, null, "---");
            _fieldList.Add(_changePrivKey);

            config = new CommandFieldConfig().SetNameID(nameof(Enable)).SetDisplayName("Enable");
            _enable = new CommandField(config, null, "---");
            _fieldList.Add(_enable);

            config = new CommandFieldConfig().SetNameID(nameof(Disable)).SetDisplayName("Disable");
            _disable = new CommandField(config, null, "---");
            _fieldList.Add(_disable);

            config = new CommandFieldConfig().SetNameID(nameof(Delete)).SetDisplayName("Delete");
            _delete = new CommandField(config, null, "---");
            _fieldList.Add(_delete);

            // nameof takes the property's spelling, "ChangePrivilage", as the key. The default
            // text "Change Privilege" is spelled differently and plays no part in lookups.
            config = new CommandFieldConfig().SetNameID(nameof(ChangePrivilage)).SetDisplayName("Change Privilege");
            _changePrivilage = new CommandField(config, null, "---");
            _fieldList.Add(_changePrivilage);

            config = new CommandFieldConfig().SetNameID(nameof(AuthProtocol)).SetDisplayName("Auth Protocol");
            _authProtocol = new CommandField(config, null, "---");
            _fieldList.Add(_authProtocol);

            config = new CommandFieldConfig().SetNameID(nameof(PrivProtocol)).SetDisplayName("Priv Protocol");
            _privProtocol = new CommandField(config, null, "---");
            _fieldList.Add(_privProtocol);

            config = new CommandFieldConfig().SetNameID(nameof(Status)).SetDisplayName("Status");
            _status = new CommandField(config, null, "---");
            _fieldList.Add(_status);

            config = new CommandFieldConfig().SetNameID(nameof(Storage)).SetDisplayName("Storage");
            _storage = new CommandField(config, null, "---");
            _fieldList.Add(_storage);

            config = new CommandFieldConfig().SetNameID(nameof(Privilege)).SetDisplayName("Privilege");
            _privilege = new CommandField(config, null, "---");
            _fieldList.Add(_privilege);

            config = new CommandFieldConfig().SetNameID(nameof(UserName)).SetDisplayName("User Name");
            _userName = new CommandField(config, null, "---");
            _fieldList.Add(_userName);

            config = new CommandFieldConfig().SetNameID(nameof(ParameterName)).SetDisplayName("Parameter Name");
            _parameterName = new CommandField(config, null, "---");
            _fieldList.Add(_parameterName);

            config = new CommandFieldConfig().SetNameID(nameof(Date)).SetDisplayName("Date");
            _date = new CommandField(config, null, "---");
            _fieldList.Add(_date);

            config = new CommandFieldConfig().SetNameID(nameof(From)).SetDisplayName("From:");
            _from = new CommandField(config, null, "---");
            _fieldList.Add(_from);

            config = new CommandFieldConfig().SetNameID(nameof(To)).SetDisplayName("To:");
            _to = new CommandField(config, null, "---");
            _fieldList.Add(_to);

            config = new CommandFieldConfig().SetNameID(nameof(ApplyFilter)).SetDisplayName("Apply Filter");
            _applyFilter = new CommandField(config, null, "---");
            _fieldList.Add(_applyFilter);

            config = new CommandFieldConfig().SetNameID(nameof(ClearFilter)).SetDisplayName("Clear Filter");
            _clearFilter = new CommandField(config, null, "---");
            _fieldList.Add(_clearFilter);

            config = new CommandFieldConfig().SetNameID(nameof(FilterOptions)).SetDisplayName("Filter Options");
            _filterOptions = new CommandField(config, null, "---");
            _fieldList.Add(_filterOptions);

            config = new CommandFieldConfig().SetNameID(nameof(AppliedFilter)).SetDisplayName("Applied Filter:");
            _appliedFilter = new CommandField(config, null, "---");
            _fieldList.Add(_appliedFilter);

            config = new CommandFieldConfig().SetNameID(nameof(DeviceTime)).SetDisplayName("Device Time");
            _deviceTime = new CommandField(config, null, "---");
            _fieldList.Add(_deviceTime);

            config = new CommandFieldConfig().SetNameID(nameof(NumberOfEntries)).SetDisplayName("Number of Entries");
            _numberOfEntries = new CommandField(config, null, "---");
            _fieldList.Add(_numberOfEntries);

            // The percent sign and parentheses are plain characters in the default text. It is
            // stored and replaced like any other caption.
            config = new CommandFieldConfig().SetNameID(nameof(MemoryUsage)).SetDisplayName("Memory Usage(%)");
            _memoryUsage = new CommandField(config, null, "---");
            _fieldList.Add(_memoryUsage);

            config = new CommandFieldConfig().SetNameID(nameof(SelectedDateTime)).SetDisplayName("Set Selected Date and Time");
            _selectedDateTime = new CommandField(config, null, "---");
            _fieldList.Add(_selectedDateTime);

            config = new CommandFieldConfig().SetNameID(nameof(CurrentDateTime)).SetDisplayName("Set Current Date and Time");
            _currentDateTime = new CommandField(config, null, "---");
            _fieldList.Add(_currentDateTime);

            config = new CommandFieldConfig().SetNameID(nameof(ClearHistory)).SetDisplayName("Clear History");
            _clearHistory = new CommandField(config, null, "---");
            _fieldList.Add(_clearHistory);

            config = new CommandFieldConfig().SetNameID(nameof(RefreshHistory)).SetDisplayName("Refresh History");
            _refreshHistory = new CommandField(config, null, "---");
            _fieldList.Add(_refreshHistory);

            config = new CommandFieldConfig().SetNameID(nameof(RefreshHistoryPortion)).SetDisplayName("Refresh History Portion");
            _refreshHistoryPortion = new CommandField(config, null, "---");
            _fieldList.Add(_refreshHistoryPortion);

            config = new CommandFieldConfig().SetNameID(nameof(ExportData)).SetDisplayName("Export Data");
            _exportData = new CommandField(config, null, "---");
            _fieldList.Add(_exportData);

            config = new CommandFieldConfig().SetNameID(nameof(TimeOfChange)).SetDisplayName("Time of Change");
            _timeOfChange = new CommandField(config, null, "---");
            _fieldList.Add(_timeOfChange);

            config = new CommandFieldConfig().SetNameID(nameof(NewValue)).SetDisplayName("New Value");
            _newValue = new CommandField(config, null, "---");
            _fieldList.Add(_newValue);

            config = new CommandFieldConfig().SetNameID(nameof(ProgressLabel)).SetDisplayName("History Data Loading...");
            _progressLabel = new CommandField(config, null, "---");
            _fieldList.Add(_progressLabel);

            config = new CommandFieldConfig().SetNameID(nameof(EntriesToQuery)).SetDisplayName("Entries to query:");
            _entriesToQuery = new CommandField(config, null, "---");
            _fieldList.Add(_entriesToQuery);

            config = new CommandFieldConfig().SetNameID(nameof(FanInstallation)).SetDisplayName("Fan Installation:");
            _fanInstallation = new CommandField(config, null, "---");
            _fieldList.Add(_fanInstallation);

            // The default text carries several trailing spaces after "Installed". A translation
            // for "Installed" replaces them, together with the word.
            config = new CommandFieldConfig().SetNameID(nameof(Installed)).SetDisplayName("Installed        ");
            _installed = new CommandField(config, null, "---");
            _fieldList.Add(_installed);

            config = new CommandFieldConfig().SetNameID(nameof(NotInstalled)).SetDisplayName("Not Installed");
            _notInstalled = new CommandField(config, null, "---");
            _fieldList.Add(_notInstalled);

            config = new CommandFieldConfig().SetNameID(nameof(OpenPolarity)).SetDisplayName("Open Polarity");
            _openPolarity = new CommandField(config, null, "---");
            _fieldList.Add(_openPolarity);

            config = new CommandFieldConfig().SetNameID(nameof(ClosedPolarity)).SetDisplayName("Closed Polarity");
            _closedPolarity = new CommandField(config, null, "---");
            _fieldList.Add(_closedPolarity);

            config = new CommandFieldConfig().SetNameID(nameof(AlarmActivePolarity)).SetDisplayName("Alarm Active Polarity:");
            _alarmActivePolarity = new CommandField(config, null, "---");
            _fieldList.Add(_alarmActivePolarity);

            config = new CommandFieldConfig().SetNameID(nameof(CurrentAlarmName)).SetDisplayName("Current Alarm Name:");
            _currentAlarmName = new CommandField(config, null, "---");
            _fieldList.Add(_currentAlarmName);

            config = new CommandFieldConfig().SetNameID(nameof(CurrentName)).SetDisplayName("Current Name");
            _currentName = new CommandField(config, null, "---");
            _fieldList.Add(_currentName);

            config = new CommandFieldConfig().SetNameID(nameof(DisableAllDry)).SetDisplayName("Disable All Dry");
            _disableAllDry = new CommandField(config, null, "---");
            _fieldList.Add(_disableAllDry);

            config = new CommandFieldConfig().SetNameID(nameof(DisableAllTrap)).SetDisplayName("Disable All Trap");
            _disableAllTrap = new CommandField(config, null, "---");
            _fieldList.Add(_disableAllTrap);

            config = new CommandFieldConfig().SetNameID(nameof(EnableAllDry)).SetDisplayName("Enable All Dry");
            _enableAllDry = new CommandField(config, null, "---");
            _fieldList.Add(_enableAllDry);

            config = new CommandFieldConfig().SetNameID(nameof(EnableAllTrap)).SetDisplayName("Enable All Trap");
            _enableAllTrap = new CommandField(config, null, "---");
            _fieldList.Add(_enableAllTrap);

            config = new CommandFieldConfig().SetNameID(nameof(PolaritySettingsTitle)).SetDisplayName("POLARITY SETTINGS");
            _polaritySettingsTitle = new CommandField(config, null, "---");
            _fieldList.Add(_polaritySettingsTitle);

            config = new CommandFieldConfig().SetNameID(nameof(Start)).SetDisplayName("Start");
            _start = new CommandField(config, null, "---");
            _fieldList.Add(_start);

            config = new CommandFieldConfig().SetNameID(nameof(Stop)).SetDisplayName("Stop");
            _stop = new CommandField(config, null, "---");
            _fieldList.Add(_stop);

            config = new CommandFieldConfig().SetNameID(nameof(Clear)).SetDisplayName("Clear");
            _clear = new CommandField(config, null, "---");
            _fieldList.Add(_clear);

            config = new CommandFieldConfig().SetNameID(nameof(AutoRefreshLabel)).SetDisplayName("Auto Refresh");
            _autoRefreshLabel = new CommandField(config, null, "---");
            _fieldList.Add(_autoRefreshLabel);

            config = new CommandFieldConfig().SetNameID(nameof(FitToScreen)).SetDisplayName("Fit to Screen");
            _fitToScreen = new CommandField(config, null, "---");
            _fieldList.Add(_fitToScreen);

            config = new CommandFieldConfig().SetNameID(nameof(MaxHoldLabel)).SetDisplayName("Max Hold");
            _maxHoldLabel = new CommandField(config, null, "---");
            _fieldList.Add(_maxHoldLabel);

            config = new CommandFieldConfig().SetNameID(nameof(ActSignalLevel)).SetDisplayName("Act. Signal Level");
            _actSignalLevel = new CommandField(config, null, "---");
            _fieldList.Add(_actSignalLevel);

            config = new CommandFieldConfig().SetNameID(nameof(MaxHoldSignalLevel)).SetDisplayName("Max Hold Signal Level");
            _maxHoldSignalLevel = new CommandField(config, null, "---");
            _fieldList.Add(_maxHoldSignalLevel);

            // The key is the property name "DBmAt" through nameof. The default text is "dBm at".
            config = new CommandFieldConfig().SetNameID(nameof(DBmAt)).SetDisplayName("dBm at");
            _dBmAt = new CommandField(config, null, "---");
            _fieldList.Add(_dBmAt);

            config = new CommandFieldConfig().SetNameID(nameof(ValidSamples)).SetDisplayName("Valid Samples");
            _validSamples = new CommandField(config, null, "---");
            _fieldList.Add(_validSamples);

            config = new CommandFieldConfig().SetNameID(nameof(UplinkIsolationLevel)).SetDisplayName("Uplink Isolation Level");
            _uplinkIsolationLevel = new CommandField(config, null, "---");
            _fieldList.Add(_uplinkIsolationLevel);

            config = new CommandFieldConfig().SetNameID(nameof(DownlinkIsolationLevel)).SetDisplayName("Downlink Isolation Level");
            _downlinkIsolationLevel = new CommandField(config, null, "---");
            _fieldList.Add(_downlinkIsolationLevel);

            // From here through PowerAlarm, every default text ends with one trailing space. A
            // translation has to include that space itself if it is needed, since the translated
            // value replaces the whole string.
            config = new CommandFieldConfig().SetNameID(nameof(ModState)).SetDisplayName("Module State ");
            _modState = new CommandField(config, null, "---");
            _fieldList.Add(_modState);

            config = new CommandFieldConfig().SetNameID(nameof(Synthesizer)).SetDisplayName("Synthesizer ");
            _synthesizer = new CommandField(config, null, "---");
            _fieldList.Add(_synthesizer);

            config = new CommandFieldConfig().SetNameID(nameof(Temp)).SetDisplayName("Temperature ");
            _temp = new CommandField(config, null, "---");
            _fieldList.Add(_temp);

            config = new CommandFieldConfig().SetNameID(nameof(ALCOverd)).SetDisplayName("ALC/Overd. ");
            _alcOverd = new CommandField(config, null, "---");
            _fieldList.Add(_alcOverd);

            config = new CommandFieldConfig().SetNameID(nameof(Power)).SetDisplayName("Power ");
            _power = new CommandField(config, null, "---");
            _fieldList.Add(_power);

            config = new CommandFieldConfig().SetNameID(nameof(Current)).SetDisplayName("Current ");
            _current = new CommandField(config, null, "---");
            _fieldList.Add(_current);

            config = new CommandFieldConfig().SetNameID(nameof(Supply)).SetDisplayName("Supply ");
            _supply = new CommandField(config, null, "---");
            _fieldList.Add(_supply);

            config = new CommandFieldConfig().SetNameID(nameof(Mute)).SetDisplayName("Mute ");
            _mute = new CommandField(config, null, "---");
            _fieldList.Add(_mute);

            config = new CommandFieldConfig().SetNameID(nameof(PamState)).SetDisplayName("PAM State ");
            _pamState = new CommandField(config, null, "---");
            _fieldList.Add(_pamState);

            config = new CommandFieldConfig().SetNameID(nameof(PamCurrent)).SetDisplayName("PAM Current ");
            _pamCurrent = new CommandField(config, null, "---");
            _fieldList.Add(_pamCurrent);

            config = new CommandFieldConfig().SetNameID(nameof(PowerAlarm)).SetDisplayName("Power Alarm ");
            _powerAlarm = new CommandField(config, null, "---");
            _fieldList.Add(_powerAlarm);

            // This is the last field created, so it is the last entry in _fieldList and the last
            // one ApplyTransation visits. Its default text, "TRAP SETTINGS", has no trailing
            // space, unlike the entries just before it.
            config = new CommandFieldConfig().SetNameID(nameof(TrapSettings)).SetDisplayName("TRAP SETTINGS");
            _trapSettings = new CommandField(config, null, "---");
            _fieldList.Add(_trapSettings);
        }
    }
}

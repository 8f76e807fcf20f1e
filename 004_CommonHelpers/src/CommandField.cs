/*
 * Binds a single command parameter to WPF controls. The field holds the incoming value (MomText,
 * MomDisplayText) and the value last sent (Value), along with alarm, enable and edit flags, and
 * all of them raise change notifications for data binding. Static handlers take a control event,
 * resolve the bound CommandField from the sender's DataContext, validate or step the input through
 * the IParam in Props, and call SetCommandValue, which marks a command pending until
 * GetCommandValue takes it. Incoming readings arrive through SetMomValue, which holds the display
 * back for an UpdateCount countdown after each command so that older readings do not overwrite
 * what was just sent. CommandFieldConfig is a chained builder that carries the names, converters
 * and delay that the second constructor reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EllaNix;
using Xceed.Wpf.Toolkit;
using System.Globalization;

namespace CommonHelpers
{
    /// <summary>
    /// Result holder for FindControl: the text box found for the sender, if any, and the
    /// CommandField taken from the control's DataContext.
    /// </summary>
    public class ControlFinder
    {
        public TextBox tbox;
        public CommandField field; 
    }

    /// <summary>
    /// One bindable parameter field. Most setters raise PropertyChanged only when the value
    /// actually changes, and the methods that set command, momentary, alarm and cleared values take
    /// _syncobject so that command and incoming updates do not interleave.
    /// </summary>
    public class CommandField : NormalNotify
    {
        /// <summary>
        /// Single shared instance reused by every FindControl call; each call overwrites it, so a
        /// result holds only until the next call for any field.
        /// </summary>
        private static ControlFinder _actCtrl = new ControlFinder();
        /// <summary>
        /// Placeholder text shown while no real value is known; while MomText equals it the field
        /// stays disabled, and the MomText setter never stores it as LASTVALID.
        /// </summary>
        private string _defaultstring;


        /// <summary>
        /// Name-only constructor: unit, ID and separator are empty, there is no Props, and the
        /// default text is "---".
        /// </summary>
        public CommandField(string DisplayName = "") : this(DisplayName, "", "", "")
        {
        }

        /// <summary>
        /// Builds a field with no converters and a zero command delay; FactoryText, GroupID and
        /// NameID stay null here, unlike in the config constructor. All momentary, initial and
        /// last-valid texts start at defaultstring, so the field starts disabled.
        /// </summary>
        public CommandField(string DisplayName, string unit, string id, string separator, IParam props = null, string defaultstring = "---", Visibility visible = Visibility.Visible)
        {
            _controlvisible = visible;
            _unit = unit;
            _displayname = DisplayName;
            _updatecount = 0;
            _cmdOn = false;
            _value = "";
            _id = id;
            _separator = separator;
            _momtext = defaultstring;
            _momdisplaytext = defaultstring;
            _initext = defaultstring;
            _isenabled = false;
            _isalarm = 0;
            _lastvalid = _momtext;
            _props = props;
            _isalarm = 0;
            _islatchalarm = 0;
            _defaultstring = defaultstring;
            _color = true;
            _syncobject = new object();
            _displayindex = 0;
        }

        /// <summary>
        /// Takes names, IDs, converters and the command delay from the config; a null config gives
        /// empty strings, Visible, no converters and a zero delay.
        /// </summary>
        public CommandField(CommandFieldConfig cfieldconfig, IParam props = null, string defaultstring = "---")
        {
            _controlvisible = cfieldconfig == null ? Visibility.Visible : cfieldconfig.ControlVisible;
            _unit = cfieldconfig == null ? "" : cfieldconfig.Unit;
            _displayname = cfieldconfig == null ? "" : cfieldconfig.DisplayName;
            _id = cfieldconfig == null ? "" : cfieldconfig.ID;
            _separator = cfieldconfig == null ? "" : cfieldconfig.Separator;
            _groupid = cfieldconfig == null ? "" : cfieldconfig.GroupID;
            _nameid = cfieldconfig == null ? "" : cfieldconfig.NameID;
            _momtext = defaultstring;
            _momdisplaytext = defaultstring;
            _fieldvalueconv = cfieldconfig == null ? null : cfieldconfig.FieldValueConv;
            _fieldalarmconv = cfieldconfig == null ? null : cfieldconfig.FieldAlarmConv;
            _sendvalueconv = cfieldconfig == null ? null : cfieldconfig.SendValueConv;
            // CommandDelay becomes the minimum idle time in milliseconds that IsEditDone, and
            // through it the CmdOn getter, waits after the last SetCommandValue.
            _minIdleTime = cfieldconfig == null ? 0 : cfieldconfig.CommandDelay;
            _initext = defaultstring;
            _factorytext = defaultstring;
            _isenabled = false;
            _isalarm = 0;
            _lastvalid = _momtext;
            _props = props;
            _isalarm = 0;
            _islatchalarm = 0;
            _defaultstring = defaultstring;
            _color = true;
            _syncobject = new object();
            _displayindex = 0;
            
            _updatecount = 0;
            _cmdOn = false;
            _value = "";
        }

        public string DefaultValue
        {
            get { return _defaultstring; }
        }

        public FieldValueConverter FieldValueConv
        {
            get { return _fieldvalueconv; }
        }

        public FieldAlarmConverter FieldAlarmConv
        {
            get { return _fieldalarmconv; }
        }

        public SendValueConverter SendValueConv
        {
            get { return _sendvalueconv; }
        }

        /// <summary>
        /// Props may be null; SetCommandValue checks for that, but the Get* lookups and the key
        /// handlers call it directly and need it set.
        /// </summary>
        public IParam Props
        {
            get { return _props; }
        }

        public int DebugHelper
        {
            get { return _debugHelper; }
            set { _debugHelper = value; }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged; CustomProp and
        /// DisplayIndex behave the same way.
        /// </summary>
        public Visibility ControlVisible
        {
            get { return _controlvisible; }
            set
            {
                _controlvisible = value;
                OnPropertyChanged("ControlVisible");
            }
        }


        public int CustomProp
        {
            get { return _customprop; }
            set
            {
                _customprop = value;
                OnPropertyChanged("CustomProp");
            }
        }

        public string Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }

        public string DisplayName
        {
            get { return _displayname; }
            set
            {
                if (_displayname != value)
                {
                    _displayname = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Nullable so that ClearField can set it to null as a third state next to true and false.
        /// </summary>
        public bool? COLOR
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("COLOR");
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isenabled; }
            set
            {
                if (_isenabled != value)
                {
                    _isenabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }


        /// <summary>
        /// Countdown that holds the display back after a command: SetCommandValue sets it to 20,
        /// each SetMomValue decrements it, and SetAcknowledge zeroes it. A negative value is
        /// clamped to 0 after the change check, so assigning -1 while it is 0 still raises a
        /// notification, with the value staying 0.
        /// </summary>
        public int UpdateCount
        {
            get { return _updatecount; }
            set
            {
                if (_updatecount != value)
                {
                    _updatecount = value;
                    if (_updatecount < 0) _updatecount = 0;
                    OnPropertyChanged("UpdateCount");
                }
            }
        }


        /// <summary>
        /// Reports a pending command only after the command delay has passed. The getter uses the
        /// non-short-circuit &amp;, so IsEditDone runs on every read, and within the delay that
        /// call also sets UpdateCount to 4. Setting it false also clears TXTCHNGD, so the text box
        /// no longer counts as edited once the command is taken.
        /// </summary>
        public bool CmdOn
        {
            get { return _cmdOn & IsEditDone(_minIdleTime); }
            set
            {
                if (_cmdOn != value)
                {
                    _cmdOn = value;
                    if (!value) TXTCHNGD = false;
                    OnPropertyChanged("CmdOn");
                }
            }
        }


        public string ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        public string GroupID
        {
            get { return _groupid; }
        }

        /// <summary>
        /// Unlike the other setters, this one raises no change notification.
        /// </summary>
        public string Separator
        {
            get { return _separator; }
            set
            {
                if (_separator != value)
                {
                    _separator = value;
                }
            }
        }

        /// <summary>
        /// Last command string passed to SetCommandValue, unconverted; GetCommandValue hands it
        /// out.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Current value as converted by SetMomValue. Any value other than the default text or
        /// "INVALID" is copied into _lastvalid directly, so LASTVALID raises no notification for
        /// it. EnableMe then enables the field unless the text is the default.
        /// </summary>
        public string MomText
        {
            get { return _momtext; }
            set
            {
                if (_momtext != value)
                {
                    _momtext = value;
                    
                    if (value != _defaultstring && value != "INVALID")
                        _lastvalid = value;
                    EnableMe();
                    OnPropertyChanged("MomText");
                }
            }
        }

        /// <summary>
        /// Text the control shows. It can lag MomText while a command is in flight, and after
        /// SetCommandValue it shows the sent value, passed through the send converter when one is
        /// set.
        /// </summary>
        public string MomDisplayText
        {
            get { return _momdisplaytext; }
            set
            {
                if (_momdisplaytext != value)
                {
                    _momdisplaytext = value;
                    OnPropertyChanged("MomDisplayText");
                }
            }
        }

        /// <summary>
        /// Last MomText that was neither the default text nor "INVALID"; ClearField resets it to
        /// "0".
        /// </summary>
        public string LASTVALID
        {
            get { return _lastvalid; }
            set
            {
                if (_lastvalid != value)
                {
                    _lastvalid = value;
                    OnPropertyChanged("LASTVALID");
                }
            }
        }

        public string INITEXT
        {
            get { return _initext; }
            set
            {
                if (_initext != value)
                {
                    _initext = value;
                    OnPropertyChanged("INITEXT");
                }
            }
        }

        public string FactoryText
        {
            get { return _factorytext; }
            set
            {
                if (_factorytext != value)
                {
                    _factorytext = value;
                    OnPropertyChanged("FactoryText");
                }
            }
        }


        /// <summary>
        /// Set by OnTextChanged while the text box differs from MomText; cleared on lost focus and
        /// whenever CmdOn is set false.
        /// </summary>
        public bool TXTCHNGD
        {
            get { return _txtchngd; }
            set
            {
                if (_txtchngd != value)
                {
                    _txtchngd = value;
                    OnPropertyChanged("TXTCHNGD");
                }
            }
        }

        public int IsAlarm
        {
            get { return _isalarm; }
            set
            {
                if (_isalarm != value)
                {
                    _isalarm = value;
                    OnPropertyChanged("IsAlarm");
                }
            }
        }

        public int IsLatchAlarm
        {
            get { return _islatchalarm; }
            set
            {
                if (_islatchalarm != value)
                {
                    _islatchalarm = value;
                    OnPropertyChanged("IsLatchAlarm");
                }
            }
        }

        public int DisplayIndex
        {
            get { return _displayindex; }
            set
            {
                _displayindex = value;
                OnPropertyChanged("DisplayIndex");
            }
        }

        public string NameID
        {
            get { return _nameid; }
            set
            {
                if (_nameid != value)
                {
                    _nameid = value;
                    OnPropertyChanged("NameID");
                }
            }
        }

        /// <summary>
        /// Resolves the text box and the bound field for a TextBox sender, an Xceed ButtonSpinner
        /// sender (whose Content is taken as the text box) or any other UserControl sender. For a
        /// UserControl sender tbox stays null, so callers that read tbox.Text rely on a TextBox or
        /// ButtonSpinner sender. Returns null when no CommandField is found in the DataContext, and
        /// otherwise the shared _actCtrl.
        /// </summary>
        private static ControlFinder FindControl(object sender)
        {
            // Clears the previous result first, so values from the last call cannot carry over
            // into this one.
            _actCtrl.tbox = null;
            _actCtrl.field = null;
            if (sender is TextBox)
            {
                TextBox txtbx;

                txtbx = (TextBox)sender;
                _actCtrl.tbox = txtbx;

                _actCtrl.field = txtbx.DataContext as CommandField;
            }
            else if (sender is ButtonSpinner)
            {
                ButtonSpinner btnspin;

                btnspin = (ButtonSpinner)sender;
                _actCtrl.tbox = btnspin.Content as TextBox;
                _actCtrl.field = btnspin.DataContext as CommandField;
            }
            else
            {
                _actCtrl.field = (sender as UserControl).DataContext as CommandField;
            }

            //Checking and somewhat handling for the common exception caused by the '-' b.s. of the spinner remaining for some time after deleting the last controlfield and there for no code is reachable and fields are null.
            if (_actCtrl.field == null) return null;

            return _actCtrl;
        }

        /// <summary>
        /// STEP, MAX and MIN are looked up per command ID and group through Props.
        /// </summary>
        public double GetStep(string cmdid, string groupid)
        {
            return Props.GetParam(cmdid, groupid, "STEP");
        }

        public double GetMax(string cmdid, string groupid)
        {
            return Props.GetParam(cmdid, groupid, "MAX");
        }

        public double GetMin(string cmdid, string groupid)
        {
            return Props.GetParam(cmdid, groupid, "MIN");
        }

        /// <summary>
        /// Passes an empty third argument; an empty format later makes double.ToString use its
        /// general format.
        /// </summary>
        public string GetFormat(string cmdid, string groupid)
        {
            return Props.GetFormat(cmdid, groupid, string.Empty);
        }

        /// <summary>
        /// Steps the field's shown number up or down by STEP times a multiplier, clamps it into
        /// [MIN, MAX] and sends it formatted with the parameter's format in invariant culture.
        /// Example: display 10, STEP 0.5, Shift held, up: 10 + 5 × 0.5 = 12.5, which is then
        /// lowered to 12 if MAX is 12.
        /// </summary>
        public static void OnSpinEvent(object sender, bool up)
        {
            ControlFinder ctrlfinder = FindControl(sender);
            if (ctrlfinder == null) return;
            double newnum;
            double multi = 1;
            string paramid = ctrlfinder.field.ID;

            // Shift gives 5 steps per spin; holding A gives 100 and wins over Shift because it is
            // checked second.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) multi = 5;
            if (Keyboard.IsKeyDown(Key.A)) multi = 100;
            // ToNumber parses MomDisplayText, not MomText, so stepping starts from what the user
            // sees; text that cannot be parsed counts as 0.
            if (up) newnum = ctrlfinder.field.ToNumber() + multi * ctrlfinder.field.GetStep(paramid, ctrlfinder.field.GroupID);
            else newnum = ctrlfinder.field.ToNumber() - multi * ctrlfinder.field.GetStep(paramid, ctrlfinder.field.GroupID);
            // The minimum is applied before the maximum, so when MIN exceeds MAX the result always
            // ends at MAX.
            if (ctrlfinder.field.GetMin(paramid, ctrlfinder.field.GroupID) > newnum) newnum = ctrlfinder.field.GetMin(paramid, ctrlfinder.field.GroupID);
            if (ctrlfinder.field.GetMax(paramid, ctrlfinder.field.GroupID) < newnum) newnum = ctrlfinder.field.GetMax(paramid, ctrlfinder.field.GroupID);

            ctrlfinder.field.SetCommandValue(newnum.ToString(ctrlfinder.field.GetFormat(paramid, ctrlfinder.field.GroupID), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Validates typed text through Props.ValidateValue, with empty second and third arguments.
        /// It sends the validated output string, not the raw input, and only when validation
        /// succeeds; input that fails is dropped without notice.
        /// </summary>
        public static void OnKeyHitEvent(object sender, string textinput = null)
        {
            string paramid;

            ControlFinder ctrlfinder = FindControl(sender);
            if (ctrlfinder == null) return;

            paramid = ctrlfinder.field.ID;

            string cmd = string.Empty;
            string str = string.Empty;

            // Without textinput, the text comes from tbox, so the sender must have been a TextBox
            // or a ButtonSpinner.
            cmd = textinput == null ? ctrlfinder.tbox.Text : textinput;

            if (ctrlfinder.field.Props.ValidateValue(paramid, string.Empty, string.Empty, cmd, out str))
            {
                ctrlfinder.field.SetCommandValue(str);
            }
        }

        /// <summary>
        /// Validates and sends the same way as OnKeyHitEvent, then returns the validated string
        /// when it differs from textinput, so the caller can write a normalised form back. It
        /// returns an empty string when the two match or no field is found. Example: textinput "5"
        /// validated to "5.00" returns "5.00"; validated to "5" it returns empty.
        /// </summary>
        public static string OnSpinnerKeyHitEvent(object sender, string textinput = null)
        {
            string paramid;

            ControlFinder ctrlfinder = FindControl(sender);
            if (ctrlfinder == null) return string.Empty;

            paramid = ctrlfinder.field.ID;

            string cmd = string.Empty;
            string str = string.Empty;            

            cmd = textinput == null ? ctrlfinder.tbox.Text : textinput;

            if (ctrlfinder.field.Props.ValidateValue(paramid, string.Empty, string.Empty, cmd, out str))
            {
                ctrlfinder.field.SetCommandValue(str);
            }
            
            // The out value is compared even when validation failed; with textinput null, any
            // non-null str is returned.
            if (str != textinput) return str;
            return string.Empty;
        }

        /// <summary>
        /// Sends cmd to the CommandField bound to a Button, CheckBox or UserControl sender. None of
        /// these types derives from another, so at most one branch runs; any other sender, or a
        /// missing field, does nothing.
        /// </summary>
        public static void OnClickEvenet(object sender, string cmd)
        {
            Button btn = sender as Button;
            CheckBox chkbx = sender as CheckBox;
            UserControl usrcrtrl = sender as UserControl;

            if (btn != null)
            {
                CommandField field = btn.DataContext as CommandField;
                if (field != null)
                {
                    field.SetCommandValue(cmd);
                }
            }

            if(chkbx != null)
            {
                CommandField field = chkbx.DataContext as CommandField;
                if(field != null)
                {
                    field.SetCommandValue(cmd);
                }
            }

            if(usrcrtrl != null)
            {
                CommandField field = usrcrtrl.DataContext as CommandField;
                if(field != null)
                {
                    field.SetCommandValue(cmd);
                }
            }
        }

        /// <summary>
        /// Sends the selected index as the command when it is above 1 and differs from the current
        /// MomText; indices 0 and 1 and no selection (-1) are ignored. At that point MomText must
        /// parse as an integer, or Convert.ToInt32 throws.
        /// </summary>
        public static void OnSelectionChange(object sender)
        {
            ComboBox cmbx = sender as ComboBox;
            CommandField field = cmbx.DataContext as CommandField;
            if (cmbx.SelectedIndex <= 1)
            {
                return;
            }
            int indx = cmbx.SelectedIndex;

            if (indx == Convert.ToInt32(field.MomText))
            {
                return;
            }
            
            field.SetCommandValue(indx.ToString());
        }

        /// <summary>
        /// Marks the field as edited while the box text differs from MomText, and clears the mark
        /// when they match again, for example after the user retypes the original value.
        /// </summary>
        public static void OnTextChanged(object sender)
        {
            ControlFinder ctrlfinder = FindControl(sender);
            if (ctrlfinder == null) return;

            if (ctrlfinder.field.MomText != ctrlfinder.tbox.Text)
            {
                ctrlfinder.field.TXTCHNGD = true;
            }
            else
            {
                ctrlfinder.field.TXTCHNGD = false;
            }
        }

        /// <summary>
        /// Leaving the control drops the edited mark even if the text still differs.
        /// </summary>
        public static void OnLostFocus(object sender)
        {
            ControlFinder ctrlfinder = FindControl(sender);
            if (ctrlfinder == null) return;

            ctrlfinder.field.TXTCHNGD = false;
        }

        #region public/private functions
        /// <summary>
        /// Enables the field exactly when MomText holds something other than the default text; the
        /// MomText setter calls it after each change.
        /// </summary>
        public void EnableMe()
        {
            if (MomText != _defaultstring)
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
            }
        }

        /// <summary>
        /// Returns true once minIdleTime milliseconds have passed since the last SetCommandValue;
        /// before any command _commandTime is DateTime.MinValue, so the result is true. Example:
        /// minIdleTime 500, read 200 ms after a command, gives false and forces UpdateCount to 4,
        /// which restarts the display countdown.
        /// </summary>
        protected bool IsEditDone(int minIdleTime)
        {
            TimeSpan duration = DateTime.Now - _commandTime;
            bool update = duration.TotalMilliseconds >= minIdleTime;
            
            // Side effect: while the delay is still running, any read of CmdOn resets the
            // countdown to 4.
            UpdateCount = update ? UpdateCount : 4;

            return duration.TotalMilliseconds >= minIdleTime;
        }

        /// <summary>
        /// Parses with invariant culture and Number style, so "1,234.5" gives 1234.5; a failed
        /// parse leaves 0.
        /// </summary>
        public double ToNumber()
        {
            double num = 0.0;
            double.TryParse(_momdisplaytext, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            return num;
        }

        /// <summary>
        /// Sends cmd: forwards it to Props.SetValue when Props exists, stamps the command time,
        /// shows it at once in MomDisplayText, stores it in Value and marks CmdOn for the consumer.
        /// UpdateCount 20 means at least the next 19 SetMomValue calls leave the display alone,
        /// unless they are forced or the display still shows the default.
        /// </summary>
        public void SetCommandValue(string cmd)
        {
            lock (_syncobject)
            {
                if (_props != null)
                {
                    _props.SetValue(ID, string.Empty, string.Empty, cmd);
                }

                UpdateCount = 20;
                _commandTime = System.DateTime.Now;

                if (_sendvalueconv != null)
                {
                    MomDisplayText = _sendvalueconv(cmd).ToString();
                }
                else
                {
                    MomDisplayText = cmd;
                }
                Value = cmd;                              
                CmdOn = true;
            }
        }

        /// <summary>
        /// Hands the pending command string to the consumer and clears CmdOn, which also clears
        /// TXTCHNGD and lets the display follow incoming values again once UpdateCount has run
        /// down.
        /// </summary>
        public byte[] GetCommandValue(out string valuestring)
        {
            lock (_syncobject)
            {
                valuestring = _value;
                CmdOn = false;
            }
            return null;
        }

        /// <summary>
        /// Converts through the field value converter when one is set; unlike SetIniValue, there is
        /// no fallback if the converter returns null.
        /// </summary>
        public void SetFacValue(string fac)
        {
            if (_fieldvalueconv != null)
            {
                FactoryText = _fieldvalueconv(fac);
            }
            else
            {
                FactoryText = fac;
            }
        }

        public void SetIniValue(string ini)
        {
            if (_fieldvalueconv != null)
            {
                // A null converter result falls back to the raw ini text.
                INITEXT = _fieldvalueconv?.Invoke(ini) ?? ini;
            }
            else
            {
                INITEXT = ini;
            }
        }

        /// <summary>
        /// MomText always takes the new value. The display follows at once when force is set,
        /// or when it still shows the default (or null) and overwriteIfDefault is set. Otherwise it
        /// follows only after UpdateCount has counted down, with no pending command and no
        /// supressupdate.
        /// </summary>
        public void SetMomValue(string mom, bool supressupdate = false, bool force = false, bool overwriteIfDefault = true)
        {
            lock (_syncobject)
            {
                // Because ?? binds more loosely than ||, this reads as Equals(DefaultValue) when
                // the display text is non-null and as true when it is null, which gives the
                // summary's "default (or null)" case.
                if (force || (overwriteIfDefault && (MomDisplayText?.Equals(DefaultValue) ?? false || MomDisplayText == null)))
                {
                    if (_fieldvalueconv != null)
                    {
                        MomDisplayText = _fieldvalueconv(mom);
                    }
                    else
                    {
                        MomDisplayText = mom;
                    }
                }
                else
                {
                    // One decrement per incoming reading. Example: after SetCommandValue sets 20,
                    // the 20th call brings the count to 0, and only then is CmdOn consulted.
                    if (UpdateCount > 0)
                    {
                        --UpdateCount;
                    }
                    // Short-circuit order matters: CmdOn, with its IsEditDone side effect, is read
                    // only once the countdown is at 0.
                    if (UpdateCount <= 0 && !CmdOn && !supressupdate)
                    {
                        if (_fieldvalueconv != null)
                        {
                            MomDisplayText = _fieldvalueconv(mom);
                        }
                        else
                        {
                            MomDisplayText = mom;
                        }
                    }
                }

                // MomText is updated on every call regardless of the display countdown, so
                // LASTVALID and IsEnabled follow incoming values immediately.
                if (_fieldvalueconv != null)
                {
                    MomText = _fieldvalueconv(mom);
                }
                else
                {
                    MomText = mom;
                }

                // The alarm state is derived from the raw incoming value, not the converted one;
                // without an alarm converter IsAlarm stays unchanged.
                if (_fieldalarmconv != null)
                {
                    IsAlarm = _fieldalarmconv(mom);
                }
            }
        }

        /// <summary>
        /// Sets IsAlarm from a level, mapped through the alarm converter when one is configured;
        /// SetLatchAlarmLevel below does the same for IsLatchAlarm.
        /// </summary>
        public void SetAlarmLevel(int level)
        {
            lock (_syncobject)
            {
                if (_fieldalarmconv != null)
                {
                    IsAlarm = _fieldalarmconv(level);
                }
                else
                {
                    IsAlarm = level;
                }
            }
        }

        public void SetLatchAlarmLevel(int level)
        {
            lock (_syncobject)
            {
                if (_fieldalarmconv != null)
                {
                    IsLatchAlarm = _fieldalarmconv(level);
                }
                else
                {
                    IsLatchAlarm = level;
                }
            }
        }

        /// <summary>
        /// Zeroes the countdown when no command is pending, so the next SetMomValue refreshes the
        /// display at once unless it is suppressed.
        /// </summary>
        public void SetAcknowledge()
        {
            lock (_syncobject)
            {
                if (!CmdOn)
                {
                    UpdateCount = 0;
                }                
            }
        }

        /// <summary>
        /// Returns the field to its empty state. CmdOn goes false first, which also clears
        /// TXTCHNGD. MomText is reset to the default text, which keeps the field disabled through
        /// EnableMe. LASTVALID is then set to "0" explicitly, because the MomText setter never
        /// stores the default there. Value and the command time are not touched.
        /// </summary>
        public void ClearField()
        {
            lock (_syncobject)
            {                
                CmdOn = false;
                IsAlarm = 0;
                IsEnabled = false;
                MomText = _defaultstring;
                MomDisplayText = _defaultstring;
                INITEXT = _defaultstring;
                FactoryText = _defaultstring;
                
                UpdateCount = 0;
                LASTVALID = "0";
                COLOR = null;
                IsLatchAlarm = 0;
            }
        }

        #endregion 

        private FieldValueConverter _fieldvalueconv;
        private FieldAlarmConverter _fieldalarmconv;
        private SendValueConverter _sendvalueconv;
        private IParam _props;
        private int _debugHelper;
        private Visibility _controlvisible;
        private int _customprop;
        private string _unit;
        private string _displayname;
        private bool? _color;
        private bool _isenabled;
        private int _updatecount;
        /// <summary>
        /// Raw pending flag; the CmdOn getter also requires the idle delay to have passed.
        /// </summary>
        private bool _cmdOn;
        private string _id;
        private string _groupid;
        private string _separator;
        private bool _pw;
        private string _value;
        private string _momtext;
        private string _momdisplaytext;
        private string _lastvalid;
        private string _initext;
        private string _factorytext;
        private bool _txtchngd;
        private int _isalarm;
        private int _islatchalarm;
        private int _displayindex;
        /// <summary>
        /// Guards the command, momentary, alarm and clear methods; PropertyChanged handlers raised
        /// inside them run while it is held.
        /// </summary>
        private object _syncobject;
        /// <summary>
        /// Time of the last SetCommandValue; DateTime.MinValue until then.
        /// </summary>
        protected DateTime _commandTime;
        protected int _minIdleTime;
        private string _nameid;
        
    }

    /// <summary>
    /// Chained builder: each Set method stores a value and returns the same instance, so calls can
    /// be chained; the second CommandField constructor reads the values through the getters.
    /// </summary>
    public class CommandFieldConfig
    {        
        private FieldValueConverter _fieldvalueconv;
        private FieldAlarmConverter _fieldalarmconv;
        private SendValueConverter _sendvalueconv;
        private bool _isenabled;
        private string _displayname;
        private string _unit;
        private string _id;
        private string _separator;
        private string _groupid;
        private Visibility _controlvisible;
        private int _commandDelay;
        private string _nameid;

        /// <summary>
        /// Defaults: empty strings, Visible, enabled, no converters and a zero command delay.
        /// </summary>
        public CommandFieldConfig()
        {
            _fieldvalueconv = null;
            _fieldalarmconv = null;
            _sendvalueconv = null;
            _isenabled = true;
            _displayname = string.Empty;
            _unit = string.Empty;
            _id = string.Empty;
            _separator = string.Empty;
            _groupid = string.Empty;
            _controlvisible = Visibility.Visible;
            _commandDelay = 0;
            _nameid = string.Empty;
        }

        public FieldValueConverter FieldValueConv
        {
            get { return  _fieldvalueconv; }
        }

        public FieldAlarmConverter FieldAlarmConv
        {
            get { return _fieldalarmconv; }
        }

        public SendValueConverter SendValueConv
        {
            get { return _sendvalueconv; }
        }

        public bool IsEnabled
        {
            get { return _isenabled; }
        }

        public string DisplayName
        {
            get { return _displayname; }
        }

        public string Unit
        {
            get { return _unit; }
        }

        public string ID
        {
            get { return _id; }
        }
        
        public string Separator
        {
            get { return _separator; }
        }

        public string GroupID
        {
            get { return _groupid; }
        }

        public Visibility ControlVisible
        {
            get { return _controlvisible; }
        }

        public int CommandDelay
        {
            get { return _commandDelay; }
        }

        public string NameID
        {
            get { return _nameid; }
        }

        /// <summary>
        /// Returns null for null input, and otherwise a new config with every value copied; the
        /// converter delegates are shared, not cloned.
        /// </summary>
        public static CommandFieldConfig CreateCopy(CommandFieldConfig copyfrom)
        {
            CommandFieldConfig retfc = null;
            if(copyfrom != null)
            {
                retfc = new CommandFieldConfig();

                retfc.SetControlVisible(copyfrom.ControlVisible).
                    SetIsenabled(copyfrom.IsEnabled).
                    SetFieldValueConverter(copyfrom.FieldValueConv).
                    SetFieldAlarmConverter(copyfrom.FieldAlarmConv).
                    SetSendValueConverter(copyfrom.SendValueConv).
                    SetDisplayName(copyfrom.DisplayName).
                    SetUnit(copyfrom.Unit).
                    SetID(copyfrom.ID).
                    SetGroupID(copyfrom.GroupID).
                    SetNameID(copyfrom.NameID).
                    SetCommandDelay(copyfrom.CommandDelay).
                    SetSeparator(copyfrom.Separator);                    
            }

            return retfc;
        }

        /// <summary>
        /// Milliseconds that must pass after a command before CmdOn reports it; see IsEditDone.
        /// </summary>
        public CommandFieldConfig SetCommandDelay(int commandDelay)
        {
            _commandDelay = commandDelay;
            return this;
        }

        public CommandFieldConfig SetGroupID(string groupid)
        {
            _groupid = groupid;
            return this;
        }

        public CommandFieldConfig SetControlVisible(Visibility parameter)
        {
            _controlvisible = parameter;
            return this;
        }

        public CommandFieldConfig SetIsenabled(bool parameter)
        {
            _isenabled = parameter;
            return this;
        }

        public CommandFieldConfig SetFieldValueConverter(FieldValueConverter parameter)
        {
            _fieldvalueconv = parameter;
            return this;
        }

        public CommandFieldConfig SetFieldAlarmConverter(FieldAlarmConverter parameter)
        {
            _fieldalarmconv = parameter;
            return this;
        }

        public CommandFieldConfig SetSendValueConverter(SendValueConverter parameter)
        {
            _sendvalueconv = parameter;
            return this;
        }

        public CommandFieldConfig SetDisplayName(string parameter)
        {
            _displayname = parameter;
            return this;
        }

        public CommandFieldConfig SetUnit(string parameter)
        {
            _unit = parameter;
            return this;
        }

        public CommandFieldConfig SetID(string parameter)
        {
            _id = parameter;
            return this;
        }

        public CommandFieldConfig SetSeparator(string parameter)
        {
            _separator = parameter;
            return this;
        }

        public CommandFieldConfig SetNameID(string parameter)
        {
            _nameid = parameter;
            return this;
        }
    }
}

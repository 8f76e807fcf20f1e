/*
 * Presents the filter operating-mode choices as a fixed array of AvaibleDKFRow entries and keeps a
 * growing list of per-channel DKFChannelMode entries. Both are driven by CommandFields taken from
 * the DKFData block (see BuildFromParam). A change to the device-mode field pushes the mode into
 * the channel entries and re-shows rows, and a change to the active filter mode enables or hides
 * rows 1 to 3. Row selections are re-raised as ValueChanged with a DKFMode value. The current-mode
 * and extended-mode events are posted to the WPF dispatcher rather than raised inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EllaNix;
using CommonHelpers;
using System.Collections.ObjectModel;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using System.Windows;

namespace DEVICE_BRTL44.BRTL44.Views
{
    public class DKFModeView
    {
        public CommandField DevModeField { get; }
        public CommandField DevModeText { get; }
        public CommandField DetDKFList { get; }
        public CommandField DetDKFCount { get; }
        public CommandField DetDKFChIndex { get; }
        public CommandField AvailableDKF { get; }
        public CommandField ActDKFMode { get; }
        public CommandField ActDKFChannelIndex { get; }
        public CommandField ActDKFChannelOffset { get; }
        public CommandField DoAllVisibility { get; }
        public CommandField ChannelDkfModes { get; }
        /// <summary>
        /// Text "1" gives Auto and "0" gives Fixed. Unparsable text also gives Fixed because it
        /// parses as 0; every other number gives Manual.
        /// </summary>
        public DKFMode ActOperationalMode
        {
            get
            {
                DKFMode ret;
                int idx;
                int.TryParse(ActDKFMode.MomText, out idx);
                switch(idx)
                {
                    case 0:
                        ret = DKFMode.Fixed;
                        break;
                    case 1:
                        ret = DKFMode.Auto;
                        break;
                    default:
                        ret = DKFMode.Manual;
                        break;
                }
                return ret;
            }
        }
        public DevMode ActChannelMode
        {
            get
            {
                int idx;
                int.TryParse(DevModeField.MomText, out idx);
                return (DevMode)idx;
            }
        }
        public AvaibleDKFRow[] AvaibleDKFRows { get; }
        public List<DKFChannelMode> ChannelModes { get; }
        public DevMode? ActChannelOffset
        {
            get; private set;
        }

        /// <summary>
        /// True when the active mode text is 0 or unparsable, or when DoAllVisibility parses as the
        /// boolean true. FirstVisbleIdx then starts at row 0.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                bool tempselect;
                int cmode;
                int.TryParse(ActDKFMode.MomText, out cmode);
                return cmode == 0|| bool.TryParse(DoAllVisibility.MomText, out tempselect) && tempselect == true;
            }
        }

        /// <summary>
        /// Creates DKFCommonData.OPERATIONALMODEROWS rows, where row i stands for mode value
        /// (int)DKFMode.Fixed + i, and forwards each row's ValueChanged. ChannelModes starts empty
        /// and is filled by ValidateChannelSettings.
        /// </summary>
        public DKFModeView(CommandField devmodefield, CommandField devmodetext, CommandField detdkflist, CommandField detdkfcount,
            CommandField detdkfchindex, CommandField availdkf, CommandField actdkfmode, CommandField actdkfchannelindex, 
            CommandField actdkfchanneloffset, CommandField doallvisibility, CommandField chdkfmodes)
        {
            DevModeField = devmodefield;
            DevModeField.ObjectChanged += DevModeField_ObjectChanged; ;
            
            DevModeText = devmodetext;
            DetDKFList = detdkflist;
            DetDKFCount = detdkfcount;
            DetDKFChIndex = detdkfchindex;
            AvailableDKF = availdkf;
            ActDKFMode = actdkfmode;
            ActDKFMode.ObjectChanged += ActDKFMode_ObjectChanged;
            ActDKFChannelIndex = actdkfchannelindex;
            ActDKFChannelOffset = actdkfchanneloffset;
            DoAllVisibility = doallvisibility;
            ChannelDkfModes = chdkfmodes;

            AvaibleDKFRows = new AvaibleDKFRow[DKFCommonData.OPERATIONALMODEROWS];
            for(int i=0; i < AvaibleDKFRows.Length; i++)
            {
                AvaibleDKFRows[i] = new AvaibleDKFRow(availdkf, (int)DKFMode.Fixed + i, OnvisibilityChanged);
                AvaibleDKFRows[i].ValueChanged += DevModeView_ValueChanged;
            }

            ChannelModes = new List<DKFChannelMode>();
        }

        /// <summary>
        /// Rows before FirstVisbleIdx collapse and the rest are shown. For example, a mode
        /// ObjectValue of 1 with SelectAll false gives 2, so rows 0 and 1 collapse.
        /// </summary>
        private void OnvisibilityChanged(object sender, EventArgs e)
        {
            int firstvisble = FirstVisbleIdx;
            for(var i=0; i<AvaibleDKFRows.Length;i++)
            {
                if(firstvisble > i)
                {
                    AvaibleDKFRows[i].RowVisible = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    AvaibleDKFRows[i].RowVisible = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Indexes rows 1 to 3 directly, so the array needs at least four rows.
        /// </summary>
        private void ActDKFMode_ObjectChanged(object sender, IECore.LogArgs e)
        {
            int cmode;
            int.TryParse(ActDKFMode.MomText, out cmode);
            if(cmode == 0)
            {
                AvaibleDKFRows[1].SelfEnable = System.Windows.Visibility.Hidden;
                AvaibleDKFRows[2].SelfEnable = System.Windows.Visibility.Hidden;
                AvaibleDKFRows[3].SelfEnable = System.Windows.Visibility.Hidden;
            }
            else
            {

                AvaibleDKFRows[1].SelfEnable = System.Windows.Visibility.Visible;
                AvaibleDKFRows[2].SelfEnable = System.Windows.Visibility.Visible;
                AvaibleDKFRows[3].SelfEnable = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// With no positive channel index, every entry gets the new mode. With a positive index,
        /// only the first entry whose ChannelIndex matches or is 0 gets it, CurrentModeChanged is
        /// posted once, and the loop stops. This handler only ever makes rows visible; it never
        /// collapses them.
        /// </summary>
        private void DevModeField_ObjectChanged(object sender, IECore.LogArgs e)
        {
            DevMode mmode = ActChannelMode;
            int channelnum;
            int.TryParse(ActDKFChannelIndex.MomText, out channelnum);
            bool change = false;
            for (int i = 0; i < ChannelModes.Count; i++)
            {
                if ((channelnum <= 0 && !change) || ChannelModes[i].ChannelIndex == channelnum || ChannelModes[i].ChannelIndex == 0)
                {
                    ChannelModes[i].SetMode(mmode);
                    if(channelnum > 0)
                    {
                        if(!change)
                            OnCurrentMode(new ModeEventArgs((int)mmode));
                        
                        change = true;
                        break;
                    }
                }
            }

            int firstvisble = FirstVisbleIdx;
            for (var i = 0; i < AvaibleDKFRows.Length; i++)
            {
                if (firstvisble <= i)
                {
                    AvaibleDKFRows[i].RowVisible = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// An idx inside the list updates that entry in place and returns false. Any larger idx
        /// appends a new entry and returns true, so an idx that skips ahead still lands at position
        /// Count.
        /// </summary>
        public bool ValidateChannelSettings(int ulch, int dlch, DKFMode mode, int channelind, int idx, bool refreshmodeauto, bool refreshnow)
        {
            bool ret = false;
            if (idx < ChannelModes.Count)
            {
                ChannelModes[idx].ActMaxUplinkCh = ulch;
                ChannelModes[idx].ActMaxDownlinkCh = dlch;
                ChannelModes[idx].Mode = mode;
                ChannelModes[idx].ActChIndex = channelind;
            }    
            else
            {

                DKFChannelMode newm = new DKFChannelMode(ChannelDkfModes, idx, refreshmodeauto, refreshnow, OnExtendMode, mode, ulch, dlch, channelind);
                ChannelModes.Add(newm);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// SelectAll reads the mode's MomText, while the offset here uses its ObjectValue.
        /// </summary>
        int FirstVisbleIdx
        {
            get
            {
                if (SelectAll)
                    return 0;
                else
                    return ActDKFMode.ObjectValue + 1;
            }
        }

        /// <summary>
        /// Builds a new collection on each read, so callers get a snapshot of the rows rather than
        /// a live list.
        /// </summary>
        ObservableCollection<AvaibleDKFRow> AvailableDkfRowList
        {
            get
            {
                ObservableCollection<AvaibleDKFRow> ret = new ObservableCollection<AvaibleDKFRow>();
                if(AvaibleDKFRows != null && AvaibleDKFRows.Length > 0)
                {
                    foreach (var i in AvaibleDKFRows)
                        ret.Add(i);
                }
                return ret;
            }
        }

        /// <summary>
        /// Row index 0 maps to Fixed, 1 to Auto, and anything else to Manual. The event carries
        /// that DKFMode as an int and keeps the original sender.
        /// </summary>
        private void DevModeView_ValueChanged(object sender, ValueEventArgs e)
        {
            DKFMode mod = DKFMode.Manual;
            switch(e.Idx)
            {
                case 0:
                    mod = DKFMode.Fixed;
                    break;
                case 1:
                    mod = DKFMode.Auto;
                    break;
                default:
                    mod = DKFMode.Manual;
                    break;
            }
            ValueChanged?.Invoke(sender, new ValueEventArgs((int)mod));
        }

        public void SetDevMode(DevMode devmode)
        {
            DevModeField.MomText = ((int)devmode).ToString();
            DevModeText.MomText = devmode.ToString();

            int firstvisble = FirstVisbleIdx;
            for (var i = 0; i < AvaibleDKFRows.Length; i++)
            {
                if (firstvisble <= i)
                {
                    AvaibleDKFRows[i].RowVisible = System.Windows.Visibility.Visible;
                }
            }
        }

        public void HandleINITEXT()
        {
            ActDKFMode.SetINI_INITEXT();
            ActDKFChannelIndex.SetINI_INITEXT();
            ActDKFChannelOffset.SetINI_INITEXT();
            DevModeField.SetINI_INITEXT();
        }
        public void HandleFactoryText()
        {
            ActDKFMode.SetFactoryText();
            ActDKFChannelIndex.SetFactoryText();
            ActDKFChannelOffset.SetFactoryText();
            DevModeField.SetFactoryText();
        }

        /// <summary>
        /// Uses the DetectedDKFList property rather than a name lookup, so the view gets the field
        /// that carries DkfStringRemap.
        /// </summary>
        static public DKFModeView BuildFromParam(DEVICE_BRTL44.BRTL44.ParameterBlocks.DKFData dkfData, CommandField tabSelect)
        {
            DKFModeView view = new DKFModeView(dkfData.ByCommandName("DEVICEMODE"), 
                dkfData.ByCommandName("DEVICEMODETXT"),
                dkfData.DetectedDKFList,
                dkfData.ByCommandName("DKFDETECTEDCNT"),
                dkfData.ByCommandName("DETDKFCHIND"),
                dkfData.ByCommandName("AVATYPEMODE"),
                dkfData.ByCommandName("ACTDKFMODE"),
                dkfData.ByCommandName("ACTDKFCHIND"),
                dkfData.ByCommandName("ACTDKFCHOFFS"),
                dkfData.ByCommandName("DOALL"),
                dkfData.ByCommandName("DKFCHMOD"));
            return view;
        }

        /// <summary>
        /// Scans from the end, so the most recently added match wins. A channel number of 0 or less
        /// returns the last entry's mode, and an empty list or no match gives DevMode.Unknown.
        /// </summary>
        public DevMode GetDevMode(int channelnum)
        {
            for (int i = ChannelModes.Count - 1; i >= 0; i--)
            {
                if ((channelnum <= 0) || ChannelModes[i].ChannelIndex == channelnum)
                {
                    return ChannelModes[i].ActMode;
                }
            }

            return DevMode.Unknown;
        }

        /// <summary>
        /// Row 0 always ends hidden and rows 1 to 3 shown; the comparison only skips a redundant
        /// assignment.
        /// </summary>
        public void ValidateandChangeModesCollection(int upCHcount, int downCHcount)
        {
            DKFChannelMode.ValidateModesCollection(ChannelModes, AvailableDkfRowList);
            if(AvaibleDKFRows[0].SelfEnable != System.Windows.Visibility.Hidden)
            {
                AvaibleDKFRows[0].SelfEnable = System.Windows.Visibility.Hidden;
            }

            AvaibleDKFRows[1].SelfEnable = System.Windows.Visibility.Visible;
            AvaibleDKFRows[2].SelfEnable = System.Windows.Visibility.Visible;
            AvaibleDKFRows[3].SelfEnable = System.Windows.Visibility.Visible;
        }

        public void ValidateandChangeModesCollection(int upCHcount, int downCHcount, bool bandSupported)
        {
            // The row at index (int)DKFMode.Fixed is force-disabled whenever band mode is not
            // supported, and re-enabled when it is.
            AvaibleDKFRows[(int)DKFMode.Fixed].IsForceDisabled = !bandSupported;
            

            DKFChannelMode.ValidateModesCollection(ChannelModes, AvailableDkfRowList);
            if(AvaibleDKFRows[0].SelfEnable != System.Windows.Visibility.Hidden)
            {
                AvaibleDKFRows[0].SelfEnable = System.Windows.Visibility.Hidden;
            }


            AvaibleDKFRows[1].SelfEnable = System.Windows.Visibility.Visible;
            AvaibleDKFRows[2].SelfEnable = System.Windows.Visibility.Visible;
            AvaibleDKFRows[3].SelfEnable = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Needs at least three rows; row 2 is set or cleared as forced-disabled.
        /// </summary>
        public void DisableManual(bool state)
        {
            if(AvaibleDKFRows?.Length >= 3)
            {
                AvaibleDKFRows[2].IsForceDisabled = state;
            }
        }

        /// <summary>
        /// The null check runs on the calling thread, and the handler runs later on the dispatcher
        /// thread through BeginInvoke, so Application.Current must exist.
        /// </summary>
        private void OnCurrentMode(ModeEventArgs e)
        {
            if(CurrentModeChanged != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    CurrentModeChanged(this, e);
                }));
            }
        }

        private void OnExtendMode(object sender, EventArgs e)
        {
            if (ExtendMode != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    ExtendMode(this, e);
                }));
            }
        }

        public event EventHandler<ValueEventArgs> ValueChanged;
        public event EventHandler<EventArgs> ExtendMode;
        public event EventHandler<ModeEventArgs> CurrentModeChanged;
    }

    /// <summary>
    /// Carries a device mode as its integer value for CurrentModeChanged.
    /// </summary>
    public class ModeEventArgs : EventArgs
    {
        public int Mode { get; }
        public ModeEventArgs(int mode)
        {
            Mode = mode;
        }
    }
}

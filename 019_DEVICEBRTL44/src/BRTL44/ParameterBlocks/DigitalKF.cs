/*
 * Holds the digital channel-filter settings in one parameter block and splits them into an uplink
 * block and a downlink block, each with its own per-channel settings. DKFData looks up its main
 * fields by command name and gives a list of them to both link blocks. A link block takes over any
 * listed field whose variable name it recognizes and attaches its own change handlers to it. When
 * the main operational mode changes, the value is copied into both links' mode fields, applied to
 * their channel tables through SetDevMode, and mirrored into a temporary mode field. Device modes
 * are written or read either for a whole link (channel index 0) or for one channel's
 * ChannelSetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MelveTro;
using Lextm.SharpSnmpLib;
using CommonHelpers;
using DEVICE_BRTL44.BRTL44.Views;
using EllaNix;

namespace DEVICE_BRTL44.BRTL44.ParameterBlocks
{
    /// <summary>
    /// Parameter block registered under the given id and the name "DKF". Its uplink and downlink
    /// halves are built in the constructor and are never replaced afterwards.
    /// </summary>
    public class DKFData : DevParamBlock
    {
        /// <summary>
        /// Each of these accessors calls ByCommandName on every read instead of caching the field.
        /// </summary>
        internal CommandField OperationalMode
        {
            get
            {
                return ByCommandName("WORKINGMODE");
            }
        }

        internal CommandField ChannelOffset
        {
            get
            {
                return ByCommandName("AUTOMODE");
            }
        }

        internal CommandField SetPreset
        {
            get
            {
                return ByCommandName("SETPRESET");
            }
        }

        internal CommandField ChannelNumber
        {
            get
            {
                return ByCommandName("CHANALNB");
            }
        }

        internal DKFType DkfType
        {
            get
            {
                byte type;
                // Text that is missing, non-numeric or outside 0–255 leaves type at 0, so the
                // result is the DKFType with value 0. The cast does not check that the value is a
                // defined member.
                byte.TryParse(ByCommandName("DKFTYPE").MomText, out type);
                return (DKFType)type;
            }
        }

        /// <summary>
        /// Created in the constructor rather than looked up, and given DkfStringRemap as its
        /// display mapping. DKFModeView.BuildFromParam takes it from this property instead of by
        /// name.
        /// </summary>
        internal CommandField DetectedDKFList { get; }
        /// <summary>
        /// Mirror of OperationalMode: OperationalMode_ObjectChanged copies the main mode text into
        /// it. The downlink block receives this field where the uplink receives the main mode
        /// field.
        /// </summary>
        internal CommandField OperationalModeTemp { get; private set; }

        internal DKFUplinkData UpLink { get; }
        internal DKFDownlinkData DownLink { get; }
        /// <summary>
        /// The two custom field lists must be complete before the link constructors run, because
        /// those constructors scan the lists and pass them on to every ChannelSetting. The uplink
        /// list carries the main mode field and the downlink list the temporary mode field; both
        /// lists carry the channel number, preset and offset fields.
        /// </summary>
        public DKFData(IParam deviceparameters, int id, CommandField tabselect) : base(deviceparameters, id, "DKF")
        {
            OperationalMode.ObjectChanged += OperationalMode_ObjectChanged;
            DetectedDKFList = new CommandField("DETECTEDDKFLIST", deviceparameters, tabselect);
            DetectedDKFList.ValueRemap = DkfStringRemap;
            FieldList.Add(DetectedDKFList);

            OperationalModeTemp = new CommandField("DKFOPERMODETEMP", deviceparameters, tabselect);
            FieldList.Add(OperationalModeTemp);

            List<CommandField> customUplinkcommandfields = new List<CommandField>();
            customUplinkcommandfields.Add(OperationalMode);
            customUplinkcommandfields.Add(ChannelNumber);
            customUplinkcommandfields.Add(SetPreset);
            customUplinkcommandfields.Add(ChannelOffset);

            List<CommandField> customDownlinkcommandfields = new List<CommandField>();
            customDownlinkcommandfields.Add(OperationalModeTemp);
            customDownlinkcommandfields.Add(ChannelNumber);
            customDownlinkcommandfields.Add(SetPreset);
            customDownlinkcommandfields.Add(ChannelOffset);
                      
            UpLink = new DKFUplinkData(deviceparameters, customUplinkcommandfields, tabselect);

            DownLink = new DKFDownlinkData(deviceparameters, customDownlinkcommandfields, tabselect);
        }

        /// <summary>
        /// Index 0 sets the mode of both links as a whole. Any other index sets ChannelMode on the
        /// first ChannelSetting with that ChannelIndex in each link, and a link with no such
        /// channel is left unchanged. The text written is the enum's integer value; for example, a
        /// DevMode whose value is 2 becomes "2".
        /// </summary>
        public void SetDeviceMode(DevMode devmode, int chindex)
        {
            if (chindex == 0)
            {
                UpLink.DkfOperationalMode.MomText = ((int)devmode).ToString();
                DownLink.DkfOperationalMode.MomText = ((int)devmode).ToString();
            }
            else
            {
                List<ChannelSetting> chset = UpLink.DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).ToList();
                if ((chset?.Count ?? 0) > 0)
                {
                    ChannelSetting setting = chset[0];
                    setting.ChannelMode.MomText = ((int)devmode).ToString();
                }
                chset = DownLink.DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).ToList();
                if ((chset?.Count ?? 0) > 0)
                {
                    ChannelSetting setting = chset[0];
                    setting.ChannelMode.MomText = ((int)devmode).ToString();
                }
            }
        }

        /// <summary>
        /// Starts from this block's own fields, then passes the fields of each link's
        /// DkfOperationalMode through Helpers.AddOrUpdateField with the three override flags,
        /// uplink first. A missing link or mode field contributes nothing instead of throwing.
        /// </summary>
        internal IEnumerable<object> GetAllFields(bool overrideIN, bool overrideINIT, bool overrideFact)
        {
            List<object> ret = new List<object>();
            ret.AddRange(FieldList);
            List<CommandField> upfields = (UpLink?.DkfOperationalMode?.FieldList) ?? new List<CommandField>();
            List<CommandField> downfields = (DownLink?.DkfOperationalMode?.FieldList) ?? new List<CommandField>();
            foreach(var i in upfields)
            {
                Helpers.AddOrUpdateField(ret, i, overrideIN, overrideINIT, overrideFact);
            }
            foreach (var i in downfields)
            {
                Helpers.AddOrUpdateField(ret, i, overrideIN, overrideINIT, overrideFact);
            }

            return ret;
        }

        /// <summary>
        /// Display mapping for DetectedDKFList. "255" shows "---"; any other byte shows the DKFType
        /// name, or the bare number if the enum has no such member. Text that is not a byte, such
        /// as "abc" or "300", shows an empty string. The display argument is not used.
        /// </summary>
        private string DkfStringRemap(string INstr, CommandField.TypeOfInterpretation display)
        {
            try
            {
                byte toshow = Byte.Parse(INstr);
                if (toshow == 0xFF)
                {
                    return "---";
                }
                return ((DKFType)toshow).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs when the main operational mode changes. The parsed value is copied into the links
        /// and applied with SetDevMode only when both links have a mode field object. Unparsable
        /// text parses as 0 and is applied as mode 0, while a negative value is skipped. The
        /// temporary mode field is updated in every case, so "-1" reaches OperationalModeTemp but
        /// neither link.
        /// </summary>
        private void OperationalMode_ObjectChanged(object sender, IECore.LogArgs e)
        {
            if(UpLink.DkfOperationalMode.FieldObject != null && DownLink.DkfOperationalMode.FieldObject != null)
            {
                int pars;
                int.TryParse(OperationalMode.FieldObject.MomText, out pars);
                if (pars >= 0)
                {
                    UpLink.DkfOperationalMode.FieldObject.MomText = pars.ToString();
                    DownLink.DkfOperationalMode.FieldObject.MomText = pars.ToString();
                    UpLink.SetDevMode((DKFMode)pars);
                    DownLink.SetDevMode((DKFMode)pars);
                }
            }
            OperationalModeTemp.MomText = OperationalMode.MomText;
        }

        /// <summary>
        /// Each channel with the given index in either link is re-read first, and HandleChannelMode
        /// runs only if ReadData reports success.
        /// </summary>
        public void HandleChannel(DevMode channelmode, int channelindex)
        {
            UpLink.DkfChannelsSettings.Where(item => item.ChannelIndex == channelindex).ToList()?.ForEach(action: item =>
            {
                if (item.ReadData(true, true))
                {
                    item.HandleChannelMode(channelmode);
                }
            });

            DownLink.DkfChannelsSettings.Where(item => item.ChannelIndex == channelindex).ToList()?.ForEach(action: item =>
            {
                if (item.ReadData(true, true))
                {
                    item.HandleChannelMode(channelmode);
                }
            });
        }

        /// <summary>
        /// Index 0 reads only the uplink mode field; the downlink value is not consulted. For a
        /// channel index, the first matching uplink ChannelSetting is re-read and its ChannelMode
        /// text parsed. A failed read, unparsable text or no matching channel all give
        /// DevMode.Unknown.
        /// </summary>
        internal DevMode GetDeviceMode(int chindex)
        {
            if (chindex == 0)
            {
                string modal = UpLink.DkfOperationalMode.MomText;
                if (int.TryParse(modal, out int index))
                {
                    return (DevMode)index;
                }
            }
            else
            {
                List<ChannelSetting> chset = UpLink.DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).ToList();
                if ((chset?.Count ?? 0) > 0)
                {
                    ChannelSetting setting = chset[0];
                    bool read = setting.ReadData();
                    string modal = setting.ChannelMode.MomText;
                    if (read && int.TryParse(modal, out int index))
                    {
                        return (DevMode)index;
                    }
                }
            }
            return DevMode.Unknown;

        }
    }

    /// <summary>
    /// Uplink half of the filter settings. It holds the link-specific limit and mode fields created
    /// against FrequencyLinkType.Uplink, plus one ChannelSetting per channel that reports a
    /// ChannelMode field.
    /// </summary>
    public class DKFUplinkData : DevParamBlock
    {
        private int _chindexvisibility;
        internal CommandField MaxChDKF { get; private set; }
        internal CommandField MinBandDKF { get; private set; }
        internal CommandField MaxBandDKF { get; private set; }
        internal CommandField DkfOperationalMode { get; private set; }
        internal CommandField DkfOperationalModeTemp { get; private set; }
        internal CommandField ChannelNumber { get; private set; }
        internal CommandField SetPreset { get; private set; }
        
        internal List<ChannelSetting> DkfChannelsSettings { get; }
        /// <summary>
        /// Setting this pushes the value to every ChannelSetting. With no channels, only the
        /// backing field changes.
        /// </summary>
        internal int ChannelIndexVisibility
        {
            get
            {
                return _chindexvisibility;
            }
            set
            {
                _chindexvisibility = value;
                if(DkfChannelsSettings?.Count > 0)
                    DkfChannelsSettings.ForEach(x => x.ChIndexVisibility = _chindexvisibility);
            }
        }
        /// <summary>
        /// The block's own ChannelNumber and DkfOperationalMode fields get their handlers first.
        /// CreateChannelCommands may then replace them with fields from the custom list and attach
        /// the same handlers there, while the replaced fields keep their subscriptions.
        /// DkfChannelsSettings must exist before that call because the call fills it.
        /// </summary>
        public DKFUplinkData(IParam deviceparameters, List<CommandField> customcommandfields, CommandField tabselect) : base(deviceparameters, FrequencyLinkType.Uplink)
        {
            MaxChDKF = NewLinkedfIeld(deviceparameters, LinkID, "MAXCHANDKF", tabselect);
            MinBandDKF = NewLinkedfIeld(deviceparameters, LinkID, "MINBANDWIDTHDKF", tabselect);
            MaxBandDKF = NewLinkedfIeld(deviceparameters, LinkID, "MAXBANDWIDTHDKF", tabselect);
            DkfOperationalMode = NewLinkedfIeld(deviceparameters, LinkID, "DKFOPERMODE", tabselect);
            DkfOperationalMode.ObjectChanged += OperationalMode_ObjectChanged;
            DkfOperationalModeTemp = NewLinkedfIeld(deviceparameters, LinkID, "DKFOPERMODETEMP", tabselect);
            ChannelNumber = NewLinkedfIeld(deviceparameters, LinkID, "DKFCHANNBNB", tabselect);
            ChannelNumber.ObjectChanged += ChannelNumber_ObjectChanged;
            SetPreset = NewLinkedfIeld(deviceparameters, LinkID, "SETPRESET", tabselect);
                 
            DkfChannelsSettings = new List<ChannelSetting>();
            CreateChannelCommands(customcommandfields, deviceparameters, LinkID, tabselect);
        }

        /// <summary>
        /// Copies the mode text into the temporary mode field and into every channel's
        /// WorkingmodeTemp, then recomputes the channel-number visibility. MaxChDKF and mode texts
        /// that fail to parse count as 0.
        /// </summary>
        private void OperationalMode_ObjectChanged(object sender, IECore.LogArgs e)
        {
            DkfOperationalModeTemp.MomText = DkfOperationalMode.MomText;

            int.TryParse(MaxChDKF.FieldObject.MomText, out int maxch);
            int.TryParse(DkfOperationalMode.FieldObject.MomText, out int opermode);

            foreach(var i in DkfChannelsSettings)
            {
                i.WorkingmodeTemp.MomText = opermode.ToString();
            }
            ChangeChannelNumberVisibility((DKFMode)opermode, maxch);
        }
        /// <summary>
        /// Re-applies the default device mode to the channels when the selected channel number
        /// changes. The mode comes from Enum.Parse on the mode text, which accepts a member name or
        /// a number; text it rejects leaves DevMode.Unknown.
        /// </summary>
        private void ChannelNumber_ObjectChanged(object sender, IECore.LogArgs e)
        {
            DevMode defmode = DevMode.Unknown;
            try
            {
                defmode = (DevMode)Enum.Parse(typeof(DevMode), DkfOperationalMode.MomText);
            }
            catch (Exception exc)
            {

            }

            
            List<ChannelSetting> dkfch;

            int.TryParse(ChannelNumber.FieldObject.MomText, out int curch);
            // A positive channel number first resets every channel to NormalGain, then gives only
            // the matching channel the parsed mode. For example, channel "3" with mode text "2"
            // leaves channel 3 at DevMode 2 and all others at NormalGain. Zero or unparsable text
            // puts every channel in DevMode.Normal.
            if(curch > 0)
            {
                dkfch = DkfChannelsSettings.Where(item => item.ChannelIndex == curch).ToList();
                DkfChannelsSettings.ForEach(item => item.RestoreDefaultDevMode(DevMode.NormalGain));
            }
            else
            {
                defmode = DevMode.Normal;
                dkfch = DkfChannelsSettings;
            }

            dkfch?.ForEach(item =>
            {
                item.RestoreDefaultDevMode(defmode);
            });
            
            // Unparsable mode or channel-count text is treated as 0 here.
            int.TryParse(DkfOperationalMode.MomText, out int opermode);
            int.TryParse(MaxChDKF.FieldObject.MomText, out int maxch);
            ChangeChannelNumberVisibility((DKFMode)opermode, maxch);
        }

        /// <summary>
        /// Takes over any custom field whose upper-cased variable name is one of the four listed.
        /// It then creates ChannelSetting objects for indexes 1 up to MAXDKF − 1 and keeps only
        /// those that have a ChannelMode field. A null list creates no channels, leaving
        /// DkfChannelsSettings empty.
        /// </summary>
        private void CreateChannelCommands(List<CommandField> custcommandfields, IParam deviceparameters, FrequencyLinkType lid, CommandField tabselect)
        {
            if(custcommandfields != null)
            {                
                foreach(var i in custcommandfields)
                {
                    switch(i.FieldObject.VARName.ToUpper())
                    {
                        case "CHANALNB":
                            ChannelNumber = i;
                            ChannelNumber.ObjectChanged += ChannelNumber_ObjectChanged;
                            break;
                        case "SETPRESET":
                            SetPreset = i;
                            break;
                        case "DKFOPERMODETEMP":
                            DkfOperationalModeTemp = i;
                            break;
                        case "DKFOPERMODE":
                            DkfOperationalMode = i;
                            DkfOperationalMode.ObjectChanged += OperationalMode_ObjectChanged;
                            break;
                    }
                }

                for (int i = 1; i < DKFCommonData.MAXDKF; i++)
                {
                    ChannelSetting ch = new ChannelSetting(deviceparameters, lid, i, custcommandfields, tabselect);
                    if (ch.ChannelMode != null)
                    {
                        DkfChannelsSettings.Add(ch);
                    }
                }
            }
        }

        /// <summary>
        /// The channel-number control is shown in Manual mode, or in Auto mode with exactly one
        /// channel; Auto with maxch 2 collapses it. Nothing happens while ChannelNumber is null.
        /// </summary>
        private void ChangeChannelNumberVisibility(DKFMode opermode, int maxch)
        {
            if (ChannelNumber != null)
            {
                if (opermode == DKFMode.Manual || (opermode == DKFMode.Auto && maxch == 1))
                {
                    ChannelNumber.ControlVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    ChannelNumber.ControlVisible = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// With a positive channel number that matches a channel, only that channel's table stays
        /// visible. With 0, unparsable text or an unknown index, every table is shown. The control
        /// rule matches ChangeChannelNumberVisibility, except that the one-channel test compares
        /// the MaxChDKF text with "1".
        /// </summary>
        public void SetDevMode(DKFMode opermode)
        {
            int chindex;
            int.TryParse(ChannelNumber.FieldObject.MomText, out chindex);
            if (chindex > 0 && DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).FirstOrDefault() != null)
            {
                for (int j = 0; j < DkfChannelsSettings.Count; j++)
                {
                    DkfChannelsSettings[j].ChannelsTableSetting.ControlVisible = System.Windows.Visibility.Collapsed;
                }

                DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).FirstOrDefault().ChannelsTableSetting.ControlVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                for (int j = 0; j < DkfChannelsSettings.Count; j++)
                {
                    DkfChannelsSettings[j].ChannelsTableSetting.ControlVisible = System.Windows.Visibility.Visible;
                }
            }

            if (opermode == DKFMode.Manual || (opermode == DKFMode.Auto && MaxChDKF.FieldObject.MomText == "1"))
            {
                ChannelNumber.ControlVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                ChannelNumber.ControlVisible = System.Windows.Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// Downlink half, built like DKFUplinkData but against FrequencyLinkType.Downlink. DKFData
    /// gives it the temporary mode field in place of the main mode field, and its handlers follow
    /// the same rules as the uplink ones.
    /// </summary>
    public class DKFDownlinkData : DevParamBlock
    {
        private int _chindexvisibility;
        internal CommandField MaxChDKF { get; private set; }
        internal CommandField MinBandDKF { get; private set; }
        internal CommandField MaxBandDKF { get; private set; }
        internal CommandField DkfOperationalMode { get; private set; }
        internal CommandField DkfOperationalModeTemp { get; private set; }
        internal CommandField ChannelNumber { get; private set; }
        internal CommandField SetPreset { get; private set; }


        internal List<ChannelSetting> DkfChannelsSettings { get; }
        internal int ChannelIndexVisibility
        {
            get
            {
                return _chindexvisibility;
            }
            set
            {
                _chindexvisibility = value;
                if (DkfChannelsSettings?.Count > 0)
                    DkfChannelsSettings.ForEach(x => x.ChIndexVisibility = _chindexvisibility);

            }
        }
        public DKFDownlinkData(IParam deviceparameters, List<CommandField> customcommandfields, CommandField tabselect) : base(deviceparameters, FrequencyLinkType.Downlink)
        {
            MaxChDKF = NewLinkedfIeld(deviceparameters, LinkID, "MAXCHANDKF", tabselect);
            MinBandDKF = NewLinkedfIeld(deviceparameters, LinkID, "MINBANDWIDTHDKF", tabselect);
            MaxBandDKF = NewLinkedfIeld(deviceparameters, LinkID, "MAXBANDWIDTHDKF", tabselect);
            DkfOperationalMode = NewLinkedfIeld(deviceparameters, LinkID, "DKFOPERMODE", tabselect);
            DkfOperationalMode.ObjectChanged += OperationalMode_ObjectChanged;
            DkfOperationalModeTemp = NewLinkedfIeld(deviceparameters, LinkID, "DKFOPERMODETEMP", tabselect);
            ChannelNumber = NewLinkedfIeld(deviceparameters, LinkID, "DKFCHANNBNB", tabselect);
            ChannelNumber.ObjectChanged += ChannelNumber_ObjectChanged;
            SetPreset = NewLinkedfIeld(deviceparameters, LinkID, "SETPRESET", tabselect);

            DkfChannelsSettings = new List<ChannelSetting>();
            CreateChannelCommands(customcommandfields, deviceparameters, LinkID, tabselect);
        }

        private void OperationalMode_ObjectChanged(object sender, IECore.LogArgs e)
        {
            DkfOperationalModeTemp.MomText = DkfOperationalMode.MomText;

            int.TryParse(MaxChDKF.FieldObject.MomText, out int maxch);
            int.TryParse(DkfOperationalMode.FieldObject.MomText, out int opermode);
            
            foreach (var i in DkfChannelsSettings)
            {
                i.WorkingmodeTemp.MomText = opermode.ToString();
            }
            ChangeChannelNumberVisibility((DKFMode)opermode, maxch);

        }
        private void ChannelNumber_ObjectChanged(object sender, IECore.LogArgs e)
        {
            DevMode defmode = DevMode.Unknown;
            try
            {
                defmode = (DevMode)Enum.Parse(typeof(DevMode), DkfOperationalMode.MomText);
            }
            catch (Exception exc)
            {

            }
            int.TryParse(ChannelNumber.FieldObject.MomText, out int curch);

            List<ChannelSetting> dkfch;

            // Same reset order as the uplink: all channels go to NormalGain first, then the
            // selected one gets the parsed mode.
            if (curch > 0)
            {
                dkfch = DkfChannelsSettings.Where(item => item.ChannelIndex == curch).ToList();
                DkfChannelsSettings.ForEach(item => item.RestoreDefaultDevMode(DevMode.NormalGain));
            }
            else
            {
                defmode = DevMode.Normal;
                dkfch = DkfChannelsSettings;
            }

            dkfch?.ForEach(item =>
            {
                item.RestoreDefaultDevMode(defmode);
            });

            
            int.TryParse(DkfOperationalMode.MomText, out int opermode);
            int.TryParse(MaxChDKF.FieldObject.MomText, out int maxch);
            ChangeChannelNumberVisibility((DKFMode)opermode, maxch);
        }

        private void CreateChannelCommands(List<CommandField> custcommandfields, IParam deviceparameters, FrequencyLinkType lid, CommandField tabselect)
        {
            if (custcommandfields != null)
            {
                foreach (var i in custcommandfields)
                {
                    switch (i.FieldObject.VARName.ToUpper())
                    {
                        case "CHANALNB":
                            ChannelNumber = i;
                            ChannelNumber.ObjectChanged += ChannelNumber_ObjectChanged;
                            break;
                        case "SETPRESET":
                            SetPreset = i;
                            break;
                        case "DKFOPERMODETEMP":
                            DkfOperationalModeTemp = i;
                            break;
                        case "DKFOPERMODE":
                            DkfOperationalMode = i;
                            DkfOperationalMode.ObjectChanged += OperationalMode_ObjectChanged;
                            break;
                    }
                }

                // Channel indexes start at 1, matching DKFData's use of index 0 for the whole
                // link.
                for (int i = 1; i < DKFCommonData.MAXDKF; i++)
                {
                    ChannelSetting ch = new ChannelSetting(deviceparameters, lid, i, custcommandfields, tabselect);
                    if (ch.ChannelMode != null)
                    {
                        DkfChannelsSettings.Add(ch);
                    }
                }
            }
        }

        private void ChangeChannelNumberVisibility(DKFMode opermode, int maxch)
        {
            if (ChannelNumber != null)
            {
                if (opermode == DKFMode.Manual || (opermode == DKFMode.Auto && maxch == 1))
                {
                    ChannelNumber.ControlVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    ChannelNumber.ControlVisible = System.Windows.Visibility.Collapsed;
                }
            }
        }

        public void SetDevMode(DKFMode opermode)
        {
            int chindex;
            int.TryParse(ChannelNumber.FieldObject.MomText, out chindex);
            if (chindex > 0 && DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).FirstOrDefault() != null)
            {
                for (int j = 0; j < DkfChannelsSettings.Count; j++)
                {
                    DkfChannelsSettings[j].ChannelsTableSetting.ControlVisible = System.Windows.Visibility.Collapsed;
                }

                DkfChannelsSettings.Where(x => x.ChannelIndex == chindex).FirstOrDefault().ChannelsTableSetting.ControlVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                for (int j = 0; j < DkfChannelsSettings.Count; j++)
                {
                    DkfChannelsSettings[j].ChannelsTableSetting.ControlVisible = System.Windows.Visibility.Visible;
                }
            }

            if (opermode == DKFMode.Manual || (opermode == DKFMode.Auto && MaxChDKF.FieldObject.MomText == "1"))
            {
                ChannelNumber.ControlVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                ChannelNumber.ControlVisible = System.Windows.Visibility.Collapsed;
            }
        }
    }
}

using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Windows;

namespace CommonDeviceModules.Views
{
    /// <summary>
    /// Error log page of a device: its error log block, the general properties it is shown with,
    /// which logged parameters the device supports, and whether the log settings are shown.
    /// </summary>
    public class ErrorLogView : NormalNotify
    {
        private DevParamBlock _errorLog;

        private DevParamBlock _genprops;

        private Func<string, bool> _isParameterSupported;

        private int _channelNumber;

        private Visibility _settingsVisible;

        private int _progress;

        private int _progressMax;

        /// <summary>
        /// Without a check every logged parameter counts as supported.
        /// </summary>
        public ErrorLogView(DevParamBlock errorLog, DevParamBlock genprops, Func<string, bool> isParameterSupported = null, int channelNumber = 0)
        {
            this._errorLog = errorLog;
            this._genprops = genprops;
            this._isParameterSupported = isParameterSupported ?? (x => true);
            this._channelNumber = channelNumber;
            this._settingsVisible = Visibility.Visible;
        }

        public ErrorLogFilterView FilterView { get; set; }

        public Visibility SettingsVisible
        {
            get
            {
                return this._settingsVisible;
            }
            set
            {
                this._settingsVisible = value;
                base.OnPropertyChanged("SettingsVisible");
            }
        }

        public int Progress
        {
            get
            {
                return this._progress;
            }
            set
            {
                this._progress = value;
                base.OnPropertyChanged("Progress");
            }
        }

        public int ProgressMax
        {
            get
            {
                return this._progressMax;
            }
            set
            {
                this._progressMax = value;
                base.OnPropertyChanged("ProgressMax");
            }
        }
    }
}

using CommonHelpers;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// A control's visibility as a byte, in the order of System.Windows.Visibility.
    /// </summary>
    public enum ControlVisibleState : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }

    /// <summary>
    /// The visibility that CreateDocument gives a control from a shown flag.
    /// </summary>
    public static class MomEntity
    {
        public static Visibility Parse(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    namespace Helpers
    {
        /// <summary>
        /// The windows CreateDocument shows while it walks the screens of the report document.
        /// </summary>
        public static class WindowUtilities
        {
            /// <summary>
            /// Captures the main window, which shows the screen being walked, into screens for the
            /// document, then shows on top a window naming the screen and its page, and returns it;
            /// the caller closes it when it moves on. Runs on the UI thread.
            /// </summary>
            public static Window ShowScreenView(string screenName, string pageName, List<string> screens)
            {
                // A screen that cannot be captured is left out of the document, as the other
                // parts' captures do.
                try
                {
                    HelperClass.CreateScreenShot(Application.Current.MainWindow, out string screenFile, "");
                    screens.Add(screenFile);
                }
                catch { }
                Window window = HelperClass.CreateInfoMessageBox(pageName + ": " + screenName);
                window.Show();
                return window;
            }
        }
    }
}

namespace CommonHelpers
{
	using System;
	using System.Windows;

	/// <summary>
	/// Class containing all essential data and methods to work with Sub Windows.
	/// </summary>
	/// <typeparam name="T">Window based User Interface type.</typeparam>
	public class SubWindow<T> where T : Window, new()
    {
        private Window _actWindow;
        private Window _parentWindow;
        private Rect _boundRect;

        /// <summary>
        /// Value of Active Window, which is showing.
        /// </summary>
        public Window ActWindow
        {
            get { return _actWindow; }
        }

        /// <summary>
        /// Link to Parent Window, direct connected to Active Window Owner property.
        /// </summary>
        public Window ParentWindow
        {
            get { return _parentWindow; }
        }

        /// <summary>
        /// Initialize a new instance of the CommonHelpers.SubWindow class.
        /// </summary>
        public SubWindow()
        {
            _actWindow = null;
            _parentWindow = null;
        }

        /// <summary>
        /// Restores the bounds saved at the last close. Returns false while no size is saved (width
        /// or height zero, as after construction), so the caller falls back to the given point.
        /// </summary>
        private bool RestoreLocation()
        {
            if ((_boundRect.Width <= 0.0) || (_boundRect.Height <= 0.0))
            {
                return false;
            }
            _actWindow.Left = _boundRect.X;
            _actWindow.Top = _boundRect.Y;
            _actWindow.Width = _boundRect.Width;
            _actWindow.Height = _boundRect.Height;
            return true;
        }

        /// <summary>
        /// Zeroing the size alone is enough to make the next start use the given point instead of
        /// the saved bounds.
        /// </summary>
        private void ClearLocation()
        {
            _boundRect.Width = 0.0;
            _boundRect.Height = 0.0;
        }

        private void SetLocation(Point pnt)
        {
            _actWindow.Left = pnt.X;
            _actWindow.Top = pnt.Y;
        }

        /// <summary>
        /// Bounds are read before _actWindow is cleared. Clearing it makes the next StartNormal
        /// build a new T, since a closed WPF window cannot be shown again.
        /// </summary>
        private void OnClosed()
        {
            _boundRect.X = _actWindow.Left;
            _boundRect.Y = _actWindow.Top;
            _boundRect.Width = _actWindow.Width;
            _boundRect.Height = _actWindow.Height;
            _actWindow = null;
        }

        /// <summary>
        /// Minimized window is shown in normal mode. Window is shown and activate.
        /// </summary>
        /// <param name="wnd">Window to show</param>
        public static void ShowForeWindow(Window wnd)
        {
            if (wnd != null)
            {
                if (wnd.WindowState == WindowState.Minimized)
                {
                    // Only Minimized window is changed to Normal. Maximized window is kept as it is.
                    wnd.WindowState = WindowState.Normal;
                } 
                if (wnd.Visibility != Visibility.Visible)
                {
                    // Hidden window is shown again.
                    wnd.Visibility = Visibility.Visible;
                }
                // Activate comes last; a window that is still minimized or hidden would not come
                // to the front.
                wnd.Activate();
            }
        }

        /// <summary>
        /// Parent window is shown to front (normal and activate).
        /// </summary>
        public void ShowParentWindow()
        {
            ShowForeWindow(_parentWindow);
        }

        /// <summary>
        /// Starts a normal window without any specific relationship to parent window. 
        /// Left and top position is set.
        /// </summary>
        /// <param name="pnt">Left top point</param>
        /// <param name="parent">Parent window</param>
        /// <param name="isFreeWindow">Window is perceived as free window. No relationship to parent</param>
        public void StartNormal(Point pnt, Window parent = null, bool isFreeWindow = true)
        {
            // At most one window per SubWindow. A repeated call brings the existing window to the
            // front instead of creating another.
            if (_actWindow == null)
            {
                _actWindow = new T();
                _parentWindow = parent;

                if (!isFreeWindow)
                {
                    _actWindow.Owner = parent;
                }
                if (!RestoreLocation())
                {
                    // Inicialization fot Left Top Position of Sub Window
                    SetLocation(pnt);
                }

                // This handler is the only place that resets _actWindow. It is attached before
                // Show so no close is missed.
                _actWindow.Closed += new EventHandler((object obj, EventArgs evt) => { OnClosed(); });
                _actWindow.Show();
            }
            else
            {
                ShowForeWindow(_actWindow);
            }
        }

        /// <summary>
        ///  Starts a window with special relationship to parent window. 
        ///  Window is owned by Parent. Left and top position is set.
        /// </summary>
        /// <param name="pnt">Left and top point</param>
        /// <param name="parent">Owner window</param>
        public void StartOwner(Point pnt, Window parent)
        {
            // StartNormal with false already sets Owner on a new window. These lines also run when
            // the window already existed, so each call sets the owner and moves the window to pnt,
            // overriding the restored position.
            StartNormal(pnt, parent, false);
            _actWindow.Owner = parent;
            SetLocation(pnt);
        }

        /// <summary>
        /// Close Window.
        /// </summary>
        public void CloseWnd()
        {
            if (_actWindow != null)
            {
                _actWindow.Close();
            }
        }
    }
}

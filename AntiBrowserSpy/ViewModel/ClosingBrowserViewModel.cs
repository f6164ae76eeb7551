/*
 * Watches for the seven tracked browser processes and drives the warning window while any of them
 * runs. InitialApplicationStartCheck does a first scan. If nothing runs, it closes the window;
 * otherwise it starts a one-second DispatcherTimer and shows the window modally. Each tick
 * rescans, stops the timer and closes the window once every browser is gone, and re-shows the
 * window if it was hidden. The four commands close browsers, ignore them, shut the application
 * down or minimize. All window access goes through the static ClosingBrowserWindow.Instance, which
 * must exist before this view model is constructed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AbProcessManager;
using AntiBrowserSpy.View;
using AntiBrowserSpyLibrary.Utils;
using RelayCommand = AntiBrowserSpyLibrary.Utils.RelayCommand;
using AbSettings;

namespace AntiBrowserSpy.ViewModel
{
    public class ClosingBrowserViewModel : ViewModelBase
    {
        /// <summary>
        /// Created only in InitTimer, after the first scan has found a browser; the commands stop
        /// it and CloseRunningBrowser restarts it.
        /// </summary>
        private DispatcherTimer _timer;

        #region Properties

        public ICommand CloseRunningBrowserButton { get; set; }
        public ICommand IgnoreRunningBrowserButton { get; set; }
        public ICommand CloseButton { get; set; }
        public ICommand MinimizeButton { get; set; }

        /// <summary>
        /// Passed to BrowserCloser.CloseRunningBrowsers; this class only sets it to false.
        /// </summary>
        public bool KillBrowserProcesses { get; set; }

        /// <summary>
        /// Results of the latest scan. Each is written by AreBrowserProcessesRunning, and the
        /// setters notify bindings only when a value actually changes.
        /// </summary>
        private bool _ieActive;
        private bool _edgeActive;
        private bool _firefoxActive;
        private bool _chromeActive;
        private bool _operaActive;
        private bool _safariActive;
        private bool _telekomActive;

        public bool IEActive
        {
            get { return _ieActive; }
            set
            {
                if (_ieActive == value) return;

                _ieActive = value;
                OnPropertyChanged("IEActive");
            }
        }
        
        public bool EdgeActive
        {
            get { return _edgeActive; }
            set
            {
                if (_edgeActive == value) return;

                _edgeActive = value;
                OnPropertyChanged("EdgeActive");
            }
        }
        
        public bool FirefoxActive
        {
            get { return _firefoxActive; }
            set
            {
                if (_firefoxActive == value) return;

                _firefoxActive = value;
                OnPropertyChanged("FirefoxActive");
            }
        }
        
        public bool ChromeActive
        {
            get { return _chromeActive; }
            set
            {
                if (_chromeActive == value) return;

                _chromeActive = value;
                OnPropertyChanged("ChromeActive");
            }
        }
        
        public bool OperaActive
        {
            get { return _operaActive; }
            set
            {
                if (_operaActive == value) return;

                _operaActive = value;
                OnPropertyChanged("OperaActive");
            }
        }
        
        public bool SafariActive
        {
            get { return _safariActive; }
            set
            {
                if (_safariActive == value) return;

                _safariActive = value;
                OnPropertyChanged("SafariActive");
            }
        }
        
        public bool TelekomActive
        {
            get { return _telekomActive; }
            set
            {
                if (_telekomActive == value) return;

                _telekomActive = value;
                OnPropertyChanged("TelekomActive");
            }
        }

        #endregion Properties

        #region Construtor

        /// <summary>
        /// Both init calls need ClosingBrowserWindow.Instance, so this must run from the window
        /// constructor after Instance is set.
        /// </summary>
        public ClosingBrowserViewModel()
        {
            KillBrowserProcesses = false;

            InitWindowDragging();
            InitCommands();
        }

        #endregion

        #region Methods

        #region Utilities

        private static void InitWindowDragging()
        {
            // Pressing the left button on the header starts a window drag, so the window can be
            // moved by its header.
            ClosingBrowserWindow.Instance.Header.MouseLeftButtonDown += (d, e) => ClosingBrowserWindow.Instance.DragMove();
        }

        private void InitCommands()
        {
            CloseRunningBrowserButton = new RelayCommand(CloseRunningBrowser);
            IgnoreRunningBrowserButton = new RelayCommand(IgnoreRunningBrowser);
            CloseButton = new RelayCommand(CloseApplication);
            MinimizeButton = new RelayCommand(MinimizeApplication);
        }

        /// <summary>
        /// A new timer is created on each call and ticks once per second.
        /// </summary>
        private void InitTimer()
        {
            _timer = new DispatcherTimer();
            _timer.Tick += timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Start();
        }

        #endregion Utilitites

        public void InitialApplicationStartCheck()
        {
            // Notifies for all seven flags so that bindings re-read them once before the scan
            // below updates them.
            OnPropertyChanged("IEActive");
            OnPropertyChanged("EdgeActive");
            OnPropertyChanged("ChromeActive");
            OnPropertyChanged("FirefoxActive");
            OnPropertyChanged("SafariActive");
            OnPropertyChanged("OperaActive");
            OnPropertyChanged("TelekomActive");

            // Hide warning window if it is still visible
            if (ClosingBrowserWindow.Instance.IsVisible)
                ClosingBrowserWindow.Instance.Hide();

            // Wenn ein Browser im Hintergund läuft, daß Warning Window öffnen.
            if (!AreBrowserProcessesRunning())
            {
                //Wenn keine Browser aktiv, sofort Fenster schließen und Anwendung starten.
                AbSettings.G.log("No Browser processes running");
                // Closing the window fires ClosingBrowserWindow_OnClosing, which raises
                // OpenSplashScreen.
                ClosingBrowserWindow.Instance.Close();
                return;
            }

            // The timer is started only when the first scan found at least one browser.
            InitTimer();

            // Splashscreen-Window schließen, wenn BrowserWarning Window geöffnet wird.
            try
            {
                if (!ClosingBrowserWindow.Instance.IsActive)
                    ClosingBrowserWindow.Instance.Activate();

                // ShowDialog blocks this method until the window is closed or hidden, and the
                // timer keeps ticking in the dialog's message loop meanwhile, so the log line is
                // written afterwards.
                ClosingBrowserWindow.Instance.ShowDialog();
                AbSettings.G.log("Show BrowserWarningDialog");
            }
            catch(Exception ex)
            {
                // A failure to show the dialog is logged and not rethrown.
                AbSettings.G.log(ex);
            }
        }

        /// <summary>
        /// Runs every second on the UI thread to follow the browsers the user closes by hand.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Wenn kein Browser mehr läuft, geöffnetes Fenster schließen und Anwendung wieder starten.
            if (!AreBrowserProcessesRunning())
            {
                //Wenn keine Browser aktiv, sofort Fenster schließen und Anwendung starten.
                AbSettings.G.log("No Browser processes running");
                // The timer is stopped before closing so that no later tick acts on the closed
                // window.
                _timer.Stop();
                ClosingBrowserWindow.Instance.Close();
                return;
            }

            //Wenn "BrowserWarning Window" noch offen, da kein weiterer aufgerufen werden soll.
            if (ClosingBrowserWindow.Instance.IsVisible)
                return;

            // Reached only when browsers still run and the window is hidden, so it is shown again
            // as a modal dialog and no second dialog opens over a visible one.
            try
            {
                if (!ClosingBrowserWindow.Instance.IsActive)
                    ClosingBrowserWindow.Instance.Activate();

                ClosingBrowserWindow.Instance.ShowDialog();
                AbSettings.G.log("Show BrowserWarningDialog");
            }
            catch (Exception ex)
            {
                AbSettings.G.log(ex);
            }
        }

        /// <summary>
        /// All seven checks always run with no early exit, so every flag reflects this scan. The
        /// result is true if any one is active. For example, with only Firefox and Opera running,
        /// FirefoxActive and OperaActive become true, the other five become false, and the method
        /// returns true.
        /// </summary>
        private bool AreBrowserProcessesRunning()
        {
            var running = false;

            IEActive = ProcessChecker.IsActive(KnownProcess.IexploreShort);

            if (IEActive)
            {
                running = true;
            }

            EdgeActive = ProcessChecker.IsActive(KnownProcess.EdgeShort);

            if (EdgeActive)
            {
                running = true;
            }

            FirefoxActive = ProcessChecker.IsActive(KnownProcess.FirefoxShort);

            if (FirefoxActive)
            {
                running = true;
            }

            ChromeActive = ProcessChecker.IsActive(KnownProcess.ChromeShort);

            if (ChromeActive)
            {
                running = true;
            }

            OperaActive = ProcessChecker.IsActive(KnownProcess.OperaShort);

            if (OperaActive)
            {
                running = true;
            }

            SafariActive = ProcessChecker.IsActive(KnownProcess.SafariShort);

            if (SafariActive)
            {
                running = true;
            }

            TelekomActive = ProcessChecker.IsActive(KnownProcess.TelekomShort);

            if (TelekomActive)
            {
                running = true;
            }

            return running;
        }

        #region Commands

        /// <summary>
        /// Stops the timer and hides the window, then sets CloseABS to true before shutting the
        /// application down. The log call comes after Shutdown is requested.
        /// </summary>
        private void CloseApplication(object obj)
        {
            _timer.Stop();
            ClosingBrowserWindow.Instance.Hide();
            ClosingBrowserWindow.Instance.CloseABS = true;
            Application.Current.Shutdown();
            AbSettings.G.log("Shutdown AntiBrowserSpy.");
        }

        private static void MinimizeApplication(object obj)
        {
            ClosingBrowserWindow.Instance.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The timer is paused while browsers are being closed, so a tick cannot re-show or close
        /// the window halfway through. After the window is shown again and the timer restarts, the
        /// next tick closes the window if no browser is left.
        /// </summary>
        private void CloseRunningBrowser(object obj)
        {
            // Stop / Close Timer
            _timer.Stop();

            ClosingBrowserWindow.Instance.Hide();

            var hasClosed = BrowserCloser.CloseRunningBrowsers(KillBrowserProcesses);

            if (hasClosed)
                ClosingBrowserWindow.Instance.TranslatePoint(new Point(10, 10), ClosingBrowserWindow.Instance);

            ClosingBrowserWindow.Instance.Show();

            // Restart Timer
            _timer.Start();
            AbSettings.G.log("Closing running browsers.");
        }

        

        /// <summary>
        /// Stopping the timer first keeps a later tick from reopening the warning. Closing the
        /// window then raises OpenSplashScreen, so the start continues despite the running
        /// browsers.
        /// </summary>
        private void IgnoreRunningBrowser(object obj)
        {
            // Stop / Close Timer
            _timer.Stop();

            // Hide (and close) Closing-Browser-Window
            ClosingBrowserWindow.Instance.Close();
            AbSettings.G.log("Ignoring running browsers.");
        }

        #endregion

        #endregion Methods
    }
}

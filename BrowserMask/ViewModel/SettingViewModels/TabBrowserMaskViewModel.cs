/*
 * Turns the browser mask on and off and keeps a newest-first log of browser starts, closes and
 * anonymizations for the supported browsers that are installed. A start queued on _maskTask marks
 * every installed browser closed, creates the observer and settings changer on first use and wires
 * their events, then starts the observer or reactivates the changer on later starts. A stop halts
 * the observer, deactivates the changer and removes user-agent changes, then clears the log on the
 * UI thread. Chaining each step onto _maskTask keeps starts and stops in call order. While
 * _initializing is set, events update the state properties but add no log entries. Entries raised
 * off the UI thread are posted to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AbSettings;
using AntiBrowserSpyLibrary.BrowserMask;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyResources.Controls.Icons;

namespace BrowserMask.ViewModel.SettingViewModels
{
    public class TabBrowserMaskViewModel : ViewModelBase
    {
        /// <summary>
        /// Lets AddActionItemToList post itself to the dispatcher with BeginInvoke.
        /// </summary>
        private delegate void DAddActionItemToList(string text, BrowserType type);
        /// <summary>
        /// Five supported types; install detection and the log only know these.
        /// </summary>
        private static readonly List<BrowserType> _supportedBrowser = new List<BrowserType>(new [] { BrowserType.Firefox, BrowserType.Chrome, BrowserType.IE, BrowserType.Telekom, BrowserType.EdgeChromium });
        /// <summary>
        /// Filled on first access of InstalledBrowser and shared by every instance for the life of
        /// the process.
        /// </summary>
        private static List<BrowserType> _installedBrowser;
        /// <summary>
        /// True from queuing a start or stop until its final continuation runs; AddActionItemToList
        /// drops entries while it is set.
        /// </summary>
        private bool _initializing;
        private BrowserObserver _browserObserver;
        private BrowserSettingsChanger _browserSettingsChanger;
        // Each start or stop runs after the one before it.
        private Task _maskTask = Task.CompletedTask;

        /// <summary>
        /// Install detection runs once; a browser installed later is not seen until the process
        /// restarts.
        /// </summary>
        public static List<BrowserType> InstalledBrowser => _installedBrowser ?? (_installedBrowser = GetInstalledBrowser());

        public ObservableCollection<ActionItem> Items { get; set; }

        private BrowserState _ieActive = BrowserState.None;
        /// <summary>
        /// Each state property raises a change only when the value differs, so repeated closed or
        /// running events for the same browser notify once.
        /// </summary>
        public BrowserState IEActive {
            get { return _ieActive; }
            set
            {
                if (value != _ieActive)
                {
                    _ieActive = value;
                    InvokePropertyChanged("IEActive");
                }
            }
        }

        private BrowserState _firefoxActive = BrowserState.None;
        public BrowserState FirefoxActive {
            get { return _firefoxActive; }
            set
            {
                if (value != _firefoxActive)
                {
                    _firefoxActive = value;
                    InvokePropertyChanged("FirefoxActive");
                }
            }
        }

        private BrowserState _chromeActive = BrowserState.None;
        public BrowserState ChromeActive {
            get { return _chromeActive; }
            set
            {
                if (value != _chromeActive)
                {
                    _chromeActive = value;
                    InvokePropertyChanged("ChromeActive");
                }
            }
        }

        private BrowserState _telekomActive = BrowserState.None;
        public BrowserState TelekomActive {
            get { return _telekomActive; }
            set
            {
                if (value != _telekomActive)
                {
                    _telekomActive = value;
                    InvokePropertyChanged(nameof(TelekomActive));
                }
            }
        }
        
        private BrowserState _edgeChromiumActive = BrowserState.None;
        public BrowserState EdgeChromiumActive {
            get { return _edgeChromiumActive; }
            set
            {
                if (value != _edgeChromiumActive)
                {
                    _edgeChromiumActive = value;
                    InvokePropertyChanged(nameof(EdgeChromiumActive));
                }
            }
        }

        public ICommand ToggleBrowserMaskCommand { get; set; }

        /// <summary>
        /// Display names prefixed to the localized log messages.
        /// </summary>
        private const string IEString = "Microsoft Internet Explorer";
        private const string FirefoxString = "Mozilla Firefox";
        private const string ChromeString = "Google Chrome";
        private const string TelekomString = "t-online.de Browser";
        
        private const string EdgeChromiumString = "Microsoft Edge";

        public bool BrowserMaskEnabled
        {
            get { return Helper.BrowserMaskSettings.BrowserMaskEnabled; }
            set
            {
                // Unlike the other setters there is no equality check, so every set stores the
                // value and queues a full start or stop.
                Helper.BrowserMaskSettings.BrowserMaskEnabled = value;
                if (value) InitBrowserMask();
                else DeactivateBrowserMask();
                InvokePropertyChanged(nameof(BrowserMaskEnabled));
            }
        }


        public TabBrowserMaskViewModel()
        {
            // In the designer Items and the command stay null.
            if (HelpProvider.IsDesign) return;
            Items = new ObservableCollection<ActionItem>();
            ToggleBrowserMaskCommand = new RelayCommand(ToggleBrowserMask);
            // Starts the mask at load only when the stored setting is on.
            if (!BrowserMaskEnabled) return;
            InitBrowserMask();
        }

        private void InitBrowserMask()
        {
            _initializing = true;
            // A plain ContinueWith runs after the previous step whether it completed or faulted,
            // so a failed start does not block later ones.
            _maskTask = _maskTask.ContinueWith(t =>
            {
                // Sets a Closed baseline for each installed browser; _initializing is true here,
                // so no log entries are added.
                CheckBrowserStatus();
                // The observer is created once and reused; later starts only call Start again.
                if (_browserObserver == null)
                {
                    _browserObserver = new BrowserObserver(InstalledBrowser);
                    _browserObserver.BrowserClosedDetected += BrowserClosedDetected;
                    _browserObserver.BrowserRunningDetected += BrowserRunningDetected;
                }
                _browserObserver.Start();

                // The changer is registered with the observer once; later starts just set it
                // active again.
                if (_browserSettingsChanger == null)
                {
                    _browserSettingsChanger = new BrowserSettingsChanger();
                    _browserSettingsChanger.RegisterEvents(_browserObserver);
                    _browserSettingsChanger.BrowserAnonymized += BrowserAnonymized;
                }
                else
                {
                    _browserSettingsChanger.Active = true;
                }
            })
            .ContinueWith(task =>
            {
                // Clears the flag even if the start step faulted, since this continuation runs on
                // any outcome.
                _initializing = false;
            });
        }

        private void DeactivateBrowserMask()
        {
            // Set again so that events raised while stopping add no entries before the log is
            // cleared.
            _initializing = true;
            _maskTask = _maskTask.ContinueWith(t =>
            {
                // Runs after the start before it has created the observer and changer.
                _browserObserver.Stop();
                _browserSettingsChanger.Active = false;
                App.DisableUserAgentChanges();
            }).ContinueWith(task =>
            {
                // The task here is the stop step; its fault is logged and the log is still
                // cleared.
                if (task.IsFaulted) G.log(task.Exception);
                Items.Clear();
                // This continuation is scheduled on the context captured when
                // DeactivateBrowserMask ran, so it must be called from the UI thread to reach
                // Items safely.
                _initializing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ToggleBrowserMask(object obj)
        {
            BrowserMaskEnabled = !BrowserMaskEnabled;
        }

        /// <summary>
        /// Removes the user-agent mask from every browser the agent watches. Holds no WPF type, so
        /// AntiBrowserSpy calls it without the agent's App.
        /// </summary>
        public static void DisableUserAgentChanges()
        {
            // First use here also triggers install detection if nothing has read InstalledBrowser
            // yet.
            foreach (var type in InstalledBrowser)
            {
                SettingManager.SetUserAgentSetting(type, false);
            }
        }

        /// <summary>
        /// Keeps the order of _supportedBrowser; with only Chrome and Edge installed the result is
        /// Chrome, EdgeChromium.
        /// </summary>
        private static List<BrowserType> GetInstalledBrowser()
        {
            var browserTypeList = new List<BrowserType>();
            foreach (var browserType in _supportedBrowser)
            {
                if (InstallManager.IsBrowserInstalled(browserType))
                {
                    browserTypeList.Add(browserType);
                }
            }
            return browserTypeList;
        }

        /// <summary>
        /// Called at each start to reset every installed browser to Closed before the observer
        /// reports running ones.
        /// </summary>
        private void CheckBrowserStatus()
        {
            foreach (var browserType in InstalledBrowser)
            {
                BrowserClosedDetected(browserType);
            }
        }

        /// <summary>
        /// Maps the type to its state property and display name; any other type returns without a
        /// state change or entry.
        /// </summary>
        private void BrowserRunningDetected(BrowserType browserType)
        {
            string browserName;
            switch (browserType)
            {
                case BrowserType.IE:
                    IEActive = BrowserState.Running;
                    browserName = IEString;
                    break;
                case BrowserType.Firefox:
                    FirefoxActive = BrowserState.Running;
                    browserName = FirefoxString;
                    break;
                case BrowserType.Chrome:
                    ChromeActive = BrowserState.Running;
                    browserName = ChromeString;
                    break;
                case BrowserType.Telekom:
                    TelekomActive = BrowserState.Running;
                    browserName = TelekomString;
                    break;
                case BrowserType.EdgeChromium:
                    EdgeChromiumActive = BrowserState.Running;
                    browserName = EdgeChromiumString;
                    break;
                default:
                    return;
            }
            AddActionItemToList(browserName + " " + G.Language.GetEntry("BrowserIsActive"), browserType);
        }

        /// <summary>
        /// Same mapping as BrowserRunningDetected but sets Closed; also used by CheckBrowserStatus
        /// for the start baseline.
        /// </summary>
        private void BrowserClosedDetected(BrowserType browserType)
        {
            string browserName;
            switch (browserType)
            {
                case BrowserType.IE:
                    IEActive = BrowserState.Closed;
                    browserName = IEString;
                    break;
                case BrowserType.Firefox:
                    FirefoxActive = BrowserState.Closed;
                    browserName = FirefoxString;
                    break;
                case BrowserType.Chrome:
                    ChromeActive = BrowserState.Closed;
                    browserName = ChromeString;
                    break;
                case BrowserType.Telekom:
                    TelekomActive = BrowserState.Closed;
                    browserName = TelekomString;
                    break;
                case BrowserType.EdgeChromium:
                    EdgeChromiumActive = BrowserState.Closed;
                    browserName = EdgeChromiumString;
                    break;
                default:
                    return;
            }
            AddActionItemToList(browserName + " " + G.Language.GetEntry("BrowserWasClosed"), browserType);
        }

        /// <summary>
        /// Only logs; the running or closed state is left as it is.
        /// </summary>
        private void BrowserAnonymized(BrowserType browserType)
        {
            string browserName;
            switch (browserType)
            {
                case BrowserType.IE:
                    browserName = IEString;
                    break;
                case BrowserType.Firefox:
                    browserName = FirefoxString;
                    break;
                case BrowserType.Chrome:
                    browserName = ChromeString;
                    break;
                case BrowserType.Telekom:
                    browserName = TelekomString;
                    break;
                case BrowserType.EdgeChromium:
                    browserName = EdgeChromiumString;
                    break;
                default:
                    return;
            }
            AddActionItemToList(browserName + " " + G.Language.GetEntry("BrowserIsAnonymized"), browserType);
        }

        private void AddActionItemToList(string text, BrowserType type)
        {
            // Checked again when the posted call runs on the UI thread, so an entry posted before
            // a start or stop began is dropped if the flag is set by then.
            if (_initializing) return;
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // Posts asynchronously and returns, so the event thread does not wait for the UI.
                Application.Current.Dispatcher.BeginInvoke(new DAddActionItemToList(AddActionItemToList), text, type);
                return;
            }

            // Produces text such as "14:05:09 Google Chrome" followed by the localized message;
            // Insert at 0 keeps the newest entry on top.
            var item = new ActionItem(type, DateTime.Now.ToString("HH:mm:ss") + " " + text, GetIconForBrowserType(type));
            Items.Insert(0, item);
        }

        /// <summary>
        /// A new control is built per entry because a WPF element can have only one parent; unknown
        /// types get no icon.
        /// </summary>
        private static UserControl GetIconForBrowserType(BrowserType type)
        {
            switch (type)
            {
                case BrowserType.Firefox:
                    return new Firefox() { Color = Brushes.Black, MouseOverColor = Brushes.Black };
                case BrowserType.Chrome:
                    return new Chrome() { Color = Brushes.Black, MouseOverColor = Brushes.Black };
                case BrowserType.IE:
                    return new IE() { Color = Brushes.Black, MouseOverColor = Brushes.Black };
                case BrowserType.Telekom:
                    return new Telekom() { Color = Brushes.Black, MouseOverColor = Brushes.Black };
                case BrowserType.EdgeChromium:
                    return new EdgeChromium() { Color = Brushes.Black, MouseOverColor = Brushes.Black };
                default:
                    return null;
            }
        }
    }
}

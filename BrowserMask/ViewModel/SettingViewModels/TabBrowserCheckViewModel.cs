/*
 * Watches a fixed set of browser types for settings that are not at their preferred values, and
 * either restores them in the background or gathers the reporting browsers into one notification.
 * Turning the check on, through the toggle command or in the constructor when the stored setting
 * is already on, creates a BrowserCheck and a two-second timer; turning it off stops the check,
 * unhooks the handler and closes the timer. Each report reaches BrowserCheckOnActionRequired. With
 * automatic optimization on, unpreferred settings go into a shared list, are restored on a task
 * and are shown when it ends. Otherwise browsers wait in a pending list until the timer fires and
 * shows them together, with each list guarded by its own lock since timer and task callbacks run
 * on pool threads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using AbSettings;
using AntiBrowserSpyLibrary.BrowserCheck;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Setting;
using AntiBrowserSpyLibrary.Utils;
using BrowserMask.Helper;
using Timer = System.Timers.Timer;

namespace BrowserMask.ViewModel.SettingViewModels
{
    public class TabBrowserCheckViewModel : ViewModelBase
    {
        /// <summary>
        /// Parent view model; the timer uses its NotificationManager to show the batched browsers.
        /// </summary>
        private readonly BrowserMaskViewModel _browserMaskViewModel;
        /// <summary>
        /// Null whenever the check is off; only InitBrowserCheck creates it.
        /// </summary>
        private BrowserCheck _browserCheck;
        /// <summary>
        /// Browsers reported while automatic optimization is off, waiting for the timer; read and
        /// written only under _timerLock.
        /// </summary>
        private readonly List<BrowserEntity> _pendingBrowsers = new List<BrowserEntity>();
        /// <summary>
        /// Settings waiting to be shown after an automatic restore; the list is also its own lock
        /// object.
        /// </summary>
        private readonly List<BrowserSetting> _pendingBrowserSettings = new List<BrowserSetting>();
        private readonly object _timerLock = new object();
        /// <summary>
        /// Created together with _browserCheck and closed and nulled together with it.
        /// </summary>
        private Timer _waitForBrowserTimer;
        /// <summary>
        /// Stops a second InitBrowserCheck from creating a second check and timer while one is
        /// running.
        /// </summary>
        private bool _browserCheckRunning;

        public ICommand ToggleBrowserCheckCommand { get; set; }
        public ICommand ToggleOptimizeAutomaticallyCommand { get; set; }
        public ICommand ToggleShowOptimizedNotificationCommand { get; set; }

        public bool BrowserCheckEnabled
        {
            get { return BrowserMaskSettings.BrowserCheckEnabled; }
            set
            {
                // Setting the current value returns here, so switching off an already-off check
                // never touches the null _browserCheck.
                if (BrowserMaskSettings.BrowserCheckEnabled == value) return;
                BrowserMaskSettings.BrowserCheckEnabled = value;
                if (value)
                {
                    if (!_browserCheckRunning)
                    {
                        InitBrowserCheck();
                    }
                }
                else
                {
                    // Stops the check before unhooking and dropping it, so no report arrives
                    // against a null timer.
                    _browserCheck.Stop();
                    _browserCheck.ActionRequired -= BrowserCheckOnActionRequired;
                    _browserCheck = null;
                    _waitForBrowserTimer.Close();
                    _waitForBrowserTimer = null;
                    _browserCheckRunning = false;
                }

                InvokePropertyChanged(nameof(BrowserCheckEnabled));
            }
        }

        public bool OptimizeAutomatically
        {
            get { return BrowserMaskSettings.BrowserCheckOptimizeAutomatically; }
            set
            {
                if (BrowserMaskSettings.BrowserCheckOptimizeAutomatically == value) return;
                BrowserMaskSettings.BrowserCheckOptimizeAutomatically = value;

                InvokePropertyChanged(nameof(OptimizeAutomatically));
            }
        }

        public bool ShowOptimizedNotification
        {
            get { return BrowserMaskSettings.ShowOptimizedNotification; }
            set
            {
                if (BrowserMaskSettings.ShowOptimizedNotification == value) return;
                BrowserMaskSettings.ShowOptimizedNotification = value;

                InvokePropertyChanged(nameof(ShowOptimizedNotification));
            }
        }

        public TabBrowserCheckViewModel(BrowserMaskViewModel browserMaskViewModel)
        {
            // In the designer the constructor returns here, leaving the commands null and the
            // check not started.
            if (HelpProvider.IsDesign) return;
            _browserMaskViewModel = browserMaskViewModel;

            ToggleBrowserCheckCommand = new RelayCommand(ToggleBrowserCheck);
            ToggleOptimizeAutomaticallyCommand = new RelayCommand(ToggleOptimizeAutomatically);
            ToggleShowOptimizedNotificationCommand = new RelayCommand(ToggleShowOptimizedNotification);

            // The setter will not start the check at load because the stored value already equals
            // true, so the constructor starts it directly.
            if (BrowserCheckEnabled && !_browserCheckRunning)
            {
                InitBrowserCheck();
            }
        }

        private void InitBrowserCheck()
        {
            _browserCheckRunning = true;
            // Eight browser types are watched; types left out of this list raise no reports.
            _browserCheck = new BrowserCheck(new List<BrowserType>() { BrowserType.Chrome, BrowserType.ChromeCanary, BrowserType.IE, BrowserType.Firefox, BrowserType.Telekom, BrowserType.ChromeBeta, BrowserType.ChromeDev, BrowserType.EdgeChromium});
            _browserCheck.ActionRequired += BrowserCheckOnActionRequired;
            _browserCheck.Start();

            _waitForBrowserTimer = new Timer();
            // Two seconds: browsers reported within that window after the first one share one
            // notification, e.g. three reports at 0, 0.5 and 1.8 s show as one list of three.
            _waitForBrowserTimer.Interval = 2000;
            // Left off until the first report of a batch starts it.
            _waitForBrowserTimer.Enabled = false;
            _waitForBrowserTimer.Elapsed += (sender, e) =>
            {
                // Stopped before showing, so the timer fires once per batch and the next report
                // can restart it. The sender is used because switching the check off drops the
                // field.
                ((Timer)sender).Stop();
                ((Timer)sender).Enabled = false;

                // Copied and cleared under the lock that reports add under, then shown outside it.
                List<BrowserEntity> browsers;
                lock (_timerLock)
                {
                    browsers = new List<BrowserEntity>(_pendingBrowsers);
                    _pendingBrowsers.Clear();
                }
                if (browsers.Count > 0)
                {
                    _browserMaskViewModel.NotificationManager.ShowNotification(browsers);
                }
            };
        }

        private void BrowserCheckOnActionRequired(BrowserEntity browserEntity)
        {
            // Read on every report, so switching the option takes effect on the next report.
            if (OptimizeAutomatically)
            {
                lock (_pendingBrowserSettings)
                {
                    foreach (var profile in browserEntity.Profiles)
                    {
                        // Only settings not at their preferred value are queued for the
                        // notification.
                        foreach (BrowserSetting browserSetting in profile.Settings.Where(x => (!x.IsSetToPreferredValue)))
                        {
                            // Duplicates are keyed by browser type and setting type, so two
                            // profiles with the same setting off add one entry.
                            if (!_pendingBrowserSettings.Any(x => (x.BrowserType == browserSetting.BrowserType && x.SettingType == browserSetting.SettingType)))
                            {
                                _pendingBrowserSettings.Add(browserSetting);
                            }
                        }
                    }
                }

                // The continuation takes a copy of the shared list and clears it under the lock, so
                // settings added by another report before it runs are shown in this notification.
                // A failed restore is logged and not shown as optimized.
                Task.Factory.StartNew(browserEntity.SetSettingsToPreferred).ContinueWith(task =>
                {
                    List<BrowserSetting> settings;
                    lock (_pendingBrowserSettings)
                    {
                        settings = new List<BrowserSetting>(_pendingBrowserSettings);
                        _pendingBrowserSettings.Clear();
                    }
                    if (task.IsFaulted)
                    {
                        G.log(task.Exception);
                    }
                    else if (ShowOptimizedNotification && settings.Count > 0)
                    {
                        BrowserMaskViewModel.Instance.NotificationManager.ShowNotification(settings);
                    }
                });
            }
            else
            {
                // Only the first browser of a batch starts the timer; adding and counting under
                // the lock stops two reports from both counting two and neither starting it.
                lock (_timerLock)
                {
                    _pendingBrowsers.Add(browserEntity);

                    if (_pendingBrowsers.Count == 1 && !_waitForBrowserTimer.Enabled)
                    {
                        _waitForBrowserTimer.Enabled = true;
                        _waitForBrowserTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Each toggle goes through its property, so the stored setting, start or stop, and change
        /// notification all happen in the setter.
        /// </summary>
        private void ToggleBrowserCheck(object obj)
        {
            BrowserCheckEnabled = !BrowserCheckEnabled;
        }

        private void ToggleOptimizeAutomatically(object obj)
        {
            OptimizeAutomatically = !OptimizeAutomatically;
        }

        private void ToggleShowOptimizedNotification(object obj)
        {
            ShowOptimizedNotification = !ShowOptimizedNotification;
        }
    }
}

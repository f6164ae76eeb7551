/*
 * Notification view models for browser settings. The first takes browsers whose settings drifted,
 * collects their unpreferred settings without duplicates for display, and on the optimize command
 * restores every browser off the UI thread, shows the collected settings as optimized when that
 * option is on, and closes itself on the dispatcher. The second holds a copy of settings that were
 * already optimized. Both set Duration to 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbSettings;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Setting;
using AntiBrowserSpyLibrary.Utils;
using BrowserMask.Helper;

namespace BrowserMask.ViewModel
{
    public class SettingsChangedNotificationViewModel : NotificationViewModel
    {
        private List<BrowserEntity> _browserEntities;
        public List<BrowserEntity> BrowserEntities
        {
            get { return _browserEntities; }
            set
            {
                _browserEntities = value;
                InvokePropertyChanged("BrowserEntities");
            }
        }

        private List<BrowserSetting> _browserSettings;
        public List<BrowserSetting> BrowserSettings
        {
            get { return _browserSettings; }
            set
            {
                _browserSettings = value;
                InvokePropertyChanged("BrowserSettings");
            }
        }

        public ICommand OptimizeCommand { get; set; }

        /// <summary>
        /// Settings are deduplicated by browser type and setting type, so Chrome with the same
        /// setting off in two profiles lists it once.
        /// </summary>
        public SettingsChangedNotificationViewModel(List<BrowserEntity> browserEntities) : base(NotificationType.BrowserOptimized)
        {
            BrowserEntities = browserEntities;
            BrowserSettings = new List<BrowserSetting>();
            foreach (var browserEntity in BrowserEntities)
            {
                foreach (var profile in browserEntity.Profiles)
                {
                    foreach (BrowserSetting browserSetting in profile.Settings.Where(x => (!x.IsSetToPreferredValue)))
                    {
                        if (!BrowserSettings.Any(x => (x.BrowserType == browserSetting.BrowserType && x.SettingType == browserSetting.SettingType)))
                        {
                            BrowserSettings.Add(browserSetting);
                        }
                    }
                }
            }

            Duration = 10;
            // TryFindResource returns null for a missing key, so a missing resource leaves the
            // title or message null.
            Title = (string)Application.Current.TryFindResource("Agent.Notificaton.Title.UpdatesAvailable");
            Message = (string)Application.Current.TryFindResource("Agent.Notificaton.Desc.UpdatesAvailable");
            InitCommands();
        }

        private void InitCommands()
        {
            OptimizeCommand = new RelayCommand(Optimize);
        }

        private void Optimize(object obj)
        {
            // Settings are restored off the UI thread; the continuation runs whether or not that
            // task faulted, and a failed restore is logged and not shown as optimized.
            Task.Factory.StartNew(() =>
            {
                foreach (BrowserEntity browserEntity in BrowserEntities)
                {
                    browserEntity.SetSettingsToPreferred();
                }
            }).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    G.log(task.Exception);
                }
                else if (BrowserMaskSettings.ShowOptimizedNotification)
                {
                    // Shows the list gathered at construction; it is not re-read after the
                    // restore.
                    BrowserMaskViewModel.Instance.NotificationManager.ShowNotification(BrowserSettings);
                }
                // Invoke blocks this pool thread until the close has run on the UI thread, and it
                // runs whatever the restore outcome.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CloseNotificationCommand.Execute(null);
                }));
            });
        }
    }

    public class SettingsOptimizedNotificationViewModel : NotificationViewModel
    {
        private List<BrowserSetting> _browserSettings;
        public List<BrowserSetting> BrowserSettings
        {
            get { return _browserSettings; }
            set
            {
                _browserSettings = value;
                InvokePropertyChanged("BrowserSettings");
            }
        }

        public SettingsOptimizedNotificationViewModel(IEnumerable<BrowserSetting> browserSettings) : base(NotificationType.BrowserOptimized)
        {
            // Copied into a new list, so later changes to the caller's collection do not alter the
            // notification.
            BrowserSettings = new List<BrowserSetting>(browserSettings);
            Duration = 10;
        }
    }
}

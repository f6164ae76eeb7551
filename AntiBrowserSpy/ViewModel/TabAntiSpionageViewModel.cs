using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbSettings;
using AntiBrowserSpy.Controls.Pages;
using AntiBrowserSpy.Controls.Tabs;
using AntiBrowserSpyLibrary.Setting.Global;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The AntiSpy tab: the counts of its fixed sub-tabs, the choice of a browser's sub-tab, and the
    /// Google Analytics page (the blocking state and its switch through NetworkConfig).
    /// </summary>
    public class TabAntiSpionageViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public TabAntiSpionageViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel)
            : base(antiBrowserSpyViewModel)
        {
            SwitchGoogleAnalyticsCommand = new RelayCommand(SwitchGoogleAnalytics);
            // A changed global setting changes the totals; changed totals change the header counts.
            foreach (var setting in new[] { GlobalSettings.Silverlight, GlobalSettings.FlashPlayer })
            {
                setting.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "CurrentValue")
                        Model.ProgressStatusViewModel.CalculateTabStartSettingStatus();
                };
            }
            Model.ProgressStatusViewModel.PropertyChanged += (sender, e) => UpdateGlobalSettingsCount();
        }

        /// <summary>NetworkConfig, which switches the blocking, lies beside this program.</summary>
        public static string NetworkConfigFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetworkConfig.exe"); }
        }

        /// <summary>The Google Analytics tab is shown only when NetworkConfig is present.</summary>
        public Visibility ShowGoogleAnalytics
        {
            get { return File.Exists(NetworkConfigFile) ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>True while the hosts file blocks Google Analytics.</summary>
        public bool IsGoogleAnalyticsBlocked
        {
            get { return GoogleAnalyticsWorker.GAWorker.CurrentState == GoogleAnalyticsWorker.GAState.Disable; }
        }

        public ICommand SwitchGoogleAnalyticsCommand { get; private set; }

        /// <summary>
        /// Header counts of the fixed sub-tabs: status = all wrong settings, Google Analytics = 1
        /// while not blocked, security = the wrong global settings. May be called from any thread.
        /// </summary>
        public void UpdateGlobalSettingsCount()
        {
            var tab = TabAntiSpionage.Instance;
            if (tab == null)
                return;
            int wrongGlobalSettings = new[] { GlobalSettings.Silverlight, GlobalSettings.FlashPlayer }.Count(x => !x.IsSetToPreferredValue);
            tab.Dispatcher.Invoke(new Action(() =>
            {
                tab.ShowPreferredSettingsCount(0, Model.ProgressStatusViewModel.WrongSettingsCount, false);
                tab.ShowPreferredSettingsCount(1, IsGoogleAnalyticsBlocked ? 0 : 1, false);
                tab.ShowPreferredSettingsCount(2, wrongGlobalSettings, false);
            }));
        }

        /// <summary>Selects the settings sub-tab of the browser.</summary>
        public void SwitchToBrowser(BrowserType type)
        {
            foreach (TabItem item in TabAntiSpionage.Instance.TabControl.Items)
            {
                var page = item.Content as BrowserSettingPage;
                if (page != null && ((BrowserViewModel)page.DataContext).BrowserType == type)
                    item.IsSelected = true;
            }
        }

        /// <summary>Runs NetworkConfig elevated to turn the blocking over and waits for it.</summary>
        private void SwitchGoogleAnalytics(object obj)
        {
            var startInfo = new ProcessStartInfo(NetworkConfigFile, IsGoogleAnalyticsBlocked ? "-enable" : "-disable")
            {
                Verb = "runas",
                UseShellExecute = true
            };
            try
            {
                using (var process = Process.Start(startInfo))
                    process.WaitForExit();
            }
            catch (Win32Exception ex)
            {
                // The user declined the elevation: the state stays as it was.
                G.log(ex);
            }
            OnPropertyChanged("IsGoogleAnalyticsBlocked");
            UpdateGlobalSettingsCount();
        }
    }
}

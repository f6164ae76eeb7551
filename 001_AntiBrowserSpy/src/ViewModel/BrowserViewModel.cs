using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Setting;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// One browser for the tabs and pages: its running state (polled every two seconds), its
    /// settings merged across profiles and its counts of wrong settings and pending cleaning.
    /// </summary>
    public class BrowserViewModel : ViewModelBase<BrowserEntity>
    {
        private readonly Timer _activeTimer;
        private bool _isActive;
        private int _wrongSettingsCount;
        private int _cleaningCount;
        private List<MergedBrowserSetting> _mergedSettings;

        public BrowserViewModel(BrowserEntity browser)
            : base(browser)
        {
            if (!browser.IsInstalled)
                return;

            _isActive = InstallManager.IsBrowserActive(browser.BrowserType);
            _activeTimer = new Timer(x => IsActive = InstallManager.IsBrowserActive(BrowserType), null, 2000, 2000);
            UpdateMergedBrowserSettings();
            RefreshWrongSettingsCount();
            RefreshCleaningCount();
        }

        public string Name
        {
            get { return Model.Name; }
        }

        public BrowserType BrowserType
        {
            get { return Model.BrowserType; }
        }

        public bool IsInstalled
        {
            get { return Model.IsInstalled; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            private set
            {
                if (_isActive == value)
                    return;
                _isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        public List<MergedBrowserSetting> MergedSettings
        {
            get { return _mergedSettings; }
            private set
            {
                _mergedSettings = value;
                OnPropertyChanged("MergedSettings");
            }
        }

        public int WrongSettingsCount
        {
            get { return _wrongSettingsCount; }
            private set
            {
                _wrongSettingsCount = value;
                OnPropertyChanged("WrongSettingsCount");
            }
        }

        public int CleaningCount
        {
            get { return _cleaningCount; }
            private set
            {
                _cleaningCount = value;
                OnPropertyChanged("CleaningCount");
            }
        }

        /// <summary>Reads the settings of every profile again.</summary>
        public void UpdateMergedBrowserSettings()
        {
            MergedSettings = MergedBrowserSetting.GetMergedSettings(Model);
        }

        public void RefreshWrongSettingsCount()
        {
            WrongSettingsCount = MergedSettings == null ? 0 : MergedSettings.Count(x => !x.IsSetToPreferredValue);
        }

        public void RefreshCleaningCount()
        {
            CleaningCount = CleaningManager.GetCleaningCount(Model);
        }
    }
}

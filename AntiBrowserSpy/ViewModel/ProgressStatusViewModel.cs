using System;
using System.Linq;
using AbSettings;
using AntiBrowserSpyLibrary.Setting.Global;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The totals the Start tab and the status pages show: wrong settings (browsers and global),
    /// pending cleaning, the browser-mask switch and the date of the last backup. They are
    /// recalculated whenever a browser's count changes.
    /// </summary>
    public class ProgressStatusViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public ProgressStatusViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel)
            : base(antiBrowserSpyViewModel)
        {
            foreach (var browserViewModel in antiBrowserSpyViewModel.BrowserViewModels)
            {
                browserViewModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "WrongSettingsCount" || e.PropertyName == "CleaningCount")
                        CalculateTabStartSettingStatus();
                };
            }
            CalculateTabStartSettingStatus();
        }

        public int WrongSettingsCount { get; private set; }

        public int CleaningCount { get; private set; }

        public bool BrowserMaskEnabled { get; private set; }

        /// <summary>DateTime.MinValue when no backup was made yet.</summary>
        public DateTime LastBackup { get; private set; }

        public void CalculateTabStartSettingStatus()
        {
            var installed = Model.BrowserViewModels.Where(x => x.IsInstalled).ToList();
            WrongSettingsCount = installed.Sum(x => x.WrongSettingsCount)
                                 + new[] { GlobalSettings.Silverlight, GlobalSettings.FlashPlayer }.Count(x => !x.IsSetToPreferredValue);
            CleaningCount = installed.Sum(x => x.CleaningCount);
            BrowserMaskEnabled = G.Sk.GetValue("BrowserMaskEnabled", false);
            LastBackup = G.Sk.GetEntry("LastBackupDate").DateValue ?? DateTime.MinValue;
            OnPropertyChanged(string.Empty);
        }
    }
}

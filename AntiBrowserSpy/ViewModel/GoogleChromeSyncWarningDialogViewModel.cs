/*
 * Backs the dialog that warns about Chrome preference sync. The ignore checkbox starts as the
 * inverse of the stored ShowGoogleChromePreferencesSyncWarning setting, which defaults to true and
 * so leaves the box unchecked. The deactivate command turns EnablePreferenceSync off for every
 * Chrome profile and then sets DialogResult to true for the view.
 */
using System.Windows.Input;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using RelayCommand = AntiBrowserSpyLibrary.Utils.RelayCommand;
using AbSettings;

namespace AntiBrowserSpy.ViewModel
{
    public class GoogleChromeSyncWarningDialogViewModel : ViewModelBase
    {
        private bool? _dialogResult = null;
        private bool _ignoreChecked;

        public ICommand DeactivateButton { get; set; }

        /// <summary>
        /// There is no equality check here, so assigning the same value still raises
        /// PropertyChanged.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        public bool IgnoreChecked
        {
            get { return _ignoreChecked; }
            set
            {
                if (_ignoreChecked == value) return;

                _ignoreChecked = value;
                OnPropertyChanged("IgnoreChecked");
            }
        }

        public GoogleChromeSyncWarningDialogViewModel()
        {
            _ignoreChecked = !AbSettings.G.Sk.GetValue("ShowGoogleChromePreferencesSyncWarning", true);

            DeactivateButton = new RelayCommand(Deactivate);
        }

        private void Deactivate(object obj)
        {
            var browser = EntityManager.Instance.GetBrowserByType(BrowserType.Chrome);

            foreach (var profile in browser.Profiles)
                SettingManager.SetBrowserSetting(profile, SettingType.EnablePreferenceSync, false, false);

            // Set only after every profile has been updated, so an exception inside the loop
            // leaves DialogResult unchanged.
            DialogResult = true;
        }
    }
}

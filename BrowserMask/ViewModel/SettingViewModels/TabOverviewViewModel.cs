/*
 * Exposes the global autostart setting as a bindable toggle, read once at construction and written
 * back through SettingManager on each change.
 */
using System.Windows.Input;
using AbSettings;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace BrowserMask.ViewModel.SettingViewModels
{
    public class TabOverviewViewModel : ViewModelBase
    {
        private bool _autoStart;

        public bool AutoStart
        {
            get { return _autoStart; }
            set
            {
                // Writes the setting only when the value actually changes.
                if (_autoStart != value)
                {
                    _autoStart = value;
                    SettingManager.SetGlobalSetting(SettingType.AutoStart, value);
                    InvokePropertyChanged(nameof(AutoStart));
                }
            }
        }

        public ICommand ToggleAutostartCommand { get; set; }

        public TabOverviewViewModel()
        {
            ToggleAutostartCommand = new RelayCommand(ToggleAutostart);
            // Assigned to the field, not the property, so loading the value does not write it
            // back.
            _autoStart =  SettingManager.CheckGlobalSetting(SettingType.AutoStart, true);
        }

        private void ToggleAutostart(object obj)
        {
            AutoStart = !AutoStart;
        }
    }
}

using System.Windows.Input;
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The buttons of the security description panel: reset the global settings to their preferred
    /// values, and open the settings wizard.
    /// </summary>
    public class SuggestionViewModel : ViewModelBase
    {
        public SuggestionViewModel()
        {
            ResetPreferencesCommand = new RelayCommand(x => SettingManager.SetAllGlobalSettingsToPreferred());
            WizardCommand = new RelayCommand(x => new SettingWizardDialog().ShowDialog());
        }

        public ICommand ResetPreferencesCommand { get; private set; }

        public ICommand WizardCommand { get; private set; }
    }
}

/*
 * Hosts the settings wizard, which is driven by a SettingWizardViewModel that receives this
 * window. On closing, it stores the user's don't-show-again choice.
 */
using System.ComponentModel;
using AntiBrowserSpy.View;

namespace AntiBrowserSpy.Dialogs
{
    public partial class SettingWizardDialog
    {
        public SettingWizardDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
            // The view model is created only at run time, so the designer can render the window
            // without it.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = new ViewModel.SettingWizardViewModel(this);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MainWindow.Handle.TogglePopupOverlay(false);
            MainWindow.Handle.Activate();
            var dontCheckboxValue = ((SettingWizardDialog) sender).DontShowAgainCheckbox.IsChecked;
            // Only a definite checked state is stored; an indeterminate checkbox (null) leaves the
            // saved setting untouched.
            if (dontCheckboxValue.HasValue) AbSettings.G.Sk.SetEntry("SettingsWizard.DontShow.ABS3.0", dontCheckboxValue.Value);
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Handle.TogglePopupOverlay(true);
        }
    }
}

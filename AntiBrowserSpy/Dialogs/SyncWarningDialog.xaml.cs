using System.ComponentModel;
using System.Windows;
using AbSettings;
using AntiBrowserSpy.View;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Warns that preference sync is on for a browser. The view model's DialogResult closes the
    /// window; the "don't show again" box is stored inverted as the show-warning flag. Only Chrome
    /// offers the deactivate button, the browser the view model deactivates.
    /// </summary>
    public partial class SyncWarningDialog
    {
        private readonly GoogleChromeSyncWarningDialogViewModel _viewModel = new GoogleChromeSyncWarningDialogViewModel();

        public SyncWarningDialog(BrowserType type)
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
            DataContext = _viewModel;
            Message.Text = G.Language.GetEntry("SyncWarning", StaticBrowserProperties.GetBrowserName(type));
            DeactivateButton.Visibility = type == BrowserType.Chrome ? Visibility.Visible : Visibility.Collapsed;
            _viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "DialogResult")
                    DialogResult = _viewModel.DialogResult;
            };
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            G.Sk.SetEntry("ShowGoogleChromePreferencesSyncWarning", !_viewModel.IgnoreChecked);
        }
    }
}

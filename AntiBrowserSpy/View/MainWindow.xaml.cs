using System;
using System.Windows;
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpy.Utils;

namespace AntiBrowserSpy.View
{
    public partial class MainWindow
    {
        private ProgressDialog _progressDialog;

        public MainWindow()
        {
            // Set first: the tabs built by InitializeComponent reach the window through Handle.
            Handle = this;
            InitializeComponent();
        }

        public static MainWindow Handle { get; private set; }

        public void ToggleMainWindowTab(Tabs tab)
        {
            MainTabControl.SelectedIndex = (int)tab - 1;
        }

        /// <summary>Shows or hides the progress window; may be called from any thread.</summary>
        public void ToggleProgressBar(bool show)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                if (show && _progressDialog == null)
                {
                    _progressDialog = new ProgressDialog(true);
                    _progressDialog.Show();
                }
                else if (!show && _progressDialog != null)
                {
                    _progressDialog.Close();
                    _progressDialog = null;
                }
            }));
        }

        /// <summary>Dims the window behind a popup or dialog; may be called from any thread.</summary>
        public void TogglePopupOverlay(bool show)
        {
            Dispatcher.Invoke(new Action(() => PopupOverlay.Visibility = show ? Visibility.Visible : Visibility.Collapsed));
        }

        private void OpenGeneralSettings(object sender, RoutedEventArgs e)
        {
            new GeneralSettingsDialog().ShowDialog();
        }
    }
}

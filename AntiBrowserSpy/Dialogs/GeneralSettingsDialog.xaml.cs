using AntiBrowserSpy.View;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>The general settings: language, updates, the sync warning and the log files.</summary>
    public partial class GeneralSettingsDialog
    {
        public GeneralSettingsDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
            DataContext = new GeneralSettingsViewModel();
        }
    }
}

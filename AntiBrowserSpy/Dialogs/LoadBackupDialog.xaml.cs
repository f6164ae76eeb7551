using AntiBrowserSpy.View;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Backup;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Shows the browser, version and date of a single-browser backup and restores it; the view
    /// model closes it with the restore's result.
    /// </summary>
    public partial class LoadBackupDialog
    {
        public static LoadBackupDialog LoadBackup;

        public LoadBackupDialog(BrowserType browserType, BackupFile file)
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
            DataContext = new LoadBackupViewModel(browserType, file);
            LoadBackup = this;
        }
    }
}

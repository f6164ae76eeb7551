using AntiBrowserSpy.View;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Backup;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Shows the date of a full backup and restores the browsers the user ticks; the view model
    /// reads the boxes by name and closes the dialog with the restore's result.
    /// </summary>
    public partial class LoadFullBackupDialog
    {
        public static LoadFullBackupDialog Instance;

        public LoadFullBackupDialog(BackupFile file)
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
            DataContext = new LoadFullBackupViewModel(file);
            Instance = this;
        }
    }
}

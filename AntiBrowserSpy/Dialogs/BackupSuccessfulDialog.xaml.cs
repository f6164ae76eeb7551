/*
 * Confirms a finished backup and lets the user open the folder that holds the backup file. The
 * constructor works out that folder before building the window, then wires the open-folder command
 * to the button. Loading the window turns on the main window's popup overlay, and closing it turns
 * the overlay off.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using AbGui;
using AntiBrowserSpy.View;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Dialogs
{
    public partial class BackupSuccessfulDialog
    {
        private readonly string _folder;
        public ICommand OpenFolderCommand { get; set; }

        public BackupSuccessfulDialog(string file)
        {
            Owner = MainWindow.Handle;
            try
            {
                // If the path cannot be parsed, the exception is only logged and _folder stays
                // null.
                _folder = new FileInfo(file).DirectoryName;
            }
            catch
            {
                AbSettings.G.log("Could not get folder name for backup file: " + file);
            }
            InitializeComponent();
            TextContent.Text = AbSettings.G.Language.GetEntry("BackupSuccessful", file);
            OpenFolderCommand = new RelayCommand(OpenFolder);
            OpenFolderButton.Command = OpenFolderCommand;
        }

        private void OpenFolder(object obj)
        {
            // Directory.Exists returns false for null, so the button does nothing when the folder
            // could not be resolved.
            if (Directory.Exists(_folder))
            {
                Helper.CreateProcess("explorer.exe",_folder);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MainWindow.Handle.TogglePopupOverlay(false);
            MainWindow.Handle.Activate();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Handle.TogglePopupOverlay(true);
        }
    }
}

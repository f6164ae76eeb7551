/*
 * Shows the creation date of a loaded backup and restores the browsers the user ticks in
 * LoadFullBackupDialog. The constructor takes the date from the backup's version-specific object.
 * LoadFullBackup collects the ticked browser types through GetMarkedBrowsers and runs the restore
 * on a background task. Back on the UI thread, it closes the dialog with the task's success flag.
 */
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpy.View;
using AntiBrowserSpyLibrary.Backup;
using AntiBrowserSpyLibrary.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbSettings;

namespace AntiBrowserSpy.ViewModel
{
    public class LoadFullBackupViewModel : ViewModelBase
    {
        private readonly BackupFile _backupFile;

        private string _date;

        public ICommand LoadFullBackupButton { get; set; }

        public string Date
        {
            get => _date;
            private set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged(nameof(Date));
                }
            }
        }

        /// <summary>
        /// Only versions 1 and 2 are handled; any other version leaves Date null.
        /// </summary>
        public LoadFullBackupViewModel(BackupFile file)
        {
            LoadFullBackupButton = new RelayCommand(LoadFullBackup);

            _backupFile = file;
            switch (_backupFile.Version)
            {
                case 1:
                    Date = _backupFile.FullBrowserObject.createdDate;
                    break;
                case 2:
                    Date = _backupFile.FullBrowserObjectV2.Created;
                    break;
            }
        }

        private void LoadFullBackup(object obj)
        {
            var list = GetMarkedBrowsers();
            // An empty selection only reveals the warning grid and keeps the dialog open.
            if (list == null || list.Count == 0)
            {
                LoadFullBackupDialog.Instance.WarningGrid.Visibility = Visibility.Visible;
            }
            else
            {
                LoadFullBackupDialog.Instance.WarningGrid.Visibility = Visibility.Collapsed;
                MainWindow.Handle.ToggleProgressBar(true);

                AbSettings.G.log("Loading Full Backup");
                // Any exception from the restore is caught and logged inside the task. As a
                // result, t.Result in the continuation yields false instead of rethrowing.
                Task.Factory.StartNew(() =>
                {
                    var ok = false;
                    try
                    {
                        BackupManager.RestoreFullBackup(_backupFile, list);
                        ok = true;
                    }
                    catch (System.Exception e)
                    {
                        AbSettings.G.log("Error while restoring full backup");
                        AbSettings.G.log(e);
                        ok = false;
                    }

                    return ok;
                }).ContinueWith(t =>
                {
                    // The continuation runs on the scheduler captured from the calling UI thread.
                    // It needs that thread because it touches the progress bar and the dialog.
                    MainWindow.Handle.ToggleProgressBar(false);
                    // Passes true or false back to the code that showed the dialog.
                    LoadFullBackupDialog.Instance.DialogResult = t.Result;

                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Reads the dialog's checkboxes in a fixed order and returns a new list, which is empty
        /// when nothing is ticked. IsChecked.Value throws if any of these checkboxes is in the
        /// indeterminate (null) state.
        /// </summary>
        private static List<BrowserType> GetMarkedBrowsers()
        {
            var browserList = new List<BrowserType>();

            var inst = LoadFullBackupDialog.Instance;

            if (inst.CbChrome.IsChecked.Value)
            {
                browserList.Add(BrowserType.Chrome);
            }

            if (inst.CbFirefox.IsChecked.Value)
            {
                browserList.Add(BrowserType.Firefox);
            }

            if (inst.CbIe.IsChecked.Value)
            {
                browserList.Add(BrowserType.IE);
            }

            if (inst.CbOpera.IsChecked.Value)
            {
                browserList.Add(BrowserType.Opera);
            }

            if (inst.CbSafari.IsChecked.Value)
            {
                browserList.Add(BrowserType.Safari);
            }

            if (inst.CbTelekom.IsChecked.Value)
            {
                browserList.Add(BrowserType.Telekom);
            }
            if (inst.CbEdgeChromium.IsChecked.Value)
            {
                browserList.Add(BrowserType.EdgeChromium);
            }

            if (inst.CbChromium.IsChecked.Value)
            {
                browserList.Add(BrowserType.Chromium);
            }

            if (inst.CbChromeBeta.IsChecked.Value)
            {
                browserList.Add(BrowserType.ChromeBeta);
            }

            if (inst.CbChromeDev.IsChecked.Value)
            {
                browserList.Add(BrowserType.ChromeDev);
            }

            if (inst.CbChromeCanary.IsChecked.Value)
            {
                browserList.Add(BrowserType.ChromeCanary);
            }

            return browserList;
        }
    }
}

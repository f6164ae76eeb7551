/*
 * Reads the display name, version and creation date from the backup file's first browser entry and
 * restores that backup for a chosen browser type. The constructor picks the entry list that
 * matches the file version and fills three change-notifying properties. LoadBackup runs the
 * restore on a background task, turns any exception into a false result, and passes that boolean
 * to the dialog as its DialogResult.
 */
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpyLibrary.Backup;
using AntiBrowserSpyLibrary.Utils;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AbSettings;
using AntiBrowserSpyLibrary.Backup.Model;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// Shows name, version and date of a single-browser backup and restores it for the given
    /// browser type.
    /// </summary>
    public class LoadBackupViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; it supplies both the shown fields and the UnzipFolder and
        /// Version used by the restore.
        /// </summary>
        private readonly BackupFile _backupFile;
        /// <summary>
        /// The browser the restore targets, passed in separately from the browser name stored in
        /// the file.
        /// </summary>
        private readonly BrowserType _browserType;

        private string _browser;
        
        private string _version;

        private string _date;

        public ICommand LoadBackupButton { get; set; }

        public string Browser
        {
            get => _browser;
            private set
            {
                // The equality guard means writing the same value again raises no change notice;
                // the setters are private, so only the constructor fills these fields.
                if (_browser != value)
                {
                    _browser = value;
                    OnPropertyChanged(nameof(Browser));
                }
            }
        }

        public string Version
        {
            get => _version;
            private set
            {
                if (_version != value)
                {
                    _version = value;
                    OnPropertyChanged(nameof(Version));
                }
            }
        }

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

        public LoadBackupViewModel(BrowserType browserType, BackupFile file)
        {
            _backupFile = file;
            _browserType = browserType;

            // Only the first browser entry of the file is shown; versions other than 1 and 2 leave
            // all three fields null.
            switch (_backupFile.Version)
            {
                case 1:
                    {
                        var bo = _backupFile.BrowserObjects[0];
                        Browser = bo.browsername;
                        Version = bo.browserVersion;
                        Date = bo.createdDate;
                        break;
                    }
                case 2:
                    {
                        var bo = _backupFile.BrowserObjectsV2[0];
                        Browser = bo.BrowserName;
                        Version = bo.BrowserVersion;
                        Date = bo.Created;
                        break;
                    }
            }

            LoadBackupButton = new RelayCommand(LoadBackup);
        }

        private void LoadBackup(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                var ok = false;
                // Profiles, Other and the legacy Edge browser are never restored, so for them the
                // result is always false.
                if (_browserType != BrowserType.Profiles &&
                    _browserType != BrowserType.Others &&
                    _browserType != BrowserType.Edge)
                {
                    try
                    {
                        // The file version is passed along so the restore reads the same layout
                        // that the constructor used for display.
                        ok = BackupManager.RestoreSingleBackup(_browserType, _backupFile.UnzipFolder, _backupFile.Version);
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and not rethrown, so t.Result in the
                        // continuation reads false instead of throwing an AggregateException.
                        AbSettings.G.log("Error while restoring single backup");
                        AbSettings.G.log(e);
                        ok = false;
                    }
                }
                return ok;
            }).ContinueWith(t =>
            {
                // Closes the dialog on the UI thread, with the restore result as its DialogResult.
                LoadBackupDialog.LoadBackup.DialogResult = t.Result;
            }, TaskScheduler.FromCurrentSynchronizationContext());
            
        }
    }
}

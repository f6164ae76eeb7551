/*
 * Lets the user pick which installed browsers (Edge excluded) go into a full backup, then writes
 * them to a chosen .bbu file on a background worker. Checkbox commands update BackupOptions, where
 * every listed browser starts as true. SaveFullBackup turns the true entries into a list, waits
 * until none of those browsers is active and asks for a file name. It then hands the entities, the
 * path and the dialog's password to DoWork, and WorkerCompleted reports the outcome on the UI
 * thread.
 */
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpy.View;
using AntiBrowserSpyLibrary.Backup;
using AntiBrowserSpyLibrary.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using AbSettings;
using AntiBrowserSpyLibrary.Entities;

namespace AntiBrowserSpy.ViewModel
{
    public class CreateFullBackupViewModel : ViewModelBase
    {
        public ICommand SaveFullBackupButton { get; set; }

        public ICommand TriggerBackupButton { get; set; }

        public ObservableCollection<BrowserViewModel> BrowserViewModels { get; set; }

        /// <summary>
        /// Keyed by browser type, with one entry per listed browser; SaveFullBackup backs up only
        /// the entries that are still true.
        /// </summary>
        public Dictionary<BrowserType, bool> BackupOptions { get; set; }

        public CreateFullBackupViewModel()
        {
            BrowserViewModels =
                new ObservableCollection<BrowserViewModel>(
                    AntiBrowserSpyViewModel.Instance.BrowserViewModels.Where(x => x.IsInstalled && x.BrowserType != BrowserType.Edge));

            BackupOptions = new Dictionary<BrowserType, bool>();

            // Each browser type must occur once among the listed view models, since Dictionary.Add
            // throws on a repeated key.
            foreach (var browserViewModel in BrowserViewModels)
            {
                BackupOptions.Add(browserViewModel.BrowserType, true);
            }

            SaveFullBackupButton = new RelayCommand(SaveFullBackup);
            TriggerBackupButton = new RelayCommand(TriggerBackup);
        }

        /// <summary>
        /// Expects the clicked CheckBox as the command parameter and reads the browser from its
        /// DataContext. Any other parameter, a DataContext that is not a BrowserViewModel, or an
        /// indeterminate (null) check state leaves BackupOptions unchanged.
        /// </summary>
        private void TriggerBackup(object obj)
        {
            var cb = obj as CheckBox;
            if (cb == null)
            {
                return;
            }

            var browserViewModel = cb.DataContext as BrowserViewModel;
            if (browserViewModel != null)
            {
                if (cb.IsChecked != null)
                {
                    BackupOptions[browserViewModel.BrowserType] = (bool)cb.IsChecked;
                }
            }
        }

        private void SaveFullBackup(object obj)
        {
            string newBackupFile = "";
            var list = new List<BrowserViewModel>();
            foreach (var backupOption in BackupOptions)
            {
                if (backupOption.Value)
                {
                    var vm = BrowserViewModels.FirstOrDefault(x => x.BrowserType == backupOption.Key);
                    list.Add(vm);
                }
            }

            // The condition is checked again after each confirmation, so the prompt repeats until
            // every selected browser is closed. Cancelling the prompt aborts the save before the
            // file dialog opens.
            while (list.Any(browserViewModel => browserViewModel.IsActive))
            {
                var inUseDialog = new StandardDialog();
                inUseDialog.SetMessage(AbSettings.G.Language.GetEntry("BrowserInUseSave"));
                inUseDialog.ShowCancelButton(true);
                if (inUseDialog.ShowDialog() != true)
                {
                    return;
                }
            }

            var now = DateTime.Now;
            // Month and day carry no leading zero, so March 7 gives a name ending in _3_7.
            string defaultFileName = "ABS_FullBackup_" + now.Year.ToString() + "_" + now.Month.ToString() + "_" + now.Day.ToString();
            var sDialog = new SaveFileDialog
            {
                DefaultExt = ".bbu",
                Filter = "BrowserBackup|*.bbu",
                FileName = defaultFileName

            };


            if (sDialog.ShowDialog() == true)
            {
                newBackupFile = sDialog.FileName;
            }

            // Stays empty when the save dialog is cancelled, and then nothing further happens.
            if (!string.IsNullOrWhiteSpace(newBackupFile))
            {
                SaveFullBackupDialog.SaveFullBackup.DialogResult = true;

                MainWindow.Handle.ToggleProgressBar(true);

                var entities = list.Select(x => x.Model).ToList();

                // DoWork runs on a worker thread and receives only e.Argument. The password is
                // therefore read from the dialog here on the UI thread and packed into one tuple
                // with the entities and the file path.
                var bgWorker = new BackgroundWorker();
                bgWorker.RunWorkerCompleted += WorkerCompleted;
                bgWorker.DoWork += DoWork;
                bgWorker.RunWorkerAsync(new Tuple<List<BrowserEntity>, string, string>(entities, newBackupFile, SaveFullBackupDialog.ActualPassword));


            }
        }

        /// <summary>
        /// Passes the path on in the result so that the success dialog can show where the backup
        /// was written.
        /// </summary>
        private static void DoWork(object sender, DoWorkEventArgs e)
        {
            var args = (Tuple<List<BrowserEntity>, string, string>)e.Argument;

            var result = BackupManager.CreateFullBackup(args.Item1, args.Item2, args.Item3);

            e.Result = new Tuple<bool, string>(result, args.Item2);

        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, which is the UI thread here.
        /// That is why it can hide the progress bar and open dialogs directly.
        /// </summary>
        private static void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MainWindow.Handle.ToggleProgressBar(false);
            // An exception in DoWork leaves no result; it counts as a failed backup.
            var args = e.Error == null ? (Tuple<bool, string>)e.Result : new Tuple<bool, string>(false, null);
            if (args.Item1)
            {
                AntiBrowserSpyViewModel.Instance.ProgressStatusViewModel.CalculateTabStartSettingStatus();
                var bsd = new BackupSuccessfulDialog(args.Item2);
                bsd.ShowDialog();

            }
            else
            {
                var sd = new StandardDialog();
                sd.SetMessage(AbSettings.G.Language.GetEntry("BackupError"));
                sd.ShowDialog();
            }
        }
    }
}

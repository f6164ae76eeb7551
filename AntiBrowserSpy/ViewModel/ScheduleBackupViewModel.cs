/*
 * Backs the schedule-backup page, where the user ticks browsers and picks an interval and a
 * destination folder. The view model creates or deletes the scheduled browser-backup task through
 * ScheduleManager. The page's radio buttons and day checkboxes feed TimeContainerChanged, which
 * stores the matching container. CanCreateBackup re-reads that container and the ticked browsers
 * from the page whenever WPF re-queries the commands. On construction the folder comes from
 * settings, and an existing task's saved timing point is pushed back into the page's controls.
 */
using AntiBrowserSpy.Controls.Pages;
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpyLibrary.Cleaning.Helper;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Scheduling;
using AntiBrowserSpyLibrary.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AbCommons;
using AbSettings;
using AntiBrowserSpyLibrary.Entities;
using Form = System.Windows.Forms;

namespace AntiBrowserSpy.ViewModel
{
    public class ScheduleBackupViewModel : ViewModelBase<ScheduleBackupPage>
    {
        private ObservableCollection<BrowserListHelper> _browserListHelpers;
        public ICommand CreateBackupButton { get; set; }
        public ICommand ChooseFolderButton { get; set; }
        public ICommand DeleteCurrentBackupButton { get; set; }

        private List<BrowserType> _browserTypeList;

        private bool _taskActive;
        /// <summary>
        /// Starts null, so CanCreateBackup returns false until one of the interval radio buttons
        /// has been checked.
        /// </summary>
        private TimeContainer _timeContainer;

        private string _backupFolder;
        /// <summary>
        /// Built on the first read from the installed browsers other than Edge, then reused on
        /// later reads.
        /// </summary>
        public ObservableCollection<BrowserListHelper> BrowserListHelpers
        {
            get
            {
                if (_browserListHelpers == null)
                {
                    _browserListHelpers = new ObservableCollection<BrowserListHelper>();

                    foreach (var entity in EntityManager.Instance.Browser.Where(x => x.IsInstalled && x.BrowserType != BrowserType.Edge))
                    {
                        _browserListHelpers.Add(new BrowserListHelper(entity));
                    }
                }
                return _browserListHelpers;
            }
        }

        public string BackupFolder
        {
            get => _backupFolder;
            set
            {
                _backupFolder = value;
                OnPropertyChanged(nameof(BackupFolder));
            }
        }

        public TimeContainer TimeContainer
        {
            get
            {
                // Every read copies the values the page's controls show into the stored container
                // before returning it, so the user's edits reach the task.
                if (_timeContainer != null)
                {
                    Model.SetContainerData(_timeContainer);
                }

                return _timeContainer;
            }
            // InvalidateRequerySuggested makes WPF call CanCreateBackup again, so the create
            // button follows the newly chosen interval.
            private set
            {
                _timeContainer = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }


        /// <summary>
        /// The getter always takes the list from the page and overwrites whatever the setter
        /// stored. CanCreateBackup and CreateBackup therefore see the page's current ticks.
        /// </summary>
        public List<BrowserType> BrowserTypeList
        {
            get
            {
                _browserTypeList = Model.GetBrowserData();
                return _browserTypeList;
            }
            set
            {
                _browserTypeList = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Tracks whether a scheduled backup task exists. Both commands depend on it, which is why
        /// a change triggers a requery.
        /// </summary>
        public bool TaskActive
        {
            get => _taskActive;
            set
            {
                if (_taskActive != value)
                {
                    _taskActive = value;
                    OnPropertyChanged(nameof(TaskActive));
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public bool WindowsXPDetected { get; set; }

        public ScheduleBackupViewModel(ScheduleBackupPage page) : base(page)
        {
            InitCommands();
            // Listeners are attached before FillGUIWithCurrentTaskData runs. Setting a restored
            // radio button in code then raises Checked, and TimeContainerChanged sets
            // TimeContainer to match the saved task.
            InitListener();
            InitBackupFolder();
            WindowsXPDetected = WindowsVersionInfo.Version == WindowsVersion.WindowsXP;
            TaskActive = ScheduleManager.IsBackupTaskActive();
            if (TaskActive)
            {
                FillGUIWithCurrentTaskData();
            }
        }

        private void InitCommands()
        {
            CreateBackupButton = new RelayCommand(CreateBackup, CanCreateBackup);
            ChooseFolderButton = new RelayCommand(ChooseFolder);
            DeleteCurrentBackupButton = new RelayCommand(DeleteCurrentBackup, CanDeleteCurrentBackup);
        }
        private void InitListener()
        {
            Model.TimeInterval.RadioButtonOnStartup.Checked += TimeContainerChanged;
            Model.TimeInterval.RadioButtonDaily.Checked += TimeContainerChanged;
            Model.TimeInterval.RadioButtonWeekly.Checked += TimeContainerChanged;
            Model.TimeInterval.RadioButtonDailyEveryWorkday.Checked += TimeContainerChanged;
            Model.TimeInterval.RadioButtonDailyAll.Checked += TimeContainerChanged;
            Model.TimeInterval.Monday.Click += TimeContainerChanged;
            Model.TimeInterval.Tuesday.Click += TimeContainerChanged;
            Model.TimeInterval.Wednesday.Click += TimeContainerChanged;
            Model.TimeInterval.Thursday.Click += TimeContainerChanged;
            Model.TimeInterval.Friday.Click += TimeContainerChanged;
            Model.TimeInterval.Saturday.Click += TimeContainerChanged;
            Model.TimeInterval.Sunday.Click += TimeContainerChanged;

        }
        private void InitBackupFolder()
        {
            // Falls back to the user's Personal (Documents) folder when the setting is absent or
            // names a folder that no longer exists.
            var folder = AbSettings.G.Sk.GetEntry("TimingPoint.Backup.FullBackupDestinationFolder");
            if (folder != null && System.IO.Directory.Exists(folder.Value))
            {
                BackupFolder = folder.Value;
            }
            else
            {
                BackupFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// Copies the saved BrowserBackup timing point into the page: browser ticks, folder, and
        /// the interval controls for its container type. If no timing point is saved, the page
        /// keeps its defaults.
        /// </summary>
        private void FillGUIWithCurrentTaskData()
        {
            var timingPoint = TimingPoint.LoadTimingPoint(TimingPointType.BrowserBackup);
            if (timingPoint == null)
            {
                return;
            }

            var browserTypeList = timingPoint.BrowserTypes;

            foreach (var browserListHelper in BrowserListHelpers)
            {
                // Every helper is set explicitly, so browsers missing from the saved list end up
                // unticked.
                browserListHelper.IsChecked = browserTypeList.Contains(browserListHelper.Browser.BrowserType);
            }

            BackupFolder = timingPoint.Folder;

            var container = timingPoint.Container;
            switch (container.Type)
            {
                case TimeContainerType.Startup:
                    {
                        Model.TimeInterval.RadioButtonOnStartup.IsChecked = true;
                        break;
                    }
                case TimeContainerType.Daily:
                    {
                        Model.TimeInterval.RadioButtonDaily.IsChecked = true;
                        var dailyContainer = container as DailyContainer;
                        if (dailyContainer != null)
                        {

                            // An interval of 1 checks RadioButtonDailyEveryWorkday. Any other
                            // value, e.g. 3, goes into DailyInterval instead.
                            if (dailyContainer.Interval == 1)
                            {
                                Model.TimeInterval.RadioButtonDailyEveryWorkday.IsChecked = true;
                            }
                            else
                            {
                                Model.TimeInterval.DailyInterval.CurrentValue = dailyContainer.Interval;
                            }

                            Model.TimeInterval.DailyHours.CurrentValue = dailyContainer.Hour;
                            Model.TimeInterval.DailyMin.CurrentValue = dailyContainer.Minute;
                        }
                        break;
                    }
                case TimeContainerType.Weekly:
                    {
                        Model.TimeInterval.RadioButtonWeekly.IsChecked = true;
                        var weeklyContainer = container as WeeklyContainer;
                        if (weeklyContainer != null)
                        {
                            Model.TimeInterval.WeeklyInterval.CurrentValue = weeklyContainer.Interval;
                            Model.TimeInterval.WeeklyHours.CurrentValue = weeklyContainer.Hour;
                            Model.TimeInterval.WeeklyMin.CurrentValue = weeklyContainer.Minute;

                            // When no day list is saved, the day checkboxes keep their current
                            // state.
                            if (weeklyContainer.Days != null)
                            {
                                // Walks all seven DayOfWeek values and ticks each day's checkbox
                                // only if the saved list contains that day.
                                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                                {
                                    switch (day)
                                    {
                                        case DayOfWeek.Sunday:
                                            Model.TimeInterval.Sunday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                        case DayOfWeek.Monday:
                                            Model.TimeInterval.Monday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                        case DayOfWeek.Tuesday:
                                            Model.TimeInterval.Tuesday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                        case DayOfWeek.Wednesday:
                                            Model.TimeInterval.Wednesday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                        case DayOfWeek.Thursday:
                                            Model.TimeInterval.Thursday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                        case DayOfWeek.Friday:
                                            Model.TimeInterval.Friday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                        case DayOfWeek.Saturday:
                                            Model.TimeInterval.Saturday.IsChecked = weeklyContainer.Days.Contains(day);
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks the three main radio buttons in the order Startup, Daily, Weekly and assigns the
        /// page's matching container. When none is checked, TimeContainer keeps its previous value.
        /// Day clicks and the two daily sub-options also land here, so the setter's requery
        /// re-evaluates CanCreateBackup.
        /// </summary>
        private void TimeContainerChanged(object sender, RoutedEventArgs e)
        {
            if (Model.TimeInterval.RadioButtonOnStartup.IsChecked == true)
            {
                TimeContainer = Model.TimeInterval.StartupContainer;
            }
            else if (Model.TimeInterval.RadioButtonDaily.IsChecked == true)
            {
                TimeContainer = Model.TimeInterval.DailyContainer;
            }
            else if (Model.TimeInterval.RadioButtonWeekly.IsChecked == true)
            {
                TimeContainer = Model.TimeInterval.WeeklyContainer;
            }
        }

        private void ChooseFolder(object obj)
        {
            var folderBrowserDialog = new Form.FolderBrowserDialog();

            // Cancelling the folder dialog keeps the previous BackupFolder.
            if (folderBrowserDialog.ShowDialog() == Form.DialogResult.OK)
            {
                BackupFolder = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Requires an interval, at least one ticked browser and no existing task. A weekly
        /// interval also needs at least one day, so weekly with no day ticked disables the button.
        /// Each call reads TimeContainer and BrowserTypeList, which pull fresh values from the
        /// page.
        /// </summary>
        private bool CanCreateBackup(object obj)
        {
            var containerValid = TimeContainer != null &&
                                 (TimeContainer.Type != TimeContainerType.Weekly ||
                                  ((WeeklyContainer)TimeContainer).Days.Count > 0);

            return BrowserTypeList.Count > 0 && !TaskActive && containerValid;
        }

        private void CreateBackup(object obj)
        {
            // On success, TaskActive is re-read from ScheduleManager rather than set to true.
            // Through the setter's requery, that disables create and enables delete.
            if (ScheduleManager.CreateBrowserBackupTask(BrowserTypeList, TimeContainer, BackupFolder, Model.ActualPassword))
            {
                TaskActive = ScheduleManager.IsBackupTaskActive();
            }
            else
            {
                var sd = new StandardDialog();
                sd.SetMessage(AbSettings.G.Language.GetEntry("ScheduleBackupCreateError"));
                sd.ShowCancelButton(true);
                sd.ShowDialog();
            }
        }

        private bool CanDeleteCurrentBackup(object obj)
        {
            return TaskActive;
        }

        private void DeleteCurrentBackup(object obj)
        {
            // Follows the same pattern as creation: the task state is re-read after deletion. A
            // failure only shows an error dialog and leaves TaskActive unchanged.
            if (ScheduleManager.DeleteBrowserBackupTask())
            {
                TaskActive = ScheduleManager.IsBackupTaskActive();
            }
            else
            {
                var sd = new StandardDialog();
                sd.SetMessage(AbSettings.G.Language.GetEntry("ScheduleBackupDeleteError"));
                sd.ShowCancelButton(true);
                sd.ShowDialog();
            }
        }

    }
}

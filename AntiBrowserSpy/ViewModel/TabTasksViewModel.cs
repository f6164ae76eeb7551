namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The Tasks tab. The tab shows only its two pages, which build their own view models with the
    /// page as model (ScheduleCleanupViewModel, ScheduleBackupViewModel), so it holds nothing else.
    /// </summary>
    public class TabTasksViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public TabTasksViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel)
            : base(antiBrowserSpyViewModel)
        {
        }
    }
}

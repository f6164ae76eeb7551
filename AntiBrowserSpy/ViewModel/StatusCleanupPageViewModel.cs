using System.Windows.Input;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The Clean status page: the total of the pending-cleaning sentence and "clean all".
    /// </summary>
    public class StatusCleanupPageViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public StatusCleanupPageViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel)
            : base(antiBrowserSpyViewModel)
        {
        }

        public ProgressStatusViewModel ProgressStatus
        {
            get { return Model.ProgressStatusViewModel; }
        }

        /// <summary>
        /// Cleans every browser that does not run and the system traces, as on the Start tab.
        /// </summary>
        public ICommand CleanAllCommand
        {
            get { return Model.TabStartViewModel.CleanupAllBrowsersButton; }
        }
    }
}

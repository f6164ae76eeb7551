using System.Windows.Input;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The AntiSpy status page: the totals of the status sentences and "optimize all".
    /// </summary>
    public class StatusConfigPageViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public StatusConfigPageViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel)
            : base(antiBrowserSpyViewModel)
        {
        }

        public ProgressStatusViewModel ProgressStatus
        {
            get { return Model.ProgressStatusViewModel; }
        }

        /// <summary>
        /// Sets every browser that does not run and the global settings to their preferred values,
        /// as on the Start tab.
        /// </summary>
        public ICommand OptimizeAllCommand
        {
            get { return Model.TabStartViewModel.OptimizeAllBrowserSettingsButton; }
        }
    }
}

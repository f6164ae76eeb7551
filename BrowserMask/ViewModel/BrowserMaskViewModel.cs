using BrowserMask.ViewModel.SettingViewModels;

namespace BrowserMask.ViewModel
{
    /// <summary>The agent's main view model: the notifications and the three tabs.</summary>
    public class BrowserMaskViewModel
    {
        public static BrowserMaskViewModel Instance { get; } = new BrowserMaskViewModel();

        private BrowserMaskViewModel()
        {
            // The notification manager comes first: the tabs may report as soon as they exist.
            NotificationManager = new NotificationManager();
            TabOverviewViewModel = new TabOverviewViewModel();
            TabBrowserMaskViewModel = new TabBrowserMaskViewModel();
            TabBrowserCheckViewModel = new TabBrowserCheckViewModel(this);
        }

        public NotificationManager NotificationManager { get; private set; }

        public TabOverviewViewModel TabOverviewViewModel { get; private set; }

        public TabBrowserMaskViewModel TabBrowserMaskViewModel { get; private set; }

        public TabBrowserCheckViewModel TabBrowserCheckViewModel { get; private set; }
    }
}

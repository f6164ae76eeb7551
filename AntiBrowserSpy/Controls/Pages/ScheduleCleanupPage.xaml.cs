using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Cleaning.Helper;
using AntiBrowserSpyLibrary.Scheduling;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The scheduled cleanup: browsers, cleaning options and time for ScheduleCleanupViewModel.
    /// </summary>
    public partial class ScheduleCleanupPage
    {
        private readonly ScheduleCleanupViewModel _viewModel;

        public ScheduleCleanupPage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            _viewModel = new ScheduleCleanupViewModel(this);
            DataContext = _viewModel;
        }

        /// <summary>The browsers the user checked.</summary>
        public List<BrowserType> GetBrowserData()
        {
            return _viewModel.BrowserHelpers.Where(x => x.IsChecked).Select(x => x.Browser.BrowserType).ToList();
        }

        /// <summary>The cleaning options the user checked.</summary>
        public List<CleaningListHelper> GetCleaningData()
        {
            return _viewModel.CleaningHelpers.Where(x => x.IsChecked).ToList();
        }

        /// <summary>Gives the container the values the time controls show.</summary>
        public void SetContainerData(TimeContainer container)
        {
            TimeInterval.FillContainer(container);
        }
    }
}

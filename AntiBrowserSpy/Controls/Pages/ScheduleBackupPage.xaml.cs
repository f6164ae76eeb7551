using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Scheduling;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The scheduled full backup: browsers, time, folder and password for ScheduleBackupViewModel.
    /// </summary>
    public partial class ScheduleBackupPage
    {
        private readonly ScheduleBackupViewModel _viewModel;

        public ScheduleBackupPage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            _viewModel = new ScheduleBackupViewModel(this);
            DataContext = _viewModel;
        }

        /// <summary>The password of the scheduled backups; empty for none.</summary>
        public string ActualPassword
        {
            get { return PasswordBox.Password; }
        }

        /// <summary>The browsers the user checked.</summary>
        public List<BrowserType> GetBrowserData()
        {
            return _viewModel.BrowserListHelpers.Where(x => x.IsChecked).Select(x => x.Browser.BrowserType).ToList();
        }

        /// <summary>Gives the container the values the time controls show.</summary>
        public void SetContainerData(TimeContainer container)
        {
            TimeInterval.FillContainer(container);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AntiBrowserSpy.Controls.Tabs;
using AntiBrowserSpyLibrary.Cleaning.Helper;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The Clean tab: the count of its status sub-tab and the system page (Windows' traces, each
    /// checked by default, and their cleaning).
    /// </summary>
    public class TabCleanViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public TabCleanViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel)
            : base(antiBrowserSpyViewModel)
        {
            SystemCleaningOptions = Enum.GetValues(typeof(SystemCleaningType)).Cast<SystemCleaningType>()
                .Select(x => new CleaningListHelper(x) { IsChecked = true }).ToList();
            CleanSystemCommand = new RelayCommand(CleanSystem);
            Model.ProgressStatusViewModel.PropertyChanged += (sender, e) => UpdateGlobalCleaningCount();
        }

        public List<CleaningListHelper> SystemCleaningOptions { get; private set; }

        public ICommand CleanSystemCommand { get; private set; }

        /// <summary>The status sub-tab shows the pending cleaning of all browsers. Any thread.</summary>
        public void UpdateGlobalCleaningCount()
        {
            var tab = TabClean.Instance;
            if (tab == null)
                return;
            tab.Dispatcher.Invoke(new Action(() => tab.ShowCleaningCount(0, Model.ProgressStatusViewModel.CleaningCount, false)));
        }

        private void CleanSystem(object obj)
        {
            CleaningManager.CleanSystem(SystemCleaningOptions.Where(x => x.IsChecked).Select(x => x.SystemCleaningType));
        }
    }
}

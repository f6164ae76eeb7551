using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using AntiBrowserSpyLibrary.Utils;
using BrowserMask.Helper;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The browser mask switch: the stored switch the BrowserMask agent reads at its start. A running
    /// agent is closed and started again so that it follows the switch; otherwise turning it on
    /// starts the agent. Turning it off removes the masks.
    /// </summary>
    public class TabBrowserMaskViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public TabBrowserMaskViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel) : base(antiBrowserSpyViewModel)
        {
            ToggleCurrentValueCommand = new RelayCommand(x => CurrentValue = !CurrentValue);
        }

        public ICommand ToggleCurrentValueCommand { get; private set; }

        public bool CurrentValue
        {
            get { return BrowserMaskSettings.BrowserMaskEnabled; }
            set
            {
                BrowserMaskSettings.BrowserMaskEnabled = value;
                // The agent reads the switch only at its start: a running one is closed (it ends
                // with its main window) and started again.
                var agents = Process.GetProcessesByName("BrowserMask");
                foreach (var agent in agents)
                {
                    using (agent)
                    {
                        agent.CloseMainWindow();
                        agent.WaitForExit();
                    }
                }
                if (agents.Length > 0 || value)
                    AbGui.Helper.CreateProcess(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrowserMask.exe"), "");
                if (!value)
                    BrowserMask.ViewModel.SettingViewModels.TabBrowserMaskViewModel.DisableUserAgentChanges();
                OnPropertyChanged("CurrentValue");
            }
        }
    }
}

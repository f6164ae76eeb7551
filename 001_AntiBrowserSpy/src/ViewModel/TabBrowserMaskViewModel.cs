using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using AbProcessManager;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using BrowserMask.Helper;

namespace AntiBrowserSpy.ViewModel
{
    /// <summary>
    /// The browser mask switch: the stored switch the BrowserMask agent reads. Turning it on starts
    /// the agent; turning it off removes the masks from the browsers the agent masks.
    /// </summary>
    public class TabBrowserMaskViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        /// <summary>The browsers the BrowserMask agent masks.</summary>
        private static readonly BrowserType[] AgentBrowsers =
        {
            BrowserType.Firefox, BrowserType.Chrome, BrowserType.IE, BrowserType.Telekom, BrowserType.EdgeChromium
        };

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
                if (value)
                {
                    if (!ProcessChecker.IsActive("BrowserMask"))
                        AbGui.Helper.CreateProcess(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrowserMask.exe"), "");
                }
                else
                {
                    foreach (var type in AgentBrowsers.Where(InstallManager.IsBrowserInstalled))
                        SettingManager.SetUserAgentSetting(type, false);
                }
                OnPropertyChanged("CurrentValue");
            }
        }
    }
}

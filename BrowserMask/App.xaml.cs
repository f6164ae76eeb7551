using System;
using System.Reflection;
using System.Windows;
using AbSettings;
using BrowserMask.View;
using BrowserMask.ViewModel.SettingViewModels;

namespace BrowserMask
{
    /// <summary>The BrowserMask agent: its window with the overview, browser-mask and browser-check tabs.</summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            G.S.AppName = "BrowserMask";
            G.S.AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            G.S.Year = DateTime.Now.Year.ToString();
            // The settings-changed notification reads its title and message as resources.
            foreach (string key in new[] { "Agent.Notificaton.Title.UpdatesAvailable", "Agent.Notificaton.Desc.UpdatesAvailable" })
            {
                Resources[key] = G.Language.GetEntry(key);
            }
            new MainWindow().Show();
        }

        /// <summary>Removes the user-agent mask from every browser the agent watches.</summary>
        public static void DisableUserAgentChanges()
        {
            TabBrowserMaskViewModel.DisableUserAgentChanges();
        }
    }
}

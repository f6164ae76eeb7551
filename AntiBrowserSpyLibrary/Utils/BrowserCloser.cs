using System.Diagnostics;
using System.Linq;
using AntiBrowserSpyLibrary.Browser;

namespace AntiBrowserSpyLibrary.Utils
{
    public static class BrowserCloser
    {
        /// <summary>
        /// Asks every running browser to close its windows, or kills it when told to. True when a
        /// browser was running.
        /// </summary>
        public static bool CloseRunningBrowsers(bool killProcesses)
        {
            bool found = false;
            foreach (string name in StaticBrowserProperties.AllBrowserTypes.Select(StaticBrowserProperties.GetProcessName).Distinct())
            {
                foreach (Process process in Process.GetProcessesByName(name))
                {
                    found = true;
                    if (killProcesses)
                        process.Kill();
                    else
                        process.CloseMainWindow();
                    process.Dispose();
                }
            }
            return found;
        }
    }
}

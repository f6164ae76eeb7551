using System.IO;
using AbProcessManager;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Utils;
using Microsoft.Win32;

namespace AntiBrowserSpyLibrary.Manager
{
    public static class InstallManager
    {
        /// <summary>The browser's data folder exists (IE: its machine registry key).</summary>
        public static bool IsBrowserInstalled(BrowserType type)
        {
            if (type == BrowserType.IE)
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer"))
                    return key != null;
            }
            return Directory.Exists(StaticBrowserProperties.GetDataFolder(type));
        }

        /// <summary>A process with the browser's process name runs.</summary>
        public static bool IsBrowserActive(BrowserType type)
        {
            return ProcessChecker.IsActive(StaticBrowserProperties.GetProcessName(type));
        }
    }
}

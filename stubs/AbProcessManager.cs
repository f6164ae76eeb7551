// Stand-in for the maker's AbProcessManager library (not available): process lookup by name and
// the user's data folder.
using System;
using System.Diagnostics;

namespace AbProcessManager
{
    /// <summary>Short process names of the browsers, without ".exe".</summary>
    public static class KnownProcess
    {
        public const string IexploreShort = "iexplore";
        public const string EdgeShort = "MicrosoftEdge";
        public const string FirefoxShort = "firefox";
        public const string ChromeShort = "chrome";
        public const string OperaShort = "opera";
        public const string SafariShort = "Safari";
        public const string TelekomShort = "tbrowser";
    }

    public static class ProcessChecker
    {
        public static bool IsActive(string processName)
        {
            var processes = Process.GetProcessesByName(processName);
            foreach (var process in processes)
                process.Dispose();
            return processes.Length > 0;
        }
    }

    public static class EnvironmentHelper
    {
        public static string CurrentAppDataPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }
    }
}

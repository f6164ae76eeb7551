using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Cleaning.Browser;
using AntiBrowserSpyLibrary.Cleaning.Helper;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Utils;
using Microsoft.Win32;

namespace AntiBrowserSpyLibrary.Manager
{
    /// <summary>
    /// Deletes the files and folders in which the browsers keep a kind of data, in every profile,
    /// and Windows' traces. No database is edited: a type whose data shares a file with other
    /// data is not offered.
    /// </summary>
    public static class CleaningManager
    {
        private const string TypedPathsKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\TypedPaths";

        /// <summary>Paths (wildcards allowed in the last name) in a Chromium profile folder.</summary>
        private static readonly Dictionary<BrowserCleaningType, string> ChromiumTargets = new Dictionary<BrowserCleaningType, string>
        {
            { BrowserCleaningType.Cache, "Cache" },
            { BrowserCleaningType.Cookies, Path.Combine("Network", "Cookies") },
            { BrowserCleaningType.History, "History" },
            { BrowserCleaningType.SessionCookies, "Sessions" },
            { BrowserCleaningType.LocalStorage, "Local Storage" },
            { BrowserCleaningType.IDB, "IndexedDB" },
            { BrowserCleaningType.DatabaseStorage, "databases" }
        };

        /// <summary>Names in a Firefox profile folder (history: the session store, not places.sqlite).</summary>
        private static readonly Dictionary<BrowserCleaningType, string> FirefoxTargets = new Dictionary<BrowserCleaningType, string>
        {
            { BrowserCleaningType.Cache, "cache2" },
            { BrowserCleaningType.Cookies, "cookies.sqlite" },
            { BrowserCleaningType.History, "sessionstore*" },
            { BrowserCleaningType.LocalStorage, "webappsstore.sqlite" },
            { BrowserCleaningType.IDB, "storage" }
        };

        /// <summary>Names in IE's data folder (LocalApplicationData/Microsoft/Windows).</summary>
        private static readonly Dictionary<BrowserCleaningType, string> IETargets = new Dictionary<BrowserCleaningType, string>
        {
            { BrowserCleaningType.Cache, "INetCache" },
            { BrowserCleaningType.Cookies, "INetCookies" },
            { BrowserCleaningType.History, "History" }
        };

        /// <summary>
        /// Every installed browser with its checked types (a running one is skipped), the system
        /// types, and the Silverlight cache when asked.
        /// </summary>
        public static void PerformAllCleaningOptions(bool cleanSilverlight)
        {
            foreach (var browser in EntityManager.Instance.Browser.Where(x => x.IsInstalled))
            {
                CleanBrowser(browser, GetCleaningTypes(browser.BrowserType).Where(x => IsCleaningTypeChecked(browser.BrowserType, x)));
            }
            CleanSystem(Enum.GetValues(typeof(SystemCleaningType)).Cast<SystemCleaningType>());
            if (cleanSilverlight)
                StaticGlobalSettingsCleaning.DeleteFiles();
        }

        /// <summary>The types offered for the browser; the display name's language key is "Cleaning." + type.</summary>
        public static IEnumerable<BrowserCleaningType> GetCleaningTypes(BrowserType browser)
        {
            return GetTargets(browser).Keys;
        }

        public static bool IsCleaningTypeChecked(BrowserType browser, BrowserCleaningType type)
        {
            return AbSettings.G.Sk.GetValue(GetCheckedKey(browser, type), true);
        }

        public static void SetCleaningTypeChecked(BrowserType browser, BrowserCleaningType type, bool value)
        {
            AbSettings.G.Sk.SetEntry(GetCheckedKey(browser, type), value);
        }

        /// <summary>
        /// Deletes the given types' data in every profile, unless the browser runs (IE then raises
        /// IEEvents.ShowPopup). Types not offered for the browser are ignored.
        /// </summary>
        public static void CleanBrowser(BrowserEntity browser, IEnumerable<BrowserCleaningType> types)
        {
            var targets = GetTargets(browser.BrowserType);
            var chosen = types.Where(targets.ContainsKey).ToList();
            if (chosen.Count == 0)
                return;
            if (InstallManager.IsBrowserActive(browser.BrowserType))
            {
                if (browser.BrowserType == BrowserType.IE)
                    IEEvents.RaiseIERunning();
                return;
            }
            foreach (var profile in browser.Profiles)
            {
                foreach (string entry in chosen.SelectMany(x => FindEntries(profile, x, targets[x])))
                    Delete(entry);
            }
        }

        public static void CleanSystem(IEnumerable<SystemCleaningType> types)
        {
            string recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Windows", "Recent");
            foreach (var type in types)
            {
                switch (type)
                {
                    case SystemCleaningType.JumpLists:
                        foreach (string folder in new[] { "AutomaticDestinations", "CustomDestinations" })
                        {
                            foreach (string entry in FindEntries(Path.Combine(recent, folder), "*"))
                                Delete(entry);
                        }
                        break;
                    case SystemCleaningType.RecentDocuments:
                        foreach (string file in FindEntries(recent, "*.lnk"))
                            File.Delete(file);
                        break;
                    case SystemCleaningType.LocationBarHistory:
                        using (var key = Registry.CurrentUser.OpenSubKey(TypedPathsKey, true))
                        {
                            foreach (string name in key?.GetValueNames() ?? new string[0])
                                key.DeleteValue(name);
                        }
                        break;
                }
            }
        }

        /// <summary>How many of the browser's checked types have something to delete.</summary>
        public static int GetCleaningCount(BrowserEntity browser)
        {
            var profiles = browser.Profiles;
            return GetTargets(browser.BrowserType).Count(x => IsCleaningTypeChecked(browser.BrowserType, x.Key)
                                                                && profiles.Any(p => FindEntries(p, x.Key, x.Value).Any()));
        }

        private static Dictionary<BrowserCleaningType, string> GetTargets(BrowserType browser)
        {
            if (StaticBrowserProperties.IsChromiumFamily(browser))
                return ChromiumTargets;
            if (StaticBrowserProperties.IsFirefoxFamily(browser))
                return FirefoxTargets;
            if (browser == BrowserType.IE)
                return IETargets;
            return new Dictionary<BrowserCleaningType, string>();
        }

        private static string GetCheckedKey(BrowserType browser, BrowserCleaningType type)
        {
            return "Cleaning." + browser + "." + type;
        }

        /// <summary>
        /// The entries of the type's target in the profile folder and, for the cache of a profile
        /// under ApplicationData (Firefox family, Opera), at the same path under LocalApplicationData.
        /// </summary>
        private static IEnumerable<string> FindEntries(BrowserProfile profile, BrowserCleaningType type, string target)
        {
            var folders = new List<string> { profile.Folder };
            string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar;
            if (type == BrowserCleaningType.Cache && profile.Folder.StartsWith(roaming, StringComparison.OrdinalIgnoreCase))
                folders.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), profile.Folder.Substring(roaming.Length)));
            return folders.SelectMany(x => FindEntries(Path.Combine(x, Path.GetDirectoryName(target)), Path.GetFileName(target)));
        }

        private static string[] FindEntries(string folder, string pattern)
        {
            return Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder, pattern) : new string[0];
        }

        /// <summary>Deletes the file or folder; one that another program holds open is skipped and logged.</summary>
        private static void Delete(string entry)
        {
            try
            {
                if (Directory.Exists(entry))
                    Directory.Delete(entry, true);
                else
                    File.Delete(entry);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                AbSettings.G.log(ex);
            }
        }
    }
}

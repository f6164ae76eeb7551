/*
 * Reads and writes single privacy settings in the store each browser family uses, and applies
 * recommended values in bulk. A browser setting is looked up in SettingDefinition. Its Key is
 * split on dots into a Preferences path for the Chromium family, used whole as a pref name for the
 * Firefox family, and used as a value name under the IE Main key otherwise. When nothing is
 * stored, the definition's DefaultValue applies. Global settings and user agent masking each go to
 * their own registry key or file. Every Check method compares the stored state with the value
 * asked for, so callers pass true to learn whether a setting is on.
 */
using System;
using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Setting.Browser;
using AntiBrowserSpyLibrary.Setting.Global;
using AntiBrowserSpyLibrary.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace AntiBrowserSpyLibrary.Manager
{
    /// <summary>
    /// Reads and writes settings where the browsers and the system keep them: Preferences for the
    /// Chromium family, prefs.js for the Firefox family, the registry for IE and the system.
    /// </summary>
    public static class SettingManager
    {
        private const string IEMainKey = @"Software\Microsoft\Internet Explorer\Main";
        private const string IEUserAgentKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\5.0\User Agent";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string SilverlightKey = @"Software\Microsoft\Silverlight";
        private const string AutoStartName = "BrowserMask";
        /// <summary>
        /// A Flash config line is matched after its spaces are removed, so "LocalStorageLimit = 1"
        /// counts as well.
        /// </summary>
        private const string FlashStorageLine = "LocalStorageLimit=1";
        /// <summary>
        /// Written into the Firefox override pref inside double quotes, because prefs.js string
        /// values need them.
        /// </summary>
        private const string MaskedUserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:115.0) Gecko/20100101 Firefox/115.0";

        /// <summary>True when the profile's setting holds the given value.</summary>
        public static bool CheckBrowserSetting(BrowserProfile profile, SettingType type, bool value)
        {
            // Null when the browser family has no such entry, e.g. Telemetry for a Chromium
            // browser; the method then answers false for either value asked.
            var definition = SettingDefinition.Get(profile.BrowserType, type);
            if (definition == null)
                return false;

            // Starts from the value the browser assumes when nothing is stored, so a missing key
            // still yields a state.
            bool current = definition.DefaultValue;
            if (StaticBrowserProperties.IsChromiumFamily(profile.BrowserType))
            {
                // "sync.preferences" becomes the path ["sync", "preferences"]; a token that is not
                // a JSON boolean leaves the default in place.
                var token = ChromiumPreferences.Read(profile.Folder, definition.Key.Split('.'));
                if (token != null && token.Type == JTokenType.Boolean)
                    current = (bool)token;
            }
            else if (StaticBrowserProperties.IsFirefoxFamily(profile.BrowserType))
            {
                // The pref is compared as text: anything other than exactly "true" reads as false.
                string text = FirefoxPrefs.Read(profile.Folder, definition.Key);
                if (text != null)
                    current = text == "true";
            }
            else
            {
                // The remaining browser (IE) stores a number, and any non-zero number counts as
                // on; a missing key or value keeps the default.
                using (var key = Registry.CurrentUser.OpenSubKey(IEMainKey))
                {
                    object stored = key?.GetValue(definition.Key);
                    if (stored != null)
                        current = Convert.ToInt32(stored) != 0;
                }
            }
            // Example: stored true and value true give true; stored true and value false give
            // false.
            return current == value;
        }

        /// <summary>
        /// Writes the profile's setting. False when the browser has no such setting, or when
        /// onlyIfNotRunning is set and the browser runs.
        /// </summary>
        public static bool SetBrowserSetting(BrowserProfile profile, SettingType type, bool value, bool onlyIfNotRunning)
        {
            var definition = SettingDefinition.Get(profile.BrowserType, type);
            // With onlyIfNotRunning false, as BrowserSetting passes it, the file is written even
            // while the browser runs.
            if (definition == null || (onlyIfNotRunning && InstallManager.IsBrowserActive(profile.BrowserType)))
                return false;

            if (StaticBrowserProperties.IsChromiumFamily(profile.BrowserType))
            {
                // The boolean goes in as a JSON true or false at the dotted path.
                ChromiumPreferences.Write(profile.Folder, new JValue(value), definition.Key.Split('.'));
            }
            else if (StaticBrowserProperties.IsFirefoxFamily(profile.BrowserType))
            {
                FirefoxPrefs.Write(profile.Folder, definition.Key, value ? "true" : "false");
            }
            else
            {
                // CreateSubKey opens the key or creates it when missing, so the first write also
                // works where IE never stored the value.
                using (var key = Registry.CurrentUser.CreateSubKey(IEMainKey))
                    key.SetValue(definition.Key, value ? 1 : 0, RegistryValueKind.DWord);
            }
            // True only means a write was made; the value is not read back here.
            return true;
        }

        /// <summary>Every installed browser that does not run gets its preferred settings.</summary>
        public static void SetAllBrowserSettingsToPreferred()
        {
            // Running browsers are skipped without notice and keep their current settings.
            foreach (var browser in EntityManager.Instance.Browser.Where(x => x.IsInstalled && !InstallManager.IsBrowserActive(x.BrowserType)))
            {
                browser.SetSettingsToPreferred();
            }
        }

        /// <summary>
        /// Applies the preferred values of the Silverlight and Flash Player settings only; auto
        /// start is left as it is.
        /// </summary>
        public static void SetAllGlobalSettingsToPreferred()
        {
            foreach (var setting in new[] { GlobalSettings.Silverlight, GlobalSettings.FlashPlayer })
            {
                setting.SetValue(setting.PreferredValue);
            }
        }

        /// <summary>
        /// AutoStart: the BrowserMask agent starts with Windows. Silverlight: elevated-trust apps in
        /// the browser (a machine policy). FlashPlayer: local storage allowed.
        /// </summary>
        public static bool CheckGlobalSetting(SettingType type, bool value)
        {
            bool current;
            switch (type)
            {
                case SettingType.AutoStart:
                    // Only the presence of the value counts, not the path it holds.
                    using (var key = Registry.CurrentUser.OpenSubKey(RunKey))
                        current = key?.GetValue(AutoStartName) != null;
                    break;
                case SettingType.Silverlight:
                    // Read machine-wide from LocalMachine; a missing key or value counts as 0,
                    // that is off.
                    using (var key = Registry.LocalMachine.OpenSubKey(SilverlightKey))
                        current = Convert.ToInt32(key?.GetValue("AllowElevatedTrustAppsInBrowser") ?? 0) != 0;
                    break;
                case SettingType.FlashPlayer:
                    // On means Flash may store data locally. That holds when the config file is
                    // missing or has no limit line; a file holding "LocalStorageLimit = 1" gives
                    // false.
                    current = !File.Exists(GlobalSettings.FlashConfigFile)
                              || !File.ReadAllLines(GlobalSettings.FlashConfigFile).Any(x => x.Replace(" ", "") == FlashStorageLine);
                    break;
                default:
                    // Types with no global store, such as DoNotTrack, answer false.
                    return false;
            }
            return current == value;
        }

        public static void SetGlobalSetting(SettingType type, bool value)
        {
            switch (type)
            {
                case SettingType.AutoStart:
                    using (var key = Registry.CurrentUser.CreateSubKey(RunKey))
                    {
                        if (value)
                            key.SetValue(AutoStartName, "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrowserMask.exe") + "\"");
                        else
                            key.DeleteValue(AutoStartName, false);
                    }
                    break;
                case SettingType.Silverlight:
                    // Written under LocalMachine, so the process needs write access to that hive.
                    using (var key = Registry.LocalMachine.CreateSubKey(SilverlightKey))
                        key.SetValue("AllowElevatedTrustAppsInBrowser", value ? 1 : 0, RegistryValueKind.DWord);
                    break;
                case SettingType.FlashPlayer:
                    string file = GlobalSettings.FlashConfigFile;
                    // Every existing limit line is dropped first, so the file ends up with at most
                    // one; other lines keep their order.
                    var lines = File.Exists(file) ? File.ReadAllLines(file).Where(x => x.Replace(" ", "") != FlashStorageLine).ToList() : new System.Collections.Generic.List<string>();
                    // Off, meaning local storage is blocked, adds the limit line back. Example:
                    // ["A=1", "LocalStorageLimit = 1"] with value true becomes ["A=1"].
                    if (!value)
                        lines.Add(FlashStorageLine);
                    // Creates the config folder when it does not exist yet.
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllLines(file, lines);
                    break;
            }
        }

        /// <summary>True while the browser's user agent is masked.</summary>
        public static bool CheckUserAgentSetting(BrowserType type)
        {
            if (StaticBrowserProperties.IsFirefoxFamily(type))
            {
                // Masked as soon as any profile has the override pref at all; its content is not
                // compared.
                return EntityManager.Instance.GetBrowserByType(type).Profiles
                    .Any(x => FirefoxPrefs.Read(x.Folder, "general.useragent.override") != null);
            }
            string policyKey = GetUserAgentPolicyKey(type);
            if (policyKey != null)
            {
                // For Chromium browsers with a policy key, only the presence of UserAgentReduction
                // counts, whatever number it holds.
                using (var key = Registry.CurrentUser.OpenSubKey(policyKey))
                    return key?.GetValue("UserAgentReduction") != null;
            }
            // IE has no policy key, so it is checked after the Chromium branch.
            if (type == BrowserType.IE)
            {
                using (var key = Registry.CurrentUser.OpenSubKey(IEUserAgentKey))
                    return key?.GetValue("Platform") != null;
            }
            // Other browsers report unmasked.
            return false;
        }

        /// <summary>
        /// Masks the user agent (true) or removes the mask (false). Firefox family: the override
        /// pref in every profile; Chromium family: the reduced user agent policy; IE: the registry
        /// platform token.
        /// </summary>
        public static void SetUserAgentSetting(BrowserType type, bool value)
        {
            if (StaticBrowserProperties.IsFirefoxFamily(type))
            {
                foreach (var profile in EntityManager.Instance.GetBrowserByType(type).Profiles)
                    FirefoxPrefs.Write(profile.Folder, "general.useragent.override", value ? "\"" + MaskedUserAgent + "\"" : null);
                return;
            }
            // IE has no policy key, so ?? supplies its own user agent key; other browsers without
            // a key stop here.
            string policyKey = GetUserAgentPolicyKey(type) ?? (type == BrowserType.IE ? IEUserAgentKey : null);
            if (policyKey == null)
                return;
            string name = type == BrowserType.IE ? "Platform" : "UserAgentReduction";
            using (var key = Registry.CurrentUser.CreateSubKey(policyKey))
            {
                if (!value)
                    key.DeleteValue(name, false);
                else if (type == BrowserType.IE)
                    key.SetValue(name, "Windows NT 10.0; Win64; x64");
                else
                    key.SetValue(name, 2, RegistryValueKind.DWord);
            }
        }

        /// <summary>The policy key of a Chromium-family browser that reads policies, else null.</summary>
        private static string GetUserAgentPolicyKey(BrowserType type)
        {
            // Beta, Dev and Canary share Chrome's key, so masking any of the four reads back as
            // masked for all of them.
            switch (type)
            {
                case BrowserType.Chrome:
                case BrowserType.ChromeBeta:
                case BrowserType.ChromeDev:
                case BrowserType.ChromeCanary:
                    return @"Software\Policies\Google\Chrome";
                case BrowserType.Chromium:
                    return @"Software\Policies\Chromium";
                case BrowserType.EdgeChromium:
                    return @"Software\Policies\Microsoft\Edge";
                default:
                    return null;
            }
        }
    }
}

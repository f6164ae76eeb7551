/*
 * Keeps a fixed catalogue for each browser family and finds an entry by setting type. The Chromium
 * family, the Firefox family and IE each have an array of their own. Any other browser gets an
 * empty array, so Get returns null and callers treat the setting as missing.
 */
using System.Collections.Generic;
using System.Linq;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Setting.Browser
{
    /// <summary>
    /// One entry of a browser family's privacy catalogue: where the value lives, the value the
    /// program recommends and the value the browser assumes when the entry is absent.
    /// </summary>
    public class SettingDefinition
    {
        /// <summary>
        /// Keys are dotted Preferences paths that are split on '.' when read.
        /// </summary>
        private static readonly SettingDefinition[] ChromiumSettings =
        {
            new SettingDefinition(SettingType.EnablePreferenceSync, "sync.preferences", false, false),
            new SettingDefinition(SettingType.DoNotTrack, "enable_do_not_track", true, false),
            new SettingDefinition(SettingType.SearchSuggestions, "search.suggest_enabled", false, true)
        };

        /// <summary>
        /// Keys are whole pref names and are not split.
        /// </summary>
        private static readonly SettingDefinition[] FirefoxSettings =
        {
            new SettingDefinition(SettingType.DoNotTrack, "privacy.donottrackheader.enabled", true, false),
            new SettingDefinition(SettingType.Telemetry, "toolkit.telemetry.enabled", false, true),
            new SettingDefinition(SettingType.SearchSuggestions, "browser.search.suggest.enabled", false, true)
        };

        /// <summary>
        /// The key is a value name under IE's Main registry key.
        /// </summary>
        private static readonly SettingDefinition[] IESettings =
        {
            new SettingDefinition(SettingType.DoNotTrack, "DoNotTrack", true, false)
        };

        public SettingDefinition(SettingType type, string key, bool preferredValue, bool defaultValue)
        {
            Type = type;
            Key = key;
            PreferredValue = preferredValue;
            DefaultValue = defaultValue;
        }

        public SettingType Type { get; private set; }

        /// <summary>Preferences path, pref name or registry value name.</summary>
        public string Key { get; private set; }

        public bool PreferredValue { get; private set; }

        public bool DefaultValue { get; private set; }

        /// <summary>
        /// The family checks run before the IE check, and the same static arrays are returned on
        /// every call.
        /// </summary>
        public static IEnumerable<SettingDefinition> GetCatalogue(BrowserType type)
        {
            if (StaticBrowserProperties.IsChromiumFamily(type))
                return ChromiumSettings;
            if (StaticBrowserProperties.IsFirefoxFamily(type))
                return FirefoxSettings;
            return type == BrowserType.IE ? IESettings : new SettingDefinition[0];
        }

        public static SettingDefinition Get(BrowserType browserType, SettingType settingType)
        {
            // The first match wins, and each catalogue lists a type only once. Example: (Firefox,
            // Telemetry) finds the toolkit entry, while (Chrome, Telemetry) gives null.
            return GetCatalogue(browserType).FirstOrDefault(x => x.Type == settingType);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Setting
{
    /// <summary>
    /// One setting of a browser across all its profiles: it is at its preferred value only when
    /// every profile is, and setting it writes every profile.
    /// </summary>
    public class MergedBrowserSetting : SettingBase
    {
        private readonly List<BrowserSetting> _settings;

        private MergedBrowserSetting(List<BrowserSetting> settings)
            : base(settings[0].SettingType, settings[0].PreferredValue)
        {
            _settings = settings;
            BrowserType = settings[0].BrowserType;
            Update();
        }

        public BrowserType BrowserType { get; private set; }

        /// <summary>The browser's settings, one per setting type, read from every profile.</summary>
        public static List<MergedBrowserSetting> GetMergedSettings(BrowserEntity browser)
        {
            return browser.Profiles.SelectMany(x => x.Settings).GroupBy(x => x.SettingType)
                .Select(x => new MergedBrowserSetting(x.ToList())).ToList();
        }

        public override void SetValue(bool value)
        {
            foreach (var setting in _settings)
                setting.SetValue(value);
            Update();
        }

        private void Update()
        {
            CurrentValue = _settings.All(x => x.IsSetToPreferredValue) ? PreferredValue : !PreferredValue;
        }
    }
}

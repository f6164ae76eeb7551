using System.Configuration;

namespace AntiBrowserSpy.Properties
{
    /// <summary>
    /// The program's settings from App.config: the product year shown in the headers and the
    /// address that answers with the newest version number.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("2026")]
        public string Year
        {
            get { return (string)this["Year"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://localhost:60025/antibrowserspy/version.txt")]
        public string UpdateAddress
        {
            get { return (string)this["UpdateAddress"]; }
        }
    }
}

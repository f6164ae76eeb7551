using System;
using System.IO;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Setting.Global
{
    public static class GlobalSettings
    {
        /// <summary>
        /// Flash Player's administrator file mms.cfg (Windows default: System32\Macromed\Flash).
        /// </summary>
        public static string FlashConfigFile { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "Macromed", "Flash", "mms.cfg");

        /// <summary>Silverlight may run elevated-trust applications inside the browser.</summary>
        public static readonly GlobalSetting Silverlight = new GlobalSetting(SettingType.Silverlight, false);

        /// <summary>Flash Player may keep local storage (its "flash cookies").</summary>
        public static readonly GlobalSetting FlashPlayer = new GlobalSetting(SettingType.FlashPlayer, false);
    }
}

/*
 * Wraps a system-wide setting that SettingManager reads and writes by type; CurrentValue means the
 * setting is on.
 */
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Setting.Global
{
    /// <summary>A setting of the system rather than of a browser.</summary>
    public class GlobalSetting : SettingBase
    {
        public GlobalSetting(SettingType settingType, bool preferredValue)
            : base(settingType, preferredValue)
        {
            CurrentValue = SettingManager.CheckGlobalSetting(settingType, true);
        }

        public override void SetValue(bool value)
        {
            // Reads back after writing, so CurrentValue follows the stored state rather than the
            // requested one.
            SettingManager.SetGlobalSetting(SettingType, value);
            CurrentValue = SettingManager.CheckGlobalSetting(SettingType, true);
        }
    }
}

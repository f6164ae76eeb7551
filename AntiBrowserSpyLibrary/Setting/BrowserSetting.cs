/*
 * Ties a setting to one browser profile. It reads the stored state when created and again after
 * every write, both through SettingManager. Because the check always asks for true, CurrentValue
 * means the setting is on.
 */
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Setting
{
    /// <summary>A setting of one browser profile, read when it is created.</summary>
    public class BrowserSetting : SettingBase
    {
        public BrowserSetting(BrowserProfile profile, SettingType settingType, bool preferredValue)
            : base(settingType, preferredValue)
        {
            Profile = profile;
            CurrentValue = SettingManager.CheckBrowserSetting(profile, settingType, true);
        }

        public BrowserProfile Profile { get; private set; }

        public BrowserType BrowserType
        {
            get { return Profile.BrowserType; }
        }

        public override void SetValue(bool value)
        {
            // Passes false for onlyIfNotRunning, so a running browser's store is written too; the
            // read that follows makes CurrentValue show what was actually stored.
            SettingManager.SetBrowserSetting(Profile, SettingType, value, false);
            CurrentValue = SettingManager.CheckBrowserSetting(Profile, SettingType, true);
        }
    }
}

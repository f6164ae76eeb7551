using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Setting;
using AntiBrowserSpyLibrary.Utils;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    /// <summary>The library calls behind a browser's settings page.</summary>
    public class BrowserPagesTests : MachineTest
    {
        [Fact]
        public void MergedSettingIsWrongWhenOneProfileDiffersAndItsToggleSetsBoth()
        {
            var folders = CreateFirefoxProfiles("user_pref(\"privacy.donottrackheader.enabled\", true);\n", "a", "b");
            File.WriteAllText(Path.Combine(folders[1], "prefs.js"), "");
            var firefox = EntityManager.Instance.GetBrowserByType(BrowserType.Firefox);
            var doNotTrack = MergedBrowserSetting.GetMergedSettings(firefox).Single(x => x.SettingType == SettingType.DoNotTrack);
            Assert.False(doNotTrack.IsSetToPreferredValue);

            doNotTrack.ToggleCurrentValueCommand.Execute(null);

            Assert.True(doNotTrack.IsSetToPreferredValue);
            Assert.All(firefox.Profiles, x => Assert.True(SettingManager.CheckBrowserSetting(x, SettingType.DoNotTrack, true)));
        }
    }
}

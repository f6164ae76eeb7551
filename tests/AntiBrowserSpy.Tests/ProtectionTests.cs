using System.Collections.Generic;
using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Setting.Global;
using AntiBrowserSpyLibrary.Utils;
using Microsoft.Win32;
using Xunit;
using GA = AntiBrowserSpyLibrary.Setting.Global.GoogleAnalyticsWorker;

namespace AntiBrowserSpy.Tests
{
    public class ProtectionTests : MachineTest
    {
        private const string IELists = @"Software\Microsoft\Internet Explorer\Safety\PrivacIE\Lists";

        [Theory]
        [InlineData(BrowserType.Firefox, "prefs.js", "user_pref(\"privacy.trackingprotection.socialtracking.enabled\", true);")]
        [InlineData(BrowserType.Chrome, "Preferences", "\"[*.]facebook.com,*\":{\"setting\":2}")]
        public void SocialBlockIsWrittenAndRemoved(BrowserType type, string file, string block)
        {
            string path = Path.Combine(type == BrowserType.Firefox ? CreateFirefoxProfiles("", "a")[0] : CreateChromeProfile("Default", "{}"), file);
            var addon = AddonManager.SocialBlockAddons.Single(x => x.BrowserType == type);
            var raised = new List<string>();
            addon.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            addon.ToggleCurrentValueCommand.Execute(null);
            Assert.True(addon.CurrentValue);
            Assert.Contains(block, File.ReadAllText(path));

            addon.ToggleCurrentValueCommand.Execute(null);
            Assert.False(addon.CurrentValue);
            Assert.DoesNotContain(block, File.ReadAllText(path));
            Assert.Equal(new[] { "CurrentValue", "CurrentValue" }, raised);
        }

        [Fact]
        public void IESocialBlockListAppearsAndGoes()
        {
            Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Internet Explorer").Dispose();
            string folder = Path.Combine(Local, "Microsoft", "Internet Explorer", "Tracking Protection");
            var addon = AddonManager.SocialBlockAddons.Single(x => x.BrowserType == BrowserType.IE);

            addon.ToggleCurrentValueCommand.Execute(null);
            Assert.True(addon.CurrentValue);
            Assert.Contains("-d facebook.com", File.ReadAllText(Directory.GetFiles(folder, "*.tpl").Single()));
            using (var key = Registry.CurrentUser.OpenSubKey(IELists))
                Assert.Single(key.GetSubKeyNames());

            addon.ToggleCurrentValueCommand.Execute(null);
            Assert.False(addon.CurrentValue);
            Assert.Empty(Directory.GetFiles(folder));
            using (var key = Registry.CurrentUser.OpenSubKey(IELists))
                Assert.Empty(key.GetSubKeyNames());
        }

        [Fact]
        public void BlacklistedProgramIsFound()
        {
            Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Internet Explorer").Dispose();
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\x"))
                key.SetValue("DisplayName", "FBVideoDownload 2.1");
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\y"))
                key.SetValue("DisplayName", "Some Editor");

            var addon = AddonManager.SocialBlockAddons.Single(x => x.BrowserType == BrowserType.IE);
            Assert.Equal(new[] { "FBVideoDownload 2.1" }, addon.BlacklistProgramFound());
        }

        [Theory]
        [InlineData(BrowserType.Firefox)]
        [InlineData(BrowserType.Chrome)]
        public void TrackingAddonIsFoundInAProfile(BrowserType type)
        {
            string profile = type == BrowserType.Firefox ? CreateFirefoxProfiles("", "a")[0] : CreateChromeProfile("Default", "{}");
            var addon = AddonManager.TrackingAddons.Single(x => x.BrowserType == type);
            Assert.False(addon.CurrentValue);

            if (type == BrowserType.Firefox)
            {
                Directory.CreateDirectory(Path.Combine(profile, "extensions"));
                File.WriteAllText(Path.Combine(profile, "extensions", AntiBrowserSpyLibrary.Tracking.Tracking.FirefoxAddonId + ".xpi"), "");
            }
            else
            {
                Directory.CreateDirectory(Path.Combine(profile, "Extensions", AntiBrowserSpyLibrary.Tracking.Tracking.ChromiumExtensionId, "1.0"));
            }
            Assert.True(addon.CurrentValue);
        }

        [Fact]
        public void GoogleAnalyticsIsBlockedUnblockedAndRestored()
        {
            Directory.CreateDirectory(Local);
            GA.HostsFile = Path.Combine(Local, "hosts");
            const string original = "127.0.0.1 localhost\r\n# own entry";
            File.WriteAllText(GA.HostsFile, original);

            GA.GAWorker.SwitchState(GA.GAState.Disable);
            GA.GAWorker.SwitchState(GA.GAState.Disable);
            var lines = File.ReadAllLines(GA.HostsFile);
            Assert.Single(lines, "0.0.0.0 www.google-analytics.com");
            Assert.Equal(2 + 5, lines.Length);
            Assert.Equal(GA.GAState.Disable, GA.GAWorker.CurrentState);

            GA.GAWorker.SwitchState(GA.GAState.Enable);
            Assert.Equal(new[] { "127.0.0.1 localhost", "# own entry" }, File.ReadAllLines(GA.HostsFile));
            Assert.Equal(GA.GAState.Enable, GA.GAWorker.CurrentState);

            GA.GAWorker.SwitchState(GA.GAState.Default);
            Assert.Equal(original, File.ReadAllText(GA.HostsFile));
            Assert.Equal(GA.GAState.Default, GA.GAWorker.CurrentState);
        }
    }
}

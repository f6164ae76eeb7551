using System.Linq;
using AbSettings;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    public class GeneralSettingsTests : MachineTest
    {
        [Fact]
        public void ToggleGCPSButtonFlipsTheStoredSyncWarningSwitch()
        {
            var viewModel = new GeneralSettingsViewModel();

            viewModel.ToggleGCPSButton.Execute(null);
            Assert.False(G.Sk.GetValue("ShowGoogleChromePreferencesSyncWarning", true));

            viewModel.ToggleGCPSButton.Execute(null);
            Assert.True(G.Sk.GetValue("ShowGoogleChromePreferencesSyncWarning", false));
        }

        [Fact]
        public void GermanAsCurrentLanguageTranslatesAndIsStored()
        {
            var viewModel = new GeneralSettingsViewModel();
            try
            {
                viewModel.CurrentLanguage = viewModel.LanguageList.Single(x => x.Code == "de");

                Assert.Equal("Abbrechen", G.Language.GetEntry("Cancel"));
                Assert.Equal("de", G.Sk.GetEntry("Language").Value);
            }
            finally
            {
                G.Language = viewModel.LanguageList.Single(x => x.Code == "en");
            }
        }

        [Fact]
        public void TurningTheBrowserMaskOffStoresItAndRemovesTheMask()
        {
            CreateFirefoxProfiles("user_pref(\"general.useragent.override\", \"masked\");\n", "default");
            G.Sk.SetEntry("BrowserMaskEnabled", true);
            var viewModel = new TabBrowserMaskViewModel(null);

            viewModel.ToggleCurrentValueCommand.Execute(null);

            Assert.False(G.Sk.GetValue("BrowserMaskEnabled", true));
            Assert.False(SettingManager.CheckUserAgentSetting(BrowserType.Firefox));
        }
    }
}

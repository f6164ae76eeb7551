/*
 * Checks two program behaviours. One test gives two Chrome profiles preference sync, runs the
 * sync-warning dialog's deactivate command, and expects sync off in every Chrome profile. The
 * other finds the solution folder, gathers every language key used in the AntiBrowserSpy project's
 * C# and XAML sources, and requires each key in both language files.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    public class StartTests : MachineTest
    {
        [Fact]
        public void DeactivatingSyncTurnsItOffInEveryChromeProfile()
        {
            // Two profiles make the check cover more than the default one.
            CreateChromeProfile("Default", "{\"sync\":{\"preferences\":true}}");
            CreateChromeProfile("Profile 1", "{\"sync\":{\"preferences\":true}}");
            var viewModel = new GoogleChromeSyncWarningDialogViewModel();

            viewModel.DeactivateButton.Execute(null);

            Assert.True(viewModel.DialogResult);
            Assert.All(EntityManager.Instance.GetBrowserByType(BrowserType.Chrome).Profiles,
                x => Assert.True(SettingManager.CheckBrowserSetting(x, SettingType.EnablePreferenceSync, false)));
        }

        [Fact]
        public void LanguageFilesHoldEveryKeyTheProgramUses()
        {
            // Climbs parent folders from the test output folder until one holds the solution file.
            string root = Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).FullName;
            while (!File.Exists(Path.Combine(root, "AntiBrowserSpy.sln")))
                root = Directory.GetParent(root).FullName;
            string source = Path.Combine(root, "AntiBrowserSpy");
            // Group 1 of each pattern is the key: Language.GetEntry("Close", x) and {Binding
            // [Close], Source={StaticResource L}} both yield Close.
            var patterns = new[]
            {
                new Regex("Language\\.GetEntry\\(\"([^\"]+)\"\\s*[,)]"),
                new Regex("new Binding\\(\"([^\"]+)\"\\)\\s*\\{\\s*Source = (?:C\\.L|LanguageStrings\\.Instance)"),
                new Regex("\\{Binding \\[([^\\]]+)\\], Source=\\{StaticResource L\\}")
            };
            var keys = Directory.GetFiles(source, "*.*", SearchOption.AllDirectories)
                .Where(x => x.EndsWith(".cs") || x.EndsWith(".xaml"))
                .SelectMany(x => patterns.SelectMany(p => p.Matches(File.ReadAllText(x)).Cast<Match>()))
                .Select(x => x.Groups[1].Value).Distinct().ToList();
            Assert.NotEmpty(keys);

            foreach (string language in new[] { "en.lang", "de.lang" })
            {
                // A line such as "Close = Schließen" defines the key Close, and lines without '='
                // are skipped.
                var defined = File.ReadAllLines(Path.Combine(root, "AntiBrowserSpyLibrary", "Languages", language))
                    .Where(x => x.Contains("=")).Select(x => x.Substring(0, x.IndexOf('=')).Trim());
                // Except leaves the used keys this file lacks, so a failure names them.
                Assert.Empty(keys.Except(defined));
            }
        }
    }
}

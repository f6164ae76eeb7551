/*
 * Tests backup creation and restore on a prepared machine. Each test writes known Firefox and
 * Chrome profile files, backs them up, overwrites them with "changed" and checks what a restore
 * brings back. The tests cover password checks, restoring one browser from a full backup,
 * restoring a single-browser backup, reading the version-1 description and the thirty-day age
 * rule. Files go under the fixture root, and Dispose removes the shared backup file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AbSettings;
using AntiBrowserSpyLibrary.Backup;
using AntiBrowserSpyLibrary.Backup.BBU;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using Ionic.Zip;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    public class BackupTests : MachineTest
    {
        /// <summary>
        /// Content of Firefox's prefs.js before the backup; restores are compared against it
        /// exactly.
        /// </summary>
        private const string Prefs = "user_pref(\"toolkit.telemetry.enabled\", false);\n";
        /// <summary>
        /// Chrome Preferences content holding the sync.preferences entry from the Chromium
        /// catalogue.
        /// </summary>
        private const string Preferences = "{\"sync\":{\"preferences\":false}}";

        /// <summary>
        /// Shared backup path, removed again in Dispose.
        /// </summary>
        private readonly string _file = Path.Combine(MachineFixture.Root, "backup.bbu");

        /// <summary>Backs up a Firefox profile "a" and Chrome's "Default", then changes both files.</summary>
        private string[] CreateChangedBackup(string password, params BrowserType[] types)
        {
            // Both files are created whichever types are backed up, so a test can check that an
            // unselected browser stays untouched.
            string firefox = Path.Combine(CreateFirefoxProfiles(Prefs, "a")[0], "prefs.js");
            string chrome = Path.Combine(CreateChromeProfile("Default", Preferences), "Preferences");
            var browsers = new List<BrowserEntity>();
            foreach (var type in types)
                browsers.Add(EntityManager.Instance.GetBrowserByType(type));

            // Overwriting after the backup means a later match with the original content proves
            // that a restore took place.
            Assert.True(BackupManager.CreateFullBackup(browsers, _file, password));
            File.WriteAllText(firefox, "changed");
            File.WriteAllText(chrome, "changed");
            // The order is Firefox prefs.js first, Chrome Preferences second.
            return new[] { firefox, chrome };
        }

        [Fact]
        public void FullBackupNeedsItsPassword()
        {
            CreateChangedBackup("secret", BrowserType.Firefox, BrowserType.Chrome);

            Assert.True(BackupHelper.IsFileFullBackup(_file, "secret"));
            // Assert.Throws needs exactly the Exception type, and each message is compared with
            // the manager's fixed text.
            Assert.Equal(BackupManager.PasswordRequiredString, Assert.Throws<Exception>(() => BackupHelper.IsFileFullBackup(_file, null)).Message);
            Assert.Equal(BackupManager.InvalidPasswordString, Assert.Throws<Exception>(() => BackupHelper.IsFileFullBackup(_file, "wrong")).Message);
        }

        [Fact]
        public void FullBackupRestoresOnlyTheChosenBrowser()
        {
            var files = CreateChangedBackup("secret", BrowserType.Firefox, BrowserType.Chrome);
            // After the backup, a LastBackupDate entry must hold a date.
            Assert.NotNull(G.Sk.GetEntry("LastBackupDate").DateValue);

            // The steps follow the order a restore needs: detect a full backup, unzip it, read the
            // description, then restore.
            var backup = new BackupFile { FileName = _file, Password = "secret" };
            backup.IsFullBackup = BackupHelper.IsFileFullBackup(backup.FileName, backup.Password);
            backup.UnzipFolder = BackupManager.SaveAllTempDirectoryPath;
            BackupManager.UnzipBBUFile(backup.FileName, backup.UnzipFolder, backup.Password);
            // A full backup carries no version-1 description, so only the V2 reader is used.
            Assert.Null(Repacker.GetBrowserObject(backup.UnzipFolder));
            backup.FullBrowserObjectV2 = Repacker.GetBrowserObjectV2(backup.UnzipFolder);
            backup.Version = 2;
            // Only Firefox is chosen, so Chrome's file must still read "changed" afterwards.
            BackupManager.RestoreFullBackup(backup, new List<BrowserType> { BrowserType.Firefox });
            BackupManager.DeleteDirectoryOrFile(backup.UnzipFolder);

            Assert.True(backup.IsFullBackup);
            Assert.False(string.IsNullOrWhiteSpace(backup.FullBrowserObjectV2.BrowserName));
            Assert.Equal(Prefs, File.ReadAllText(files[0]));
            Assert.Equal("changed", File.ReadAllText(files[1]));
            // The unzip folder must be gone after cleanup.
            Assert.False(Directory.Exists(backup.UnzipFolder));
        }

        [Fact]
        public void SingleBackupIsReadAndRestored()
        {
            // A single-browser backup holds what a full backup keeps in the browser's folder.
            var files = CreateChangedBackup(null, BrowserType.Firefox);
            string full = Path.Combine(MachineFixture.Root, "full");
            BackupManager.UnzipBBUFile(_file, full, null);
            string single = Path.Combine(MachineFixture.Root, "single.bbu");
            using (var zip = new ZipFile())
            {
                // AddDirectory puts the folder's contents at the zip root, which is the shape of a
                // single-browser backup.
                zip.AddDirectory(Path.Combine(full, "Mozilla Firefox"));
                zip.Save(single);
            }

            var backup = new BackupFile { FileName = single };
            // Without a password, this unencrypted file is reported as not full and throws
            // nothing.
            Assert.False(BackupHelper.IsFileFullBackup(single, null));
            BackupManager.UnzipBBUFile(backup.FileName, backup.UnzipFolder, null);
            var description = Repacker.GetBrowserObjectV2(backup.UnzipFolder);
            // The browser type comes from the name stored in the description.
            var type = BackupManager.GetBrowserType(description.BrowserName);

            Assert.Equal(BrowserType.Firefox, type);
            // 2 is the description version.
            Assert.True(BackupManager.RestoreSingleBackup(type, backup.UnzipFolder, 2));
            Assert.Equal(Prefs, File.ReadAllText(files[0]));
            BackupManager.DeleteDirectoryOrFile(backup.UnzipFolder);
            BackupManager.DeleteDirectoryOrFile(full);
        }

        [Fact]
        public void VersionOneDescriptionIsRead()
        {
            string folder = Path.Combine(MachineFixture.Root, "v1");
            Directory.CreateDirectory(folder);
            // Field names are lower case, as the version-1 reader expects; createdDate stays text
            // and is not parsed.
            File.WriteAllText(Path.Combine(folder, "BrowserObject.xml"),
                "<BrowserObject><browsername>Google Chrome</browsername><browserVersion>120.0</browserVersion><createdDate>01.02.2015</createdDate></BrowserObject>");

            var description = Repacker.GetBrowserObject(folder);

            Assert.Equal("Google Chrome", description.browsername);
            Assert.Equal("120.0", description.browserVersion);
            Assert.Equal("01.02.2015", description.createdDate);
            Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData(31, true)]
        [InlineData(29, false)]
        public void BackupOlderThanThirtyDaysIsTooOld(int days, bool tooOld)
        {
            Assert.Equal(tooOld, BackupManager.IsBackupTooOld(DateTime.Now.AddDays(-days)));
        }

        public override void Dispose()
        {
            // Removed before the base class runs its own cleanup.
            BackupManager.DeleteDirectoryOrFile(_file);
            base.Dispose();
        }
    }
}

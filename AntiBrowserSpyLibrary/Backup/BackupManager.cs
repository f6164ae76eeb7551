using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using AbSettings;
using AntiBrowserSpyLibrary.Backup.BBU;
using AntiBrowserSpyLibrary.Backup.Model;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using Ionic.Zip;
using Microsoft.Win32;

namespace AntiBrowserSpyLibrary.Backup
{
    /// <summary>
    /// Makes and restores .bbu backups: a zip (AES when a password is given) with a description at
    /// its top and, per browser, a folder named after the browser holding its own description, one
    /// folder per profile with the files that carry its settings, and for IE its exported values.
    /// </summary>
    public static class BackupManager
    {
        public const string InvalidPasswordString = "Invalid password";
        public const string PasswordRequiredString = "Password required";

        private const string FullBackupName = "Full Backup";
        private const string IEMainKey = @"Software\Microsoft\Internet Explorer\Main";
        private const string IEValuesFile = "InternetExplorerMain.txt";

        /// <summary>The folder a full backup is unpacked into.</summary>
        public static string SaveAllTempDirectoryPath
        {
            get { return Path.Combine(Path.GetTempPath(), "AntiBrowserSpy", "SaveAll"); }
        }

        /// <summary>Writes a full backup of the given browsers; false (and a log line) on failure.</summary>
        public static bool CreateFullBackup(List<BrowserEntity> browsers, string file, string password)
        {
            try
            {
                using (var zip = new ZipFile())
                {
                    if (!string.IsNullOrEmpty(password))
                    {
                        zip.Password = password;
                        zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                    }
                    AddDescription(zip, "", FullBackupName, G.S.AppVersion);
                    foreach (var browser in browsers)
                    {
                        AddBrowser(zip, browser);
                    }
                    zip.Save(file);
                }
                G.Sk.SetEntry("LastBackupDate", DateTime.Now);
                return true;
            }
            catch (Exception ex)
            {
                G.log(ex);
                return false;
            }
        }

        /// <summary>A full backup of the given browsers, or of every installed one when null.</summary>
        public static bool SaveFullBackup(string file, string password, List<BrowserEntity> browsers)
        {
            return CreateFullBackup(browsers ?? EntityManager.Instance.BackupBrowserCollection.ToList(), file, password);
        }

        /// <summary>Unpacks the file into the folder, replacing what the folder held.</summary>
        public static void UnzipBBUFile(string file, string targetFolder, string password)
        {
            DeleteDirectoryOrFile(targetFolder);
            using (var zip = ZipFile.Read(file))
            {
                zip.Password = password;
                zip.ExtractAll(targetFolder, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>Restores the chosen browsers that the unpacked full backup holds.</summary>
        public static void RestoreFullBackup(BackupFile file, List<BrowserType> browsers)
        {
            foreach (var type in browsers)
            {
                string folder = Path.Combine(file.UnzipFolder, StaticBrowserProperties.GetBrowserName(type));
                if (Directory.Exists(folder))
                    RestoreSingleBackup(type, folder, file.Version);
            }
        }

        /// <summary>
        /// Writes the browser's files from an unpacked backup folder (described in the given format
        /// version) back into the current profiles of the same name. False when the folder holds no
        /// such description or nothing matched.
        /// </summary>
        public static bool RestoreSingleBackup(BrowserType type, string folder, int version)
        {
            if ((version == 1 ? (object)Repacker.GetBrowserObject(folder) : Repacker.GetBrowserObjectV2(folder)) == null)
                return false;

            if (type == BrowserType.IE)
            {
                string values = Path.Combine(folder, IEValuesFile);
                if (!File.Exists(values))
                    return false;
                ImportIEValues(values);
                return true;
            }

            bool restored = false;
            foreach (var profile in EntityManager.Instance.GetBrowserByType(type).Profiles)
            {
                string source = Path.Combine(folder, profile.Name);
                if (!Directory.Exists(source))
                    continue;
                foreach (string settingsFile in Directory.GetFiles(source))
                {
                    File.Copy(settingsFile, Path.Combine(profile.Folder, Path.GetFileName(settingsFile)), true);
                }
                restored = true;
            }
            return restored;
        }

        /// <summary>The browser a stored name (display name or type name) stands for, else Others.</summary>
        public static BrowserType GetBrowserType(string browserName)
        {
            return StaticBrowserProperties.AllBrowserTypes
                .Where(x => string.Equals(StaticBrowserProperties.GetBrowserName(x), browserName, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(x.ToString(), browserName, StringComparison.OrdinalIgnoreCase))
                .DefaultIfEmpty(BrowserType.Others).First();
        }

        /// <summary>Deletes the folder (with its content) or file; nothing when it does not exist.</summary>
        public static void DeleteDirectoryOrFile(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            else if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>True when the date lies more than 30 days back.</summary>
        public static bool IsBackupTooOld(DateTime lastBackup)
        {
            return lastBackup < DateTime.Now.AddDays(-30);
        }

        private static void AddBrowser(ZipFile zip, BrowserEntity browser)
        {
            string folder = browser.Name;
            string executable = StaticBrowserProperties.GetBrowserExecutable(browser.BrowserType);
            AddDescription(zip, folder + "/", browser.Name, File.Exists(executable) ? FileVersionInfo.GetVersionInfo(executable).ProductVersion : "");

            if (browser.BrowserType == BrowserType.IE)
            {
                zip.AddEntry(folder + "/" + IEValuesFile, ExportIEValues(), Encoding.UTF8);
                return;
            }

            string[] settingsFiles = StaticBrowserProperties.IsFirefoxFamily(browser.BrowserType) ? new[] { "prefs.js", "user.js" }
                : StaticBrowserProperties.IsChromiumFamily(browser.BrowserType) ? new[] { "Preferences" } : new string[0];
            foreach (var profile in browser.Profiles)
            {
                foreach (string settingsFile in settingsFiles.Select(x => Path.Combine(profile.Folder, x)).Where(File.Exists))
                {
                    zip.AddFile(settingsFile, folder + "/" + profile.Name);
                }
            }
        }

        private static void AddDescription(ZipFile zip, string folder, string name, string version)
        {
            var description = new BrowserObjectV2 { BrowserName = name, BrowserVersion = version, Created = DateTime.Now.ToString() };
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(typeof(BrowserObjectV2)).Serialize(stream, description);
                zip.AddEntry(folder + Repacker.DescriptionFileV2, stream.ToArray());
            }
        }

        /// <summary>One line per value of IE's Main key: name, kind and the data in Base64.</summary>
        private static string ExportIEValues()
        {
            var lines = new StringBuilder();
            using (var key = Registry.CurrentUser.OpenSubKey(IEMainKey))
            {
                foreach (string name in key?.GetValueNames() ?? new string[0])
                {
                    var kind = key.GetValueKind(name);
                    object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    byte[] data = kind == RegistryValueKind.Binary ? (byte[])value
                        : Encoding.UTF8.GetBytes(kind == RegistryValueKind.MultiString ? string.Join("\0", (string[])value) : Convert.ToString(value, CultureInfo.InvariantCulture));
                    lines.Append(name + "\t" + kind + "\t" + Convert.ToBase64String(data) + "\n");
                }
            }
            return lines.ToString();
        }

        private static void ImportIEValues(string file)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(IEMainKey))
            {
                foreach (string[] parts in File.ReadAllLines(file).Select(x => x.Split('\t')))
                {
                    var kind = (RegistryValueKind)Enum.Parse(typeof(RegistryValueKind), parts[1]);
                    byte[] data = Convert.FromBase64String(parts[2]);
                    string text = Encoding.UTF8.GetString(data);
                    object value = kind == RegistryValueKind.Binary ? data
                        : kind == RegistryValueKind.MultiString ? text.Split('\0')
                        : kind == RegistryValueKind.DWord ? int.Parse(text, CultureInfo.InvariantCulture)
                        : kind == RegistryValueKind.QWord ? long.Parse(text, CultureInfo.InvariantCulture)
                        : (object)text;
                    key.SetValue(parts[0], value, kind);
                }
            }
        }
    }
}

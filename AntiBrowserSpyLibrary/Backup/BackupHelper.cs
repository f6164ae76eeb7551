using System;
using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Backup.BBU;
using Ionic.Zip;

namespace AntiBrowserSpyLibrary.Backup
{
    public static class BackupHelper
    {
        /// <summary>
        /// True when the .bbu file is a full backup (it holds a description inside a browser
        /// folder). Checks the password on the way: throws with BackupManager.PasswordRequiredString
        /// or InvalidPasswordString, and an IOException when the file is locked.
        /// </summary>
        public static bool IsFileFullBackup(string file, string password)
        {
            using (var stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var zip = ZipFile.Read(stream))
            {
                var entry = zip.Entries.First(x => !x.IsDirectory);
                if (entry.UsesEncryption && string.IsNullOrEmpty(password))
                    throw new Exception(BackupManager.PasswordRequiredString);
                try
                {
                    entry.ExtractWithPassword(Stream.Null, password);
                }
                catch (BadPasswordException)
                {
                    throw new Exception(BackupManager.InvalidPasswordString);
                }
                return zip.EntryFileNames.Any(x =>
                    x.EndsWith("/" + Repacker.DescriptionFileV2) || x.EndsWith("/" + Repacker.DescriptionFileV1));
            }
        }
    }
}

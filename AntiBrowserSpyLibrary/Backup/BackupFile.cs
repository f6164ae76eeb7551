using System;
using System.Collections.Generic;
using System.IO;
using AntiBrowserSpyLibrary.Backup.Model;

namespace AntiBrowserSpyLibrary.Backup
{
    /// <summary>A .bbu file being restored: its password, kind, unpack folder and descriptions.</summary>
    public class BackupFile
    {
        public string FileName { get; set; }

        public string Password { get; set; }

        public bool IsFullBackup { get; set; }

        /// <summary>Where the file is unpacked; a fresh temporary folder unless set.</summary>
        public string UnzipFolder { get; set; } = Path.Combine(Path.GetTempPath(), "AntiBrowserSpy", Guid.NewGuid().ToString("N"));

        /// <summary>The description format: 1 or 2.</summary>
        public int Version { get; set; }

        public BrowserObject FullBrowserObject { get; set; }

        public BrowserObjectV2 FullBrowserObjectV2 { get; set; }

        public List<BrowserObject> BrowserObjects { get; } = new List<BrowserObject>();

        public List<BrowserObjectV2> BrowserObjectsV2 { get; } = new List<BrowserObjectV2>();
    }
}

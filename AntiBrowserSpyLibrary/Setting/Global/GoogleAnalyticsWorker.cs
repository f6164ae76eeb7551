using System;
using System.IO;
using System.Linq;

namespace AntiBrowserSpyLibrary.Setting.Global
{
    /// <summary>
    /// Blocks Google Analytics for the whole machine through the hosts file. The hosts file as it
    /// was before the first change is kept beside it until it is restored.
    /// </summary>
    public class GoogleAnalyticsWorker
    {
        public enum GAState
        {
            Enable,
            Disable,
            Default
        }

        private static readonly string[] BlockLines =
        {
            "0.0.0.0 google-analytics.com",
            "0.0.0.0 www.google-analytics.com",
            "0.0.0.0 ssl.google-analytics.com",
            "0.0.0.0 analytics.google.com",
            "0.0.0.0 www.googletagmanager.com"
        };

        public static readonly GoogleAnalyticsWorker GAWorker = new GoogleAnalyticsWorker();

        private GoogleAnalyticsWorker()
        {
        }

        /// <summary>The hosts file (Windows default: System32\drivers\etc\hosts).</summary>
        public static string HostsFile { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers", "etc", "hosts");

        private static string BackupFile
        {
            get { return HostsFile + ".AntiBrowserSpy.bak"; }
        }

        /// <summary>
        /// Disable while the hosts file blocks Google Analytics, Enable after another change, else
        /// Default.
        /// </summary>
        public GAState CurrentState
        {
            get
            {
                if (File.ReadAllLines(HostsFile).Any(x => BlockLines.Contains(x.Trim())))
                    return GAState.Disable;
                return File.Exists(BackupFile) ? GAState.Enable : GAState.Default;
            }
        }

        /// <summary>
        /// Disable adds the block lines, Enable removes them (other lines stay), Default puts the
        /// saved hosts file back.
        /// </summary>
        public void SwitchState(GAState state)
        {
            if (state == GAState.Default)
            {
                if (File.Exists(BackupFile))
                {
                    File.Copy(BackupFile, HostsFile, true);
                    File.Delete(BackupFile);
                }
                return;
            }
            if (!File.Exists(BackupFile))
                File.Copy(HostsFile, BackupFile);
            var lines = File.ReadAllLines(HostsFile).Where(x => !BlockLines.Contains(x.Trim())).ToList();
            if (state == GAState.Disable)
                lines.AddRange(BlockLines);
            File.WriteAllLines(HostsFile, lines);
        }
    }
}

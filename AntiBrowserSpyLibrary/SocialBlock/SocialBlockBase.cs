using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.SocialBlock.SocialBlockBlacklist;
using AntiBrowserSpyLibrary.Utils;
using Microsoft.Win32;

namespace AntiBrowserSpyLibrary.SocialBlock
{
    /// <summary>Keeps the social networks from following the user through one browser.</summary>
    public abstract class SocialBlockBase : AddonBase
    {
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>The social networks whose embedded buttons and trackers are blocked.</summary>
        protected static readonly string[] SocialDomains =
        {
            "facebook.com", "facebook.net", "twitter.com", "linkedin.com", "pinterest.com"
        };

        protected SocialBlockBase(BrowserType browserType)
            : base(browserType)
        {
            ToggleCurrentValueCommand = new RelayCommand(x =>
            {
                SetValue(!CurrentValue);
                Refresh();
            });
        }

        public ICommand ToggleCurrentValueCommand { get; private set; }

        /// <summary>
        /// The installed programs (DisplayName of an Uninstall entry of either hive) that the block
        /// is known to break.
        /// </summary>
        public List<string> BlacklistProgramFound()
        {
            var found = new List<string>();
            foreach (var hive in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                using (var uninstall = hive.OpenSubKey(UninstallKey))
                {
                    foreach (string name in uninstall?.GetSubKeyNames() ?? new string[0])
                    {
                        using (var entry = uninstall.OpenSubKey(name))
                        {
                            var displayName = entry?.GetValue("DisplayName") as string;
                            if (displayName != null
                                && BlacklistPrograms.Names.Any(x => displayName.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0))
                                found.Add(displayName);
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>Writes the block into the browser's configuration (true) or removes it.</summary>
        protected abstract void SetValue(bool value);
    }
}

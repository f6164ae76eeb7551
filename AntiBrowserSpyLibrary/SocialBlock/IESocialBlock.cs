/*
 * Writes a Tracking Protection List file that names the social domains and registers it for the
 * current user. The file and the registry key share ListId. The block counts as active only while
 * both of them exist.
 */
using System;
using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Utils;
using Microsoft.Win32;

namespace AntiBrowserSpyLibrary.SocialBlock
{
    /// <summary>
    /// Internet Explorer: a Tracking Protection List that blocks the social networks' domains,
    /// registered under PrivacIE\Lists.
    /// </summary>
    public class IESocialBlock : SocialBlockBase
    {
        /// <summary>
        /// A fixed id, used both as the registry key name and as the file name.
        /// </summary>
        private const string ListId = "{3F2A8C51-6D0B-4E7A-9C15-B8E4D27F0A63}";
        private const string ListKey = @"Software\Microsoft\Internet Explorer\Safety\PrivacIE\Lists\" + ListId;

        public IESocialBlock()
            : base(BrowserType.IE)
        {
        }

        /// <summary>
        /// A path under the user's local application data folder.
        /// </summary>
        private static string ListFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Microsoft", "Internet Explorer", "Tracking Protection", ListId + ".tpl");
            }
        }

        protected override bool IsActive()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(ListKey))
                return key != null && File.Exists(ListFile);
        }

        protected override void SetValue(bool value)
        {
            string file = ListFile;
            if (!value)
            {
                // The file goes first, then the key; false tells DeleteSubKeyTree that a missing
                // key is not an error.
                File.Delete(file);
                Registry.CurrentUser.DeleteSubKeyTree(ListKey, false);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Two header lines, then one "-d" line per social domain; each call replaces the whole
            // file.
            File.WriteAllLines(file, new[] { "msFilterList", ": Expires=30" }.Concat(SocialDomains.Select(x => "-d " + x)));
            using (var key = Registry.CurrentUser.CreateSubKey(ListKey))
            {
                key.SetValue("Name", "Social Block");
                // The list is referenced through its local file URI.
                key.SetValue("Url", new Uri(file).AbsoluteUri);
                key.SetValue("FileName", ListId);
                key.SetValue("Enabled", 1, RegistryValueKind.DWord);
            }
        }
    }
}

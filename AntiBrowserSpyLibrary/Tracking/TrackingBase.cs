using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Tracking
{
    /// <summary>
    /// The tracking add-on of one browser: active while a profile holds it (Firefox family: the
    /// add-on's .xpi in "extensions"; Chromium family: its folder in "Extensions").
    /// </summary>
    public class TrackingBase : AddonBase
    {
        public TrackingBase(BrowserType browserType)
            : base(browserType)
        {
        }

        protected override bool IsActive()
        {
            bool firefox = StaticBrowserProperties.IsFirefoxFamily(BrowserType);
            return EntityManager.Instance.GetBrowserByType(BrowserType).Profiles.Any(x => firefox
                ? File.Exists(Path.Combine(x.Folder, "extensions", Tracking.FirefoxAddonId + ".xpi"))
                : Directory.Exists(Path.Combine(x.Folder, "Extensions", Tracking.ChromiumExtensionId)));
        }
    }
}

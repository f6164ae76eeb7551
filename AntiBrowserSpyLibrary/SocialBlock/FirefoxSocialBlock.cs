/*
 * Switches Firefox's social tracking protection pref on or off in every profile of the browser.
 */
using System.Linq;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Setting.Browser;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.SocialBlock
{
    /// <summary>Firefox family: the browser's own social-tracking protection, in every profile.</summary>
    public class FirefoxSocialBlock : SocialBlockBase
    {
        private const string Pref = "privacy.trackingprotection.socialtracking.enabled";

        public FirefoxSocialBlock(BrowserType browserType)
            : base(browserType)
        {
        }

        protected override bool IsActive()
        {
            // Active when any profile has the pref set to exactly "true".
            return EntityManager.Instance.GetBrowserByType(BrowserType).Profiles.Any(x => FirefoxPrefs.Read(x.Folder, Pref) == "true");
        }

        protected override void SetValue(bool value)
        {
            foreach (var profile in EntityManager.Instance.GetBrowserByType(BrowserType).Profiles)
                FirefoxPrefs.Write(profile.Folder, Pref, value ? "true" : null);
        }
    }
}

/*
 * Blocks the social networks' cookies in every profile of a Chromium-family browser, with one
 * cookie exception per domain in Preferences. IsActive reads the same paths that SetValue writes,
 * so both rely on GetPath building them the same way.
 */
using System.Linq;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Setting.Browser;
using AntiBrowserSpyLibrary.Utils;
using Newtonsoft.Json.Linq;

namespace AntiBrowserSpyLibrary.SocialBlock
{
    /// <summary>
    /// Chromium family: cookies of the social networks' domains are blocked (content settings
    /// exceptions in Preferences), in every profile.
    /// </summary>
    public class ChromiumSocialBlock : SocialBlockBase
    {
        /// <summary>
        /// Content setting value written under "setting" for each domain.
        /// </summary>
        private const int Block = 2;

        public ChromiumSocialBlock(BrowserType browserType)
            : base(browserType)
        {
        }

        protected override bool IsActive()
        {
            // True when at least one profile has every domain set to Block; a missing entry casts
            // to null and fails the test.
            return EntityManager.Instance.GetBrowserByType(BrowserType).Profiles
                .Any(x => SocialDomains.All(d => (int?)ChromiumPreferences.Read(x.Folder, GetPath(d, "setting")) == Block));
        }

        protected override void SetValue(bool value)
        {
            foreach (var profile in EntityManager.Instance.GetBrowserByType(BrowserType).Profiles)
            {
                foreach (string domain in SocialDomains)
                    ChromiumPreferences.Write(profile.Folder, value ? new JObject { ["setting"] = Block } : null, GetPath(domain));
            }
        }

        private static string[] GetPath(string domain, params string[] more)
        {
            // Example: "example.com" with "setting" gives profile, content_settings, exceptions,
            // cookies, "[*.]example.com,*", setting; the pattern covers the domain and its
            // subdomains.
            return new[] { "profile", "content_settings", "exceptions", "cookies", "[*.]" + domain + ",*" }.Concat(more).ToArray();
        }
    }
}

using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Tracking
{
    /// <summary>
    /// The tracking add-on the program recommends (a public tracker blocker): where each browser
    /// keeps it and where the user installs and removes it.
    /// </summary>
    public static class Tracking
    {
        public const string ChromiumExtensionId = "pkehgijcmpdhfbdbbnkijodmdjhbjlgp";
        public const string FirefoxAddonId = "jid1-MnnxcxisBPnSXQ@jetpack";

        /// <summary>The browsers that can install the add-on.</summary>
        public static readonly BrowserType[] BrowserTypes =
        {
            BrowserType.Firefox, BrowserType.Telekom, BrowserType.Chrome, BrowserType.Chromium, BrowserType.Opera
        };

        /// <summary>The add-on's store page, in German when asked, else in English.</summary>
        public static string GetTrackingUrlForBrowserType(BrowserType type, bool german)
        {
            if (StaticBrowserProperties.IsFirefoxFamily(type))
                return "https://addons.mozilla.org/" + (german ? "de" : "en-US") + "/firefox/addon/privacy-badger17/";
            return "https://chromewebstore.google.com/detail/" + ChromiumExtensionId + "?hl=" + (german ? "de" : "en");
        }

        /// <summary>The browser's own add-on manager page.</summary>
        public static string GetRemovalUrlForBrowserType(BrowserType type)
        {
            if (StaticBrowserProperties.IsFirefoxFamily(type))
                return "about:addons";
            return type == BrowserType.Opera ? "opera://extensions" : "chrome://extensions";
        }
    }
}

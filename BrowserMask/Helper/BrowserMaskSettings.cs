using AbSettings;

namespace BrowserMask.Helper
{
    /// <summary>
    /// The agent's switches, kept in the program's settings store; AntiBrowserSpy turns
    /// BrowserMaskEnabled too.
    /// </summary>
    public static class BrowserMaskSettings
    {
        public static bool BrowserMaskEnabled
        {
            get { return G.Sk.GetValue("BrowserMaskEnabled", false); }
            set { G.Sk.SetEntry("BrowserMaskEnabled", value); }
        }

        public static bool BrowserCheckEnabled
        {
            get { return G.Sk.GetValue("BrowserCheckEnabled", true); }
            set { G.Sk.SetEntry("BrowserCheckEnabled", value); }
        }

        /// <summary>Restore changed settings at once instead of asking in a notification.</summary>
        public static bool BrowserCheckOptimizeAutomatically
        {
            get { return G.Sk.GetValue("BrowserCheckOptimizeAutomatically", false); }
            set { G.Sk.SetEntry("BrowserCheckOptimizeAutomatically", value); }
        }

        public static bool ShowOptimizedNotification
        {
            get { return G.Sk.GetValue("ShowOptimizedNotification", true); }
            set { G.Sk.SetEntry("ShowOptimizedNotification", value); }
        }
    }
}

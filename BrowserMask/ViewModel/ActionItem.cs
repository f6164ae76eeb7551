using System.Windows.Controls;
using AntiBrowserSpyLibrary.Utils;

namespace BrowserMask.ViewModel
{
    /// <summary>One entry of the browser-mask log: the browser, the stamped text and its icon.</summary>
    public class ActionItem
    {
        public ActionItem(BrowserType browserType, string text, UserControl icon)
        {
            BrowserType = browserType;
            Text = text;
            Icon = icon;
        }

        public BrowserType BrowserType { get; private set; }

        public string Text { get; private set; }

        /// <summary>The browser's icon, null for a browser without one.</summary>
        public UserControl Icon { get; private set; }
    }
}

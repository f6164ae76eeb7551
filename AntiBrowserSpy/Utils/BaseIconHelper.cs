using System.Windows.Media;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyResources.Controls.Icons;

namespace AntiBrowserSpy.Utils
{
    public static class BaseIconHelper
    {
        /// <summary>
        /// A new icon control for the browser on every call, because a control can have only one
        /// parent. Without colours it is drawn black, and white under the mouse.
        /// </summary>
        public static IconBase GetBaseIcon(BrowserType type, Brush color = null, Brush mouseOverColor = null)
        {
            IconBase icon;
            switch (type)
            {
                case BrowserType.Firefox: icon = new Firefox(); break;
                case BrowserType.IE: icon = new IE(); break;
                case BrowserType.Edge: icon = new Edge(); break;
                case BrowserType.EdgeChromium: icon = new EdgeChromium(); break;
                case BrowserType.Opera: icon = new Opera(); break;
                case BrowserType.Safari: icon = new Safari(); break;
                case BrowserType.Telekom: icon = new Telekom(); break;
                default: icon = new Chrome(); break;
            }
            icon.Color = color ?? Brushes.Black;
            icon.MouseOverColor = mouseOverColor ?? Brushes.White;
            return icon;
        }
    }
}

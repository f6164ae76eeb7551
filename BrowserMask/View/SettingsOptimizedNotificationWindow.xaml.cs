/*
 * Code-behind that only loads the window's XAML layout.
 */
using System.Windows;

namespace BrowserMask.View
{
    public partial class SettingsOptimizedNotificationWindow : Window
    {
        public SettingsOptimizedNotificationWindow()
        {
            InitializeComponent();
        }
    }
}

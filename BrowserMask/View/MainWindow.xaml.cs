/*
 * Code-behind that only loads the window's XAML layout.
 */
using System.Windows;

namespace BrowserMask.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}

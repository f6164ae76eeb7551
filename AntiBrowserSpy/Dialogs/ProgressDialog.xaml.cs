using System.Windows;
using AntiBrowserSpy.View;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// A busy indicator, shown without blocking. Owned by the main window, or centred on the screen
    /// before the main window exists.
    /// </summary>
    public partial class ProgressDialog
    {
        public ProgressDialog(bool ownedByMainWindow)
        {
            if (ownedByMainWindow)
                Owner = MainWindow.Handle;
            else
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
        }
    }
}

using System.Windows;
using AntiBrowserSpy.View;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Asks whether the large Silverlight cache is cleaned too: true for yes.
    /// </summary>
    public partial class SilverlightCacheWarningDialog
    {
        public SilverlightCacheWarningDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
